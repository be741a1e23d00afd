using System;
using System.Collections.Generic;

namespace Midavex.Base
{
    /// <summary>
    /// Key/value object the SDK's data classes (KGPlayer, KGMessage, KGIdpProfile, ...) are built on.
    /// </summary>
    [Serializable]
    public class KGObject<K, V>
    {
        private Dictionary<K, V> dic;

        public KGObject()
        {
            dic = new Dictionary<K, V>();
        }

        public KGObject(Dictionary<K, V> dic)
        {
            this.dic = dic != null ? new Dictionary<K, V>(dic) : new Dictionary<K, V>();
        }

        public V this[K key]
        {
            get
            {
                V value;
                dic.TryGetValue(key, out value);
                return value;
            }
            set { dic[key] = value; }
        }

        /// <summary>
        /// The value of key converted to T (enum names, int/long/double, typed arrays), or defaultValue when absent.
        /// </summary>
        public T GetValueOrDefault<T>(K key, T defaultValue)
        {
            V value;
            if (!dic.TryGetValue(key, out value))
                return defaultValue;
            if (value == null)
                return default(T) == null ? default(T) : defaultValue;
            if (value is T)
                return (T)(object)value;

            try
            {
                return (T)KGJson.ConvertTo(value, typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public Dictionary<K, V> AsDictionary()
        {
            return new Dictionary<K, V>(dic);
        }
    }

    public static class KGObjectExtension
    {
        public static T GetValueOrDefault<K, T>(this KGObject<K, object> obj, K key, T defaultValue)
        {
            return obj.GetValueOrDefault<T>(key, defaultValue);
        }
    }
}
