/*
 * Wrapper over HttpClient that builds absolute URIs with query strings and sends GET, POST and PUT
 * requests through one lazily created client. Each public call runs PrepareUri, then the optional
 * requestOptions callback on the request, then SendAsyncImpl. The generic overloads then
 * deserialize the body with Newtonsoft. A 404 yields null, which the typed overloads return as
 * default(T); other failure codes throw RestApiCallException. Free disposes the cached client but
 * not the handler passed to the constructor.
 */
using Api.Common.Sdk.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Api.Common.Sdk.Data
{
	public class RestApiConnection : DisposableBase
	{
		[Serializable]
		public class RestApiCallException : Exception
		{
			/// <summary>
			/// Stays null when a constructor without a status code is used.
			/// </summary>
			public HttpStatusCode? StatusCode { get; private set; } = null;
			public RestApiCallException()
				: base("Unexpected error")
			{
			}
			
			public RestApiCallException(HttpStatusCode statusCode, string message = null, Exception innerException = null)
				: base($"Code: {statusCode} Message: {message}", innerException)
			{
				this.StatusCode = statusCode;
			}

			protected RestApiCallException(
					System.Runtime.Serialization.SerializationInfo info,
					System.Runtime.Serialization.StreamingContext context
				) : base(info, context)
			{

			}

			public RestApiCallException(string message) : base(message)
			{
			}

			public RestApiCallException(string message, Exception innerException) : base(message, innerException)
			{
			}
		}

		/// <summary>
		/// Lazily creates the client on first use. The handler is wrapped with disposeHandler
		/// false, so disposing the client leaves the handler to its owner.
		/// </summary>
		protected HttpClient httpClient
		{
			get
			{
				if (this.httpClientCache == null)
				{
					// If two threads race, CompareExchange stores only the first client, and both
					// threads read back that stored one.
					Interlocked.CompareExchange(ref this.httpClientCache,
						(this.handler == null) ? new HttpClient() : new HttpClient(this.handler, false),
						null
					);
				}

				return this.httpClientCache;
			}
		}

		public RestApiConnection(HttpMessageHandler handler = null)
		{
			this.handler = handler;
		}

		/// <summary>
		/// Reads keys from an ExpandoObject, or public properties from any other object. It skips
		/// null values and URL-encodes the rest; for example {a=1, b=null, c="x y"} gives
		/// "a=1&amp;c=x+y". A null obj throws on GetType.
		/// </summary>
		protected virtual string ToQueryString(object obj)
		{
			var parameters = new List<string>();

			if (obj is ExpandoObject expando)
			{
				foreach (var p in expando)
				{
					var val = p.Value;

					if (val != null)
					{
						parameters.Add($"{p.Key}={HttpUtility.UrlEncode(val.ToString())}");
					}
				}
			}
			else
			{
				foreach (var p in obj.GetType().GetProperties())
				{
					var val = p.GetValue(obj);

					if (val != null)
					{
						parameters.Add($"{p.Name}={HttpUtility.UrlEncode(val.ToString())}");
					}
				}
			}

			return string.Join("&", parameters.ToArray());
		}

		protected virtual Uri PrepareUri(string path, object parameters = null)
		{
			var uri = new Uri(path, UriKind.Absolute);

			var builder = new UriBuilder(uri.Scheme, uri.Host, uri.Port)
			{
				Path = uri.AbsolutePath
			};

			if (parameters != null)
			{
				builder.Query = this.ToQueryString(parameters);
			}

			return builder.Uri;
		}

		public virtual async Task<string> GetAsync(string path,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			var uri = this.PrepareUri(path, parameters);

			using (var request = new HttpRequestMessage(HttpMethod.Get, uri))
			{
				// The callback runs before sending, for example to add headers.
				requestOptions?.Invoke(request);
				return await this.SendAsyncImpl(uri, request, responseInspect);
			}
		}

		public virtual async Task<string> PostAsync(string path,
			IEnumerable<KeyValuePair<string, string>> payload,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			var uri = this.PrepareUri(path, parameters);

			using (var request = new HttpRequestMessage(HttpMethod.Post, uri))
			{
				// The callback runs before Content is assigned, so any content it sets is
				// replaced.
				requestOptions?.Invoke(request);

				request.Content = new FormUrlEncodedContent(payload);

				return await this.SendAsyncImpl(uri, request, responseInspect);
			}
		}

		public virtual async Task<string> PostAsync(string path,
			object payload,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			var uri = this.PrepareUri(path, parameters);

			using (var request = new HttpRequestMessage(HttpMethod.Post, uri))
			{
				requestOptions?.Invoke(request);

				// The payload is serialized to a UTF-8 JSON body.
				request.Content = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");

				return await this.SendAsyncImpl(uri, request, responseInspect);
			}
		}

		public virtual async Task<string> PutAsync(string path,
			object payload,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			var uri = this.PrepareUri(path, parameters);

			using (var request = new HttpRequestMessage(HttpMethod.Put, uri))
			{
				requestOptions?.Invoke(request);

				request.Content = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");

				return await this.SendAsyncImpl(uri, request, responseInspect);
			}
		}

		/// <summary>
		/// A 404 returns null, which becomes default(T) here.
		/// </summary>
		public virtual async Task<T> GetAsync<T>(string path,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			var response = await this.GetAsync(path, parameters, requestOptions, responseInspect);

			// An empty body, such as from a 204 reply, also gives default(T).
			if (string.IsNullOrEmpty(response))
			{
				return default(T);
			}

			return JsonConvert.DeserializeObject<T>(response);
		}

		public virtual async Task<T> PostAsync<T>(string path,
			IEnumerable<KeyValuePair<string, string>> payload,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			// A 404 returns null, which becomes default(T) here, as in the GET overload.
			var response = await this.PostAsync(path, payload, parameters, requestOptions, responseInspect);

			if (string.IsNullOrEmpty(response))
			{
				return default(T);
			}
			
			return JsonConvert.DeserializeObject<T>(response);
		}

		public virtual async Task<T> PostAsync<T>(string path,
			object payload,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			var response = await this.PostAsync(path, payload, parameters, requestOptions, responseInspect);

			if (string.IsNullOrEmpty(response))
			{
				return default(T);
			}

			return JsonConvert.DeserializeObject<T>(response);
		}

		public virtual async Task<T> PutAsync<T>(string path,
			object payload,
			object parameters = null,
			Action<HttpRequestMessage> requestOptions = null,
			Action<HttpResponseMessage> responseInspect = null
		)
		{
			var response = await this.PutAsync(path, payload, parameters, requestOptions, responseInspect);

			if (string.IsNullOrEmpty(response))
			{
				return default(T);
			}

			return JsonConvert.DeserializeObject<T>(response);
		}

		/// <summary>
		/// responseInspect sees every non-null response, including error ones, before the status
		/// check. Only 2xx bodies are read.
		/// </summary>
		private async Task<string> SendAsyncImpl(Uri targetUri, HttpRequestMessage request, Action<HttpResponseMessage> responseInspect)
		{
			using (var response = await this.httpClient.SendAsync(request))
			{
				if (response != null)
				{
					responseInspect?.Invoke(response);

					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();

						return content;
					}
					else if (response.StatusCode == HttpStatusCode.NotFound)
					{
						return null;
					}
					else
					{
						// Non-404 failures carry the status code and the target URI.
						throw new RestApiCallException(response.StatusCode, $"Api Call failed: {targetUri}");
					}
				}
				else
				{
					throw new RestApiCallException(HttpStatusCode.InternalServerError, $"Error requesting {targetUri} (Response is null)");
				}
			}
		}

		/// <summary>
		/// Disposes only the client; the handler was wrapped with disposeHandler false.
		/// </summary>
		public override void Free()
		{
			this.httpClientCache?.Dispose();
			base.Free();
		}

		private readonly HttpMessageHandler handler;
		private HttpClient httpClientCache;
	}
}
