// Stand-in for UnityEngine.WWW: a GET (or POST with a body) of a file:// or http:// URL, done on a background task; coroutines wait on it.
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly WebFetch m_Fetch;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Fetch = new WebFetch(postData == null ? "GET" : "POST", url, postData, headers);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Fetch.IsDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { Finish(); return m_Fetch.error; } }
        public byte[] bytes { get { Finish(); return m_Fetch.data ?? new byte[0]; } }
        public string text { get { Finish(); return m_Fetch.data == null ? "" : Encoding.UTF8.GetString(m_Fetch.data); } }

        // Reading a result before the request ends waits for it.
        void Finish() { if (!m_Fetch.IsDone) m_Fetch.Wait(); }
    }
}
