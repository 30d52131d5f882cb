using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Enables your software to integrate with MyAPI. 
    /// </summary>
    public abstract class BaseClient
    {
        /// <summary>
        /// Standard message delivered when the client is missing the base address.
        /// </summary>
        protected const string NoBaseAddressExceptionMessage = "No Api base address specified in the SDK";

        /// <summary>
        /// The default maximum timeout (in milliseconds) when waiting for a response from the api.
        /// </summary>
        protected const double DefaultTimeoutInMilliseconds = 7000.0;

        /// <summary>
        /// The default maximum size of the buffer when reading from an API resource.
        /// </summary>
        /// <remarks>
        /// 2GB buffer size - to allow for the download of stories from media items that
        /// are over 2GB. If any media items that are > 2GB or stories that are over 2GB
        /// is encountered, the API will have to adapt this imit with a new version.
        /// </remarks>
        protected const long MaxResponseContentBufferSize = 2147483647L;

        /// <summary>
        /// The media type for a standard json body.
        /// </summary>
        private const string MediaTypeJsonContent = "application/json";

        /// <summary>
        /// The media type for a patch operation json body.
        /// </summary>
        private const string MediaTypeJsonPatchContent = "application/merge-patch+json";

        /// <summary>
        /// The HTTP method to use when performing a PATCH.
        /// </summary>
        protected const string HttpMethodPatch = "PATCH";

        /// <summary>
        /// The JSON serialization/deserialization settings to use when calling
        /// the MyAPI.
        /// </summary>
        private static JsonSerializerSettings _JsonSettings;

        /// <summary>
        /// The <see cref="HttpClient"/> instance to use on requests to the MyAPI.
        /// </summary>
        private readonly HttpClient _HttpClient;

        /// <summary>
        /// The handler under every <see cref="HttpClient"/> built in GetHTTPClient, so their
        /// connections are pooled and reused. It keeps no cookies, as a client of its own would
        /// not carry them to the next request either.
        /// </summary>
        private static readonly HttpMessageHandler _SharedHandler = new HttpClientHandler { UseCookies = false };

        /// <summary>
        /// The maximum time to wait for a response from the api, in milliseconds.
        /// </summary>
        public static double TimeoutInMilliseconds { get; protected set; } = DefaultTimeoutInMilliseconds;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseClient"/> class.
        /// </summary>
        protected BaseClient()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseClient"/> class using a specific
        /// <see cref="HttpClient"/> instance.
        /// </summary>
        /// <param name="httpClient">Http client.</param>
        protected BaseClient(HttpClient httpClient)
        {
            // When this is left null, every call to GetHTTPClient builds a fresh HttpClient from
            // the static BaseAddress-independent settings; a supplied client is reused as is and
            // keeps its own timeout and buffer size.
            _HttpClient = httpClient;
        }

        /// <summary>
        /// The service's base address.
        /// </summary>
        /// <value>
        /// The base API uri.
        /// </value>
        public static Uri BaseAddress { get; protected set; }

        /// <summary>
        /// Json serialization/deserialization settings to use when calling
        /// the MyAPI. All setting are set to camel-case to follow 
        /// MyAPI conventions.
        /// </summary>
        /// <value>
        /// The json settings.
        /// </value>
        public static JsonSerializerSettings JsonSettings
        {
            get
            {
                // Lazily created on first read, so a value assigned through the setter before any
                // request replaces the default and is never overwritten here.
                if (_JsonSettings == null)
                {
                    _JsonSettings = new JsonSerializerSettings();
                    // Enums are written and read as their names rather than their numbers;
                    // removing this converter changes the wire format of every enum property.
                    _JsonSettings.Converters.Add(new StringEnumConverter());
                }

                return _JsonSettings;
            }
            set
            {
                // Assigning null makes the next read rebuild the default settings with the string
                // enum converter.
                _JsonSettings = value;
            }
        }

        /// <summary>
        /// Configures the base uri of the service to a given uri string. 
        /// This must be done before you instantiate any instance in your project. 
        /// </summary>
        /// <param name="baseAddress">The address in string form.
        /// It must be an absolute Uri.
        /// Upon execution,
        /// the uri validity will be tested and if the uri made of the 
        /// parameter is not valid,
        /// The exception <see cref="UriFormatException"/> will be thrown.
        /// </param>
        /// <param name="timeout">Optionally set the maximum amount of time to wait for a response from the api.</param>
        public static void Init(string baseAddress, double timeout = DefaultTimeoutInMilliseconds)
        {
            // Throws UriFormatException for a relative or malformed string before any static state
            // is changed, so a failed call leaves the previous base address in place.
            Init(new Uri(baseAddress), timeout);
        }

        /// <summary>
        /// Configures the base uri of the service to a given uri. 
        /// This must be done before you instantiate any instance in your project. 
        /// </summary>
        /// <param name="baseAddress">The address.It must be an absolute Uri.</param>
        /// <param name="timeout">Optionally set the maximum amount of time to wait for a response from the api.</param>
        public static void Init(Uri baseAddress, double timeout = DefaultTimeoutInMilliseconds)
        {
            // These are static, so they are shared by every client instance in the process, and a
            // later Init call changes the settings for clients already created.
            BaseAddress = baseAddress;
            // Read only when a new HttpClient is built in GetHTTPClient; an injected client
            // ignores this value.
            TimeoutInMilliseconds = timeout;
        }

        /// <summary>
        /// Gets preconfigured instance of an <see cref="HttpClient"/>
        /// with a long timeout set.
        /// </summary>
        /// <returns>An instance of <see cref="HttpClient"/></returns>
        /// <remarks>
        /// See <see cref="MediaTypeJsonPatchContent"/> for the type of content
        /// the service expects to receive when JsonPatch is used.
        /// </remarks>
        protected HttpClient GetHTTPClient()
        {
            // A client passed to the constructor is never disposed here; a newly built one is
            // created per request, so its default headers serve that request alone, and it leaves
            // the shared handler open.
            return _HttpClient ?? new HttpClient(_SharedHandler, false)
            {
                MaxResponseContentBufferSize = MaxResponseContentBufferSize,
                Timeout = TimeSpan.FromMilliseconds(TimeoutInMilliseconds)
            };
        }

        /// <summary>
        /// Call the service asynchronously to get json response and return an object.
        /// The <paramref name="uri"/> will be appended to BaseUri and the request will be
        /// made with this Uri. The
        /// response is then parsed to build an instance of the expected type <typeparamref name="TItem"/>.
        /// </summary>
        /// <typeparam name="TItem">The type of the response.</typeparam>
        /// <param name="uri">The uri that is appended onto BaseAddress.</param>
        /// <param name="func">The function to perform.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="settings">Optionally override json serializer settings with a <see cref="JsonSerializerSettings"/> object.</param>
        /// <exception cref="ProcessException" />
        /// <returns>The task result contains an instance of <typeparamref name="TItem"/></returns>
        protected async Task<TItem> GetAsync<TItem>(Uri uri, WithAuthenticationFunction func, CancellationToken cancellationToken = default, JsonSerializerSettings settings = null) 
            where TItem : class, new()
        {
            // The body is fully buffered before this returns, because this overload uses
            // ResponseContentRead.
            using (var response = await SendAsync(uri, HttpMethod.Get, null, func, cancellationToken))
            {
                // A null response from the authentication function falls through to
                // ProcessException below rather than being treated as not found.
                if (response != null && response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();

                    // Per-call settings replace the shared JsonSettings entirely rather than being
                    // merged with them.
                    return JsonConvert.DeserializeObject<TItem>(json, settings ?? JsonSettings);
                }
                else if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                {
                    // Return null to indicate that it was simply not found.
                    return null;
                }

                // Every status other than success and 404, and a null response, ends here.
                throw new ProcessException(response);
            }
        }

        /// <summary>
        /// Gets an octet-stream.
        /// </summary>
        /// <returns>The stream async.</returns>
        /// <param name="uri">URI.</param>
        /// <param name="func">The function to perform.</param>
        /// <param name="cancellationToken"></param>
        protected async Task<byte[]> GetStreamAsync(Uri uri, WithAuthenticationFunction func, CancellationToken cancellationToken = default)
        {
            // ResponseHeadersRead lets the body be read as a stream instead of first buffering it
            // into the content, which matters for large downloads.
            using (var response = await SendAsync(uri, HttpMethod.Get, null, func, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
            {
                if (response != null && response.IsSuccessStatusCode)
                {
                    // ConfigureAwait(false) keeps the continuation off the caller's
                    // synchronization context.
                    using (var rStream = (await response.Content.ReadAsStreamAsync().ConfigureAwait(false)))
                    {
                        // The whole stream is still copied into one array, so the result size is
                        // bounded by the maximum length of a byte array.
                        return rStream?.FullRead();
                    }
                }
                else if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                {
                    // Return null to indicate that it was simply not found.
                    return null;
                }

                // A 404 returns null while other failures throw, so callers must check for null
                // separately from catching ProcessException.
                throw new ProcessException(response);
            }
        }

        /// <summary>
        /// Call the service asynchronously to put json entity.
        /// The <paramref name="uri"/> will be appended to BaseUri and the request will be
        /// made with this Uri. The <paramref name="item"/> will be the body message being sent.
        /// </summary>
        /// <param name="uri">The uri that is appended into BaseAddress. If it is null then resource only has to be set. </param>
        /// <param name="func">The function to perform.</param>
        /// <param name="item">The body message that will be serialized and sent.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="settings">Optionally override json serializer settings with a <see cref="JsonSerializerSettings"/> object.</param>
        /// <exception cref="ProcessException"/>
        /// <returns>Task for awaiting.</returns>
        protected async Task<bool> PutAsync(Uri uri, WithAuthenticationFunction func, object item, CancellationToken cancellationToken = default, JsonSerializerSettings settings = null)
        {
            // The item is serialized even when null, which sends the JSON literal null as the
            // body.
            var body = new StringContent(JsonConvert.SerializeObject(item, settings ?? JsonSettings), System.Text.Encoding.UTF8, MediaTypeJsonContent);
            
            using (var response = await SendAsync(uri, HttpMethod.Put, body, func, cancellationToken))
            {
                if (response != null && response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    // Unlike GetAsync, failures here do not throw; the status and body are written
                    // to the console and false is returned, including when response is null.
                    await WriteResposeAsync(response);
                    return false;
                }
            }
        }

        /// <summary>
        /// Call the service asynchronously to patch json entity with json merge patch.
        /// The <paramref name="uri"/> will be appended to BaseUri and the request will be 
        /// made with this Uri. The <paramref name="item"/> will be the body message being sent.
        /// Patch requests use content type json merge-patch.
        /// </summary>
        /// <param name="uri">The uri that is appended into BaseAddress. If it is null then resource only has to be set. </param>
        /// <param name="func">The function to perform.</param>
        /// <param name="item">The body message that will be serialized and sent.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="settings">Optionally override json serializer settings with a <see cref="JsonSerializerSettings"/> object.</param>
        /// <exception cref="ProcessException"/>
        /// <returns>Task for awaiting.</returns>
        protected async Task<bool> PatchAsync(Uri uri, WithAuthenticationFunction func, object item, CancellationToken cancellationToken = default, JsonSerializerSettings settings = null)
        {
            // Merge patch content type tells the service to apply only the fields present, so
            // properties omitted by the serializer settings are left unchanged.
            var body = new StringContent(JsonConvert.SerializeObject(item, settings ?? JsonSettings), System.Text.Encoding.UTF8, MediaTypeJsonPatchContent);
            
            // HttpMethod has no built-in Patch in .NET Standard 2.0, so the method is built from
            // its name.
            using (var response = await SendAsync(uri, new HttpMethod(HttpMethodPatch), body, func, cancellationToken))
            {
                if (response != null && response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    await WriteResposeAsync(response);
                    return false;
                }
            }
        }

        /// <summary>
        /// Call the service asynchronously to post json entity.
        /// The <paramref name="uri"/> will be appended to BaseUri and the request will be
        /// made with this Uri. The <paramref name="item"/> will be the body message being sent.
        /// </summary>
        /// <param name="uri">The uri that is appended into BaseAddress. If it is null then resource only has to be set.</param>
        /// <param name="func">The function to perform.</param>
        /// <param name="item">The body message that will be serialized and sent.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="settings">Optionally override json serializer settings with a <see cref="JsonSerializerSettings"/> object.</param>
        /// <exception cref="ProcessException"/>
        /// <returns>Task for awaiting.</returns>
        protected async Task<bool> PostAsync(Uri uri, WithAuthenticationFunction func, object item, CancellationToken cancellationToken = default, JsonSerializerSettings settings = null)
        {
            // Sent as application/json, unlike PatchAsync.
            var body = new StringContent(JsonConvert.SerializeObject(item, settings ?? JsonSettings), System.Text.Encoding.UTF8, MediaTypeJsonContent);

            using (var response = await SendAsync(uri, HttpMethod.Post, body, func, cancellationToken))
            {
                if (response != null && response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    await WriteResposeAsync(response);
                    return false;
                }
            }
        }

        /// <summary>
        /// Call the service asynchronously to delete a json entity.
        /// The <paramref name="uri"/> will be appended to BaseUri and the request will be
        /// made with this uri.
        /// </summary>
        /// <param name="uri">The uri that is appended onto BaseUri.</param>
        /// <param name="func">The function to perform.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="ProcessException"/>
        /// <returns>Task for awaiting.</returns>
        protected async Task<bool> DeleteAsync(Uri uri, WithAuthenticationFunction func, CancellationToken cancellationToken = default)
        {
            // No body is sent; content is null.
            using (var response = await SendAsync(uri, HttpMethod.Delete, null, func, cancellationToken))
            {
                if (response != null && response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    await WriteResposeAsync(response);
                    return false;
                }
            }
        }

        /// <summary>
        /// Call the service asynchronously to post the http method with json content.
        /// The <paramref name="uri"/> will be appended to BaseUri and the request will be
        /// made with this Uri. The <paramref name="item"/> will be the body message being sent.
        /// </summary>
        /// <param name="uri">The uri that is appended into BaseAddress. If it is null then resource only has to be set.</param>
        /// <param name="method">The http method to send. This can be a custom method.</param>
        /// <param name="func">The function to perform.</param>
        /// <param name="item">The body message that will be serialized and sent.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="settings">Optionally override json serializer settings with a <see cref="JsonSerializerSettings"/> object.</param>
        /// <exception cref="ProcessException"/>
        /// <returns>Task for awaiting.</returns>
        protected async Task<bool> SendAsync(Uri uri, HttpMethod method, WithAuthenticationFunction func, object item, CancellationToken cancellationToken = default, JsonSerializerSettings settings = null)
        {
            // The comparison ignores case, so a custom method named "patch" also gets the merge
            // patch content type.
            var mediaType = string.Equals(method.Method, HttpMethodPatch, StringComparison.OrdinalIgnoreCase) ? MediaTypeJsonPatchContent : MediaTypeJsonContent;
            var body = new StringContent(JsonConvert.SerializeObject(item, settings ?? JsonSettings), System.Text.Encoding.UTF8, mediaType);

            // Overload resolution picks the private SendAsync taking HttpContent, not this method,
            // because body is typed as StringContent.
            using (var response = await SendAsync(uri, method, body, func, cancellationToken))
            {
                if (response != null && response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    await WriteResposeAsync(response);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns PUT only when the runtime type of the item is exactly TType; a subclass, another
        /// type or null gives PATCH. For example GetUpdateMethod&lt;Person&gt;(new Person()) is
        /// PUT, GetUpdateMethod&lt;Person&gt;(null) is PATCH.
        /// </summary>
        protected static HttpMethod GetUpdateMethod<TType>(object item)
        {
            return item?.GetType() == typeof(TType) 
                ? HttpMethod.Put 
                : new HttpMethod(HttpMethodPatch);
        }

        /// <summary>
        /// Calls the service using asynchorous methods using the <paramref name="method"/>,
        /// </summary>
        /// <param name="uri">The path.</param>
        /// <param name="method">The method.</param>
        /// <param name="content">The content.</param>
        /// <param name="func">The function name to execute against the <see cref="HttpClient"/>.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="ProcessException"/>
        /// <returns>
        /// Response asynchronously.
        /// </returns>
        private async Task<HttpResponseMessage> SendAsync(Uri uri, HttpMethod method, HttpContent content, WithAuthenticationFunction func, CancellationToken cancellationToken = default)
        {
            // Buffers the full response before returning; GetStreamAsync bypasses this to read
            // headers only.
            return await SendAsync(uri, method, content, func, HttpCompletionOption.ResponseContentRead, cancellationToken);
        }

        /// <summary>
        /// Calls the service using asynchorous methods using the <paramref name="method"/>,
        /// </summary>
        /// <param name="uri">The path.</param>
        /// <param name="method">The method.</param>
        /// <param name="content">The content.</param>
        /// <param name="func">The function to perform.</param>
        /// <param name="completionOption">Defines the behavior for when the current operation is considered complete.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <exception cref="OperationCanceledException"/>
        /// <returns>
        /// Response asynchronously.
        /// </returns>
        private async Task<HttpResponseMessage> SendAsync(Uri uri, HttpMethod method, HttpContent content, WithAuthenticationFunction func, HttpCompletionOption completionOption, CancellationToken ct)
        {
            // Throws NullReferenceException before any request if uri is null; the full URI
            // including the query string is written to the console.
            if (!uri.IsAbsoluteUri && BaseAddress != null)
            {
                uri = new Uri(BaseAddress, uri);
            }

            Console.WriteLine($"API Call ({method.Method}): {uri.AbsoluteUri}");

            // A relative uri is resolved against BaseAddress above; an absolute uri is used as
            // given.
            var client = GetHTTPClient();

            try
            {
                // The request is disposed once the authentication function's task completes, which
                // also disposes the content passed in.
                using (var request = new HttpRequestMessage(method, uri)
                {
                    // Set the content.
                    Content = content
                })
                {
                    // The function decides how the request is authenticated and sent; whatever it
                    // returns, including null, is handed back unchanged.
                    return await func(client, request, completionOption, ct);
                }
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports both a timeout and a cancellation as TaskCanceledException,
                // so the caller's token is checked to tell them apart.
                if (ct.IsCancellationRequested)
                {
                    Console.WriteLine("SendAsync - Cancelled: " + ex.Message);
                    // Rethrown as OperationCanceledException carrying the caller's token, so
                    // callers can match it to their own cancellation.
                    throw new OperationCanceledException(ex.Message, ex, ct);
                }

                // A timeout is rethrown unchanged as TaskCanceledException.
                Console.WriteLine("SendAsync - Timeout: " + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SendAsync - Exception: " + ex.Message);
                // Other exceptions are logged and rethrown with the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Writes the repose of a request to the console output stream.
        /// </summary>
        /// <returns>Task for awaiting.</returns>
        /// <param name="response">The response to write.</param>
        private async Task WriteResposeAsync(HttpResponseMessage response)
        {
            // Prints an empty code when response is null.
            Console.WriteLine("Response Code   : {0}", (int?)response?.StatusCode);

            if (response?.Content != null)
            {
                // Reading the body here consumes it; the response is disposed by the caller right
                // after.
                var body = await response.Content.ReadAsStringAsync();

                Console.WriteLine("Response Content: " + body);
            }
        }

        /// <summary>
        /// Receives the client, the prepared request, the completion option and the token, and must
        /// send the request itself, typically after adding authentication headers.
        /// </summary>
        public delegate Task<HttpResponseMessage> WithAuthenticationFunction(HttpClient client, HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken);
    }
}
