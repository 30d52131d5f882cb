// Test double: answers each request from a function and logs "METHOD path?query [auth] body".
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TalmeLix.Tests.Sdk
{
    /// <summary>
    /// Requests never leave the process: each is logged, then answered by the function given to the
    /// constructor.
    /// </summary>
    internal sealed class FakeHandler : HttpMessageHandler
    {
        private readonly Func<HttpRequestMessage, HttpResponseMessage> _Answer;

        public FakeHandler(Func<HttpRequestMessage, HttpResponseMessage> answer) => _Answer = answer;

        public List<string> Log { get; } = new List<string>();

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content == null ? "" : await request.Content.ReadAsStringAsync(cancellationToken);
            // The lock keeps concurrent sends from adding to the list at once, TrimEnd drops the
            // space left by an empty body, and a missing Authorization header logs as [].
            lock (Log) Log.Add($"{request.Method} {request.RequestUri.PathAndQuery} [{request.Headers.Authorization}] {body}".TrimEnd());
            return _Answer(request);
        }

        public static HttpResponseMessage Json(string json, System.Net.HttpStatusCode code = System.Net.HttpStatusCode.OK) =>
            new HttpResponseMessage(code) { Content = new StringContent(json) };

        /// <summary>
        /// It has the shape of the send function the SDK clients take, so a call made with it goes
        /// straight through the HttpClient with no token added.
        /// </summary>
        public static Task<HttpResponseMessage> Send(HttpClient client, HttpRequestMessage request, HttpCompletionOption option, CancellationToken ct) =>
            client.SendAsync(request, option, ct);
    }
}
