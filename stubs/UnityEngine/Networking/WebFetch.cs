// Stand-in plumbing for WWW and UnityWebRequest: file:// and http(s):// requests on a background task via System.Net.Http.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebFetch
    {
        static readonly HttpClient s_Client = new HttpClient();

        internal long responseCode;
        internal byte[] data;
        internal string error;
        readonly Task m_Task;

        internal bool IsDone { get { return m_Task.IsCompleted; } }

        internal WebFetch(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            m_Task = Task.Run(() => Run(method, url, body, headers));
        }

        async Task Run(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
                {
                    string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                    if (!File.Exists(path)) { error = "Cannot connect to destination host"; return; }
                    data = File.ReadAllBytes(path);
                    return;
                }
                using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (body != null)
                    {
                        req.Content = new ByteArrayContent(body);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (headers != null)
                        foreach (KeyValuePair<string, string> h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            {
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using (HttpResponseMessage resp = await s_Client.SendAsync(req))
                    {
                        responseCode = (long)resp.StatusCode;
                        data = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (TaskCanceledException) { error = "Request timeout"; }
            catch (Exception e) { error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message; }
        }

        internal void Wait() { m_Task.Wait(); }
    }
}
