// Stand-in for the Midavex platform implementation (Midavex.Impl): the base types InterfaceBrokerNative uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Midavex.Impl.Common
{
    /// <summary>Key/value object handed between the implementation and the broker.</summary>
    public class NZObject<K, V> : Dictionary<K, V>
    {
        public NZObject() { }
        public NZObject(Dictionary<K, V> dic) : base(dic ?? new Dictionary<K, V>()) { }

        public Dictionary<K, V> GetDictionary()
        {
            return this;
        }
    }

    /// <summary>Outcome of a call: code (200 = success), description, message.</summary>
    public class NZResult : NZObject<string, object>
    {
        public NZResult(int code, string description)
        {
            this["code"] = code;
            this["description"] = description;
            this["message"] = "";
        }

        public NZResult(Dictionary<string, object> dic) : base(dic) { }

        public int code { get { return (int)this["code"]; } }
        public string description { get { return (string)this["description"]; } }
        public string message { get { return (string)this["message"]; } }
        public bool isSuccess { get { return code == 200; } }
    }

    /// <summary>Content keys under which a method's callback values are answered.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class ResponseIdAttribute : Attribute
    {
        public string[] id { get; private set; }

        public ResponseIdAttribute(params string[] id)
        {
            this.id = id;
        }
    }

    /// <summary>AES-256 with a key made for this run; the access tokens are sealed with it.</summary>
    public static class NZAES256
    {
        private static readonly byte[] key = RandomNumberGenerator.GetBytes(32);

        public static string Encrypt(string plain)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                byte[] data = Encoding.UTF8.GetBytes(plain);
                byte[] sealedData = aes.EncryptCbc(data, aes.IV);
                var all = new byte[aes.IV.Length + sealedData.Length];
                aes.IV.CopyTo(all, 0);
                sealedData.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }

        /// <summary>The plain text, or null when the text was not sealed with this run's key.</summary>
        public static string Decrypt(string sealedText)
        {
            try
            {
                byte[] all = Convert.FromBase64String(sealedText);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = key;
                    byte[] iv = new byte[16];
                    Array.Copy(all, iv, 16);
                    byte[] data = new byte[all.Length - 16];
                    Array.Copy(all, 16, data, 0, data.Length);
                    return Encoding.UTF8.GetString(aes.DecryptCbc(data, iv));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

namespace Midavex.Impl.Unity
{
    /// <summary>Marks the assembly holding the Unity-side implementation classes.</summary>
    public sealed class AssemblyTag
    {
    }
}

namespace Midavex.Impl.Internal
{
    public enum NZLifecycleEvent
    {
        APPLICATION_LOADED,
        APPLICATION_UPDATE,
        APPLICATION_DESTROYED,
    }

    /// <summary>Application lifecycle from the broker. When the application goes away its listeners go with it.</summary>
    public static class NZLifecycleListener
    {
        public static void Notify(NZLifecycleEvent e)
        {
            if (e == NZLifecycleEvent.APPLICATION_DESTROYED)
                NZState.ClearListeners();
        }
    }

    /// <summary>Host hooks the broker fills: the shared SDK settings (JSON) and the log outputs.</summary>
    public static class KGPlatform
    {
        public static string SharedData { get; set; }
        public static bool isEditor { get; set; }
        public static bool isWindows { get; set; }
        public static Action<Exception> LogException { get; set; }
        public static Action<string> LogOutput { get; set; }
        public static Action<string> LogDebug { get; set; }
        public static Action<string> LogWarning { get; set; }
        public static Action<string> LogError { get; set; }
    }
}
