// Stand-in for the engine's web requests (UnityEngine.Networking): real HTTP on a worker thread,
// waited on by a coroutine through the operation that Send returns.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Send starts a background thread that runs the HTTP GET and then sets finished, which the
    /// returned operation reports as isDone to a waiting coroutine.
    /// </summary>
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); }
        }
    }

    public class UnityWebRequest
    {
        readonly string url;
        volatile bool finished;
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        /// <summary>
        /// Unity returns a request with a texture download handler; this one is a plain GET whose
        /// body is only bytes.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public bool isError
        {
            get { return error != null; }
        }

        public AsyncOperation Send()
        {
            RequestOperation op = new RequestOperation(this);
            new Thread(Fetch) { IsBackground = true }.Start();
            return op;
        }

        // An HTTP error status still counts as a response; only a failed exchange sets error.
        void Fetch()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                if (timeout > 0) request.Timeout = request.ReadWriteTimeout = timeout * 1000;
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e)
                {
                    if (e.Response == null) throw;
                    response = (HttpWebResponse)e.Response;
                }
                using (response)
                using (MemoryStream body = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(body);
                    responseCode = (long)response.StatusCode;
                    downloadHandler.data = body.ToArray();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finished = true;
        }

        class RequestOperation : AsyncOperation
        {
            readonly UnityWebRequest request;

            public RequestOperation(UnityWebRequest request)
            {
                this.request = request;
            }

            public override bool isDone
            {
                get { return request.finished; }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts name this namespace; they load scenes through Application.LoadLevelAsync.
    static class SceneNamespace
    {
    }
}
