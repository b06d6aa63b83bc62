// Stand-in for UnityWebRequest (UnityEngine.Networking) and the game's config server: a GET is
// answered from the folder that WEB_ROOT names, as <root>/<host>/<path>. A missing file is an HTTP
// error; no WEB_ROOT is a network error.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly Uri uri;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { uri = new Uri(url); }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);

        /// <summary>A file read holds nothing native to release.</summary>
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string root = Environment.GetEnvironmentVariable("WEB_ROOT");
            string path = root == null ? null : Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
            isNetworkError = root == null;
            isHttpError = root != null && !File.Exists(path);
            if (!isNetworkError && !isHttpError)
            {
                downloadHandler.text = File.ReadAllText(path);
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }
    }
}
