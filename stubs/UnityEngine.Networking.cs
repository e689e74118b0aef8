// Stand-in for UnityEngine.Networking: UnityWebRequest does real HTTP. When the setting
// MEETING_GATEWAY (environment, e.g. http://127.0.0.1:5080) is present, each request goes to that
// address in place of the URL's scheme and host, path and query kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        public readonly byte[] data;

        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandlerBuffer
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        public override bool isDone => task.IsCompleted;
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url;
        public string method;
        public UploadHandlerRaw uploadHandler;
        public DownloadHandlerBuffer downloadHandler;

        /// <summary>Null when the request succeeded, else what went wrong.</summary>
        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call starts a new send, unlike Unity, which throws InvalidOperationException
            // when a request is sent twice.
            return new UnityWebRequestAsyncOperation { task = Task.Run(Send) };
        }

        private void Send()
        {
            string target = url;
            string gateway = Environment.GetEnvironmentVariable("MEETING_GATEWAY");
            if (!string.IsNullOrEmpty(gateway))
            {
                target = gateway.TrimEnd('/') + new Uri(url).PathAndQuery;
            }
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(target);
                request.Method = method;
                foreach (var header in headers)
                {
                    if (header.Key == "Content-Type")
                        request.ContentType = header.Value;
                    else
                        request.Headers[header.Key] = header.Value;
                }
                if (uploadHandler != null)
                {
                    using (var body = request.GetRequestStream())
                        body.Write(uploadHandler.data, 0, uploadHandler.data.Length);
                }
                using (var response = request.GetResponse())
                    Read(response);
            }
            catch (WebException e)
            {
                error = e.Message;
                if (e.Response != null)
                    Read(e.Response);
            }
        }

        private void Read(WebResponse response)
        {
            if (downloadHandler != null)
            {
                using (var reader = new StreamReader(response.GetResponseStream()))
                    downloadHandler.text = reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose releases the request and by default
        /// disposes its upload and download handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
