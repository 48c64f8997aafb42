/*
 * Downloads a URL to a local file with WebClient, either in the background with progress and
 * completion callbacks or as a blocking call. The background path makes one client per call and
 * disposes of it itself when completion fires, so the caller never holds the client.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace dalviZaService.Core
{
    public class HttpCore
    {
        /// <summary>
        /// 异步下载文件
        /// </summary>
        public void DownLoadFile(string url, string path, Action<DownloadProgressChangedEventArgs> progress, Action<AsyncCompletedEventArgs> completed)
        {
            WebClient client = new WebClient();
            client.DownloadProgressChanged += (sender, e) => progress(e);
            client.DownloadFileCompleted += (sender, e) =>
            {
                client.Dispose();
                completed(e);
            };
            // Failures, HTTP errors included, do not throw here; they reach completed as e.Error.
            client.DownloadFileAsync(new Uri(url), path);
        }

        /// <summary>
        /// 同步下载文件
        /// </summary>
        public void DownLoadFileSyn(string url, string path)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, path);
            }
        }
    }
}
