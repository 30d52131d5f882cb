/*
 * Client for the events endpoints. Each call first checks its preconditions, then returns a task
 * that builds a versioned URI with paging and filter query parameters and passes it, with the
 * caller's func, to the inherited GetAsync. Event lists get serializer settings whose error
 * handler turns a failed code value into uncastable, so one bad event doesn't fail the whole page.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.Events.Sdk.Models.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Api.Events.Sdk
{
	public sealed class EventsClient : BaseClient
	{
		private const string Version = "v1";
		/// <summary>
		/// Backs Default and is filled lazily by CompareExchange, so if threads race, extra clients
		/// may be built but only the first one stored is ever returned.
		/// </summary>
		private static EventsClient instance;

		private EventsClient()
		{
		}

		public EventsClient(HttpClient httpClient) : base(httpClient)
		{
		}

		public static EventsClient Default
		{
			get
			{
				if (instance == null)
				{
					Interlocked.CompareExchange(ref instance, new EventsClient(), null);
				}
				return instance;
			}
		}

		public Task<PagedList<EventSummary>> GetEventsAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, int pageNumber = 1,
			int pageSize = 10, System.Collections.Generic.IEnumerable<IFilter> filters = null)
		{
			if(BaseAddress == null)
				throw new InvalidOperationException("No Api base address specified in the SDK");

			// These checks run before the inner async function starts, so a bad argument throws at
			// call time rather than inside the returned task.
			if(pageSize < 0 || pageSize > 50) throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
			if(pageNumber < 0) throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");

			async Task<PagedList<EventSummary>> GetEventsInternalAsync()
			{
				var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress).AppendPath(Version, "events")
					.AddQueryParameter("pageNumber", pageNumber)
					.AddQueryParameter("pageSize", pageSize)
					.AddQueryParameters(filters);

				var jsonSerializerSettings = new JsonSerializerSettings();
				// Fresh settings on each call, so the handler is attached only to this request's
				// deserialization.
				jsonSerializerSettings.Error += HandleCodeDeserializationError;

				return await GetAsync<PagedList<EventSummary>>(uriBuilder, func, cancellationToken, jsonSerializerSettings);
			}

			return GetEventsInternalAsync();
		}

		public Task<CountEvents> GetEventsCountAsync(WithAuthenticationFunction func, CancellationToken cancellationToken,
			System.Collections.Generic.IEnumerable<IFilter> filters = null)
		{
			if(BaseAddress == null)
				throw new InvalidOperationException("No Api base address specified in the SDK");

			async Task<CountEvents> GetEventsCountInternalAsync()
			{
				// The path is v1/events/count; no paging parameters are sent, only filters.
				var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress).AppendPath(Version, "events", "count")
					.AddQueryParameters(filters);

				return await GetAsync<CountEvents>(uriBuilder, func, cancellationToken);
			}

			return GetEventsCountInternalAsync();
		}

		static void HandleCodeDeserializationError(object sender, ErrorEventArgs args)
		{
			// For some events there exist a deserializing issue we do not understand yet,
			// therefore we capture those events here and set the event code to 'uncastable'

			if (Equals(args.ErrorContext.Member, "code"))
			{
				var eventSummary = args.CurrentObject as EventSummary;
				if (eventSummary != null)
				{
					eventSummary.Code = EventTypeCode.uncastable;
				}

				// Marking the error handled lets deserialization continue; errors on any other
				// member are left unhandled and propagate.
				args.ErrorContext.Handled = true;
			}
		}
	}
}
