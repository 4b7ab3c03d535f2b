// Stand-in for UnityEngine.Networking: UnityWebRequest makes a real HTTP request through
// System.Net.Http; the yielded operation is done when the answer (or the failure) is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request times out after 30 seconds, whereas UnityWebRequest sets no timeout by
        /// default.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpResponseMessage response;
        string body;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public static UnityWebRequest Post(string uri, string postData)
        {
            // No download handler is attached, so the answer text is dropped unless the caller
            // sets one, whereas Unity's Post attaches a DownloadHandlerBuffer.
            return new UnityWebRequest(uri, "POST") { body = postData ?? "" };
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null) message.Content = new StringContent(body, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            client.SendAsync(message).ContinueWith(t => Finish(t, op));
            return op;
        }

        void Finish(Task<HttpResponseMessage> t, UnityWebRequestAsyncOperation op)
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                isNetworkError = true;
                error = t.IsCanceled ? "Request timeout" : "Cannot connect to destination host";
            }
            else
            {
                response = t.Result;
                responseCode = (long)response.StatusCode;
                if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                if (downloadHandler != null) downloadHandler.text = response.Content.ReadAsStringAsync().Result;
            }
            op.Finish();
        }

        public void Dispose()
        {
            if (response != null) response.Dispose();
        }
    }
}
