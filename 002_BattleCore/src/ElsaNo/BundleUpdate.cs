using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Networking;

namespace ElsaNo
{
    /// <summary>
    /// The versions of the app and the resources, here and on the patch server, and the download
    /// of changed bundles from the patch address that Init sets (the server list's "patch").
    /// </summary>
    public static class BundleUpdate
    {
        public static string localAppVer = "0.0.0.0";
        public static string localResVer = "0.0.0.0";
        public static string serverResVer;
        public static string serverAppVer;

        /// <summary>
        /// The downloads under way; null when none has started since the last Clear.
        /// </summary>
        public static List<UnityWebRequest> m_currentRequests;

        public static string BaseDownloadingURL { get; private set; }

        public static void Init(string patchUrl)
        {
            BaseDownloadingURL = patchUrl;
        }

        /// <summary>
        /// A size for the player, e.g. 512B, 1.50KB, 2.25MB.
        /// </summary>
        public static string GetSizeString(long size)
        {
            if (size < 1024)
            {
                return size + "B";
            }
            if (size < 1024 * 1024)
            {
                return (size / 1024f).ToString("0.00") + "KB";
            }
            if (size < 1024 * 1024 * 1024)
            {
                return (size / 1048576f).ToString("0.00") + "MB";
            }
            return (size / 1073741824f).ToString("0.00") + "GB";
        }

        /// <summary>
        /// The bytes the downloads under way already hold.
        /// </summary>
        public static long GetDownloadFileSize()
        {
            long size = 0;
            if (m_currentRequests != null)
            {
                foreach (UnityWebRequest request in m_currentRequests)
                {
                    if (request.downloadHandler.data != null)
                    {
                        size += request.downloadHandler.data.Length;
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// The share of the downloads under way that have finished, 0 to 1.
        /// </summary>
        public static float GetDownloadPorgress()
        {
            if (m_currentRequests == null || m_currentRequests.Count == 0)
            {
                return 0;
            }
            int done = 0;
            foreach (UnityWebRequest request in m_currentRequests)
            {
                if (request.isDone)
                {
                    done++;
                }
            }
            return done / (float)m_currentRequests.Count;
        }

        /// <summary>
        /// Fetches {BaseDownloadingURL}{folder}{fileName} and writes it, opened with mode, to the
        /// local bundle folder under the file's MD5; then calls onFinished(fileName, bytes
        /// written, error), the error null on success.
        /// </summary>
        public static IEnumerator DownloadFile(string fileName, string md5, Action<string, long, string> onFinished, string folder,
            FileMode mode, long size, DateTime lastModified, int timeout)
        {
            if (m_currentRequests == null)
            {
                m_currentRequests = new List<UnityWebRequest>();
            }
            UnityWebRequest request = UnityWebRequest.Get(BaseDownloadingURL + folder + fileName);
            m_currentRequests.Add(request);
            yield return request.SendWebRequest();
            if (m_currentRequests != null)
            {
                m_currentRequests.Remove(request);
            }

            string error = request.error;
            long written = 0;
            if (string.IsNullOrEmpty(error))
            {
                try
                {
                    byte[] data = request.downloadHandler.data;
                    using (FileStream fs = new FileStream(Path.Combine(BundleUtility.LocalAssetBundlePath, md5), mode))
                    {
                        fs.Write(data, 0, data.Length);
                    }
                    written = data.Length;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            }
            request.Dispose();
            if (onFinished != null)
            {
                onFinished(fileName, written, error);
            }
        }

        public static void Clear()
        {
            m_currentRequests = null;
        }
    }
}
