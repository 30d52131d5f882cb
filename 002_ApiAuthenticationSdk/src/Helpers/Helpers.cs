/*
 * Copies an HTTP request into a new message: the body is buffered into memory and rewrapped, then
 * properties and headers are copied across.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Api.Authentication.Sdk.Helpers
{
    using System.IO;

    public static class Helpers
    {
        public static async Task<HttpRequestMessage> CloneHttpRequestMessageAsync(this HttpRequestMessage request)
        {
            // A null body stays null on the copy.
            var clone = new HttpRequestMessage(request.Method, request.RequestUri)
            {
                Content = await request.Content.CloneHttpContentAsync(),
                Version = request.Version
            };

            foreach (var prop in request.Properties)
            {
                clone.Properties.Add(prop);
            }

            foreach (var header in request.Headers)
            {
                // TryAddWithoutValidation copies header values as stored, without format checks.
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return clone;
        }

        public static async Task<HttpContent> CloneHttpContentAsync(this HttpContent content)
        {
            if (content == null)
            {
                return null;
            }

            var ms = new MemoryStream();
            await content.CopyToAsync(ms);
            // Rewinds the buffered body so the new StreamContent reads from the start.
            ms.Position = 0;

            var clone = new StreamContent(ms);

            foreach (var header in content.Headers)
            {
                // StreamContent starts without headers, so Content-Type and similar are copied
                // over.
                clone.Headers.Add(header.Key, header.Value);
            }

            return clone;
        }
    }
}
