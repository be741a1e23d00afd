// Headless Unity engine stand-in: WWW and WWWForm doing real HTTP with HttpClient. A request runs to the end
// in the constructor (blocking), so it is done before the next frame; file:// reads local files and folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        // application/x-www-form-urlencoded, as Unity posts a form without binary parts.
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public Dictionary<string, string> headers
            => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string m_Url;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        string m_Directory;   // file:// URL of a folder (an unpacked asset bundle)
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadLocal(new Uri(url).LocalPath);
                else Send(postData, headers);
            }
            catch (Exception e)
            {
                m_Error = e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException ? "Cannot connect to destination host" : e.Message;
            }
        }

        void ReadLocal(string path)
        {
            if (Directory.Exists(path)) m_Directory = path;
            else if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
            else m_Error = "Couldn't open file " + path;
        }

        void Send(byte[] postData, Dictionary<string, string> headers)
        {
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_Url);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (req.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        req.Content.Headers.Remove("Content-Type");
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            using (HttpResponseMessage resp = s_Client.Send(req))
            {
                var ms = new MemoryStream();
                resp.Content.ReadAsStream().CopyTo(ms);
                m_Bytes = ms.ToArray();
                if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
        }

        public string url => m_Url;
        public bool isDone => true;
        public string error => m_Error;
        public string text => new TextAsset(m_Bytes).text;
        public override bool keepWaiting => false;

        // No image decoding: a blank texture stands for the downloaded picture.
        public Texture2D texture => new Texture2D(4, 4) { name = Path.GetFileName(m_Url) };

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Error == null)
                    m_Bundle = m_Directory != null ? AssetBundle.FromDirectory(m_Directory) : AssetBundle.LoadFromMemory(m_Bytes, Path.GetFileNameWithoutExtension(m_Url));
                return m_Bundle;
            }
        }

        public void Dispose() { }
    }
}
