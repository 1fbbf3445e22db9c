// Stands for UnityEngine.Networking.UnityWebRequest (Unity's HTTP client); sends for real through HttpClient.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking {
    public class UnityWebRequest {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly HttpMethod method;
        private readonly string url;
        private readonly WWWForm form;

        public int timeout { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(HttpMethod method, string url, WWWForm form) {
            this.method = method;
            this.url = url;
            this.form = form;
        }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(HttpMethod.Get, url, null);

        public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest(HttpMethod.Post, url, form);

        public UnityWebRequestAsyncOperation SendWebRequest() {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () => {
                using var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
                try {
                    var msg = new HttpRequestMessage(method, url);
                    if (form != null) msg.Content = new FormUrlEncodedContent(form.fields);
                    using var res = await client.SendAsync(msg, cts.Token);
                    responseCode = (long)res.StatusCode;
                    downloadHandler.text = await res.Content.ReadAsStringAsync(cts.Token);
                    if (!res.IsSuccessStatusCode) {
                        isHttpError = true;
                        error = "HTTP/1.1 " + responseCode + " " + res.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException) {
                    Fail("Request timeout");
                }
                catch (HttpRequestException e) {
                    Fail(e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host"
                        : e.HttpRequestError == HttpRequestError.ConnectionError ? "Cannot connect to destination host" : e.Message);
                }
                catch (Exception e) {
                    Fail(e.Message);
                }
                // isDone turns true on the worker task at any moment, not at a frame boundary as
                // in Unity, so the fields above are written off the main thread.
                op.done = true;
            });
            return op;
        }

        // The response is read whole and released during the send, so nothing is left to release.
        public void Dispose() {
        }

        private void Fail(string message) {
            isNetworkError = true;
            error = message;
            responseCode = 0;
        }
    }

    public class DownloadHandler {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation {
        internal volatile bool done;
        public override bool isDone => done;
    }
}
