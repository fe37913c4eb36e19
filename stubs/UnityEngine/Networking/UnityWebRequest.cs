// Stand-in for UnityEngine.Networking.UnityWebRequest: file:// and http:// requests on a background task, with a buffered download handler.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        WebFetch m_Fetch;
        UnityWebRequestAsyncOperation m_Op;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get { return m_Fetch != null && m_Fetch.IsDone; } }
        public bool isNetworkError { get { return isDone && m_Fetch.error != null && m_Fetch.responseCode == 0; } }
        public bool isHttpError { get { return isDone && m_Fetch.responseCode >= 400; } }
        public string error { get { return isDone ? m_Fetch.error : null; } }
        public long responseCode { get { return isDone ? m_Fetch.responseCode : 0; } }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public ulong downloadedBytes { get { return isDone && m_Fetch.data != null ? (ulong)m_Fetch.data.Length : 0; } }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }
        public string GetResponseHeader(string name) { string v; return isDone && m_Fetch.responseHeaders.TryGetValue(name, out v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Fetch = new WebFetch(method, url, uploadHandler?.data, m_Headers, uploadHandler?.contentType, timeout);
            m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
            PlayerLoop.Poll(() =>
            {
                if (!m_Fetch.IsDone) return false;
                if (downloadHandler != null) downloadHandler.m_Data = m_Fetch.data ?? new byte[0];
                m_Op.SetDone();
                return true;
            });
            return m_Op;
        }

        public void Abort() { }
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
        public bool isDone { get { return m_Data != null; } }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] data;
        public string contentType { get; set; }
        public void Dispose() { }
    }
}
