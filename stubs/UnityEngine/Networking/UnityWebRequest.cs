// Stand-in for UnityEngine.Networking.UnityWebRequest: file:// and http:// GETs on a background task, with a buffered download handler.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url;
        WebFetch m_Fetch;

        UnityWebRequest(string url) { m_Url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() }; }

        public string url { get { return m_Url; } }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return m_Fetch != null && m_Fetch.IsDone; } }
        public bool isNetworkError { get { return isDone && m_Fetch.error != null && m_Fetch.responseCode == 0; } }
        public bool isHttpError { get { return isDone && m_Fetch.responseCode >= 400; } }
        public string error { get { return isDone ? m_Fetch.error : null; } }

        // The operation completes on the first frame after the response has come in.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Fetch = new WebFetch("GET", m_Url, null, null);
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
            PlayerLoop.Poll(() =>
            {
                if (!m_Fetch.IsDone) return false;
                if (downloadHandler != null) downloadHandler.m_Data = m_Fetch.data ?? new byte[0];
                op.SetDone();
                return true;
            });
            return op;
        }

        /// <summary>
        /// Dispose does nothing in this stub, while Unity's frees the request's native resources
        /// and aborts a transfer still in flight.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
