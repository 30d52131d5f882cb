// How paging, filters and sort criteria become the request's query, and paging info is read back.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.Events.Sdk.Events;
using Api.Events.Sdk.Models.Events;
using Api.MISADEX.Sdk;
using Api.MISADEX.Sdk.Invoices;
using Api.MISADEX.Sdk.Models.Invoices;
using Xunit;

namespace TalmeLix.Tests.Sdk
{
    public class QueryTests
    {
        [Fact]
        public async Task ListCallSendsPagingFiltersAndSortsInOrderAndReadsPagingBack()
        {
            BaseClient.Init("http://api.test/");
            // 31 items at 15 per page make 3 pages, and page 2 of 3 has both a next and a previous
            // page.
            var handler = new FakeHandler(_ => FakeHandler.Json("{\"_pagingInfo\":{\"pageNumber\":2,\"pageSize\":15,\"totalItems\":31},\"items\":[{}]}"));
            var client = new InvoicesClient(new HttpClient(handler));

            var page = await client.GetInvoicesAsync(FakeHandler.Send, CancellationToken.None, 2, 15,
                new IFilter[]
                {
                    InvoicesFilter.ForReferences(new[] { "A 1", "B|2" }),
                    InvoicesFilter.ForInvoiceDateFrom(new DateTime(2024, 3, 5, 14, 30, 0)),
                    InvoicesFilter.ForInvoiceStatusCodes(InvoiceStatusInfo.Overdue),
                    InvoicesFilter.ForCurrencyCodes((string)null),
                },
                new[] { InvoiceSortCriteria.ForInvoiceStatusCode(SortOrder.Ascending), InvoiceSortCriteria.ForPaymentDueDate(SortOrder.Descending) });

            // The query gives paging first, then the filters in the order given, then the sort
            // criteria; a space becomes + and | becomes %7C, each reference repeats its key, the
            // date keeps only its day, the status is its lower-case name, a null currency sends an
            // empty value, and each sort is field_order.
            Assert.Equal("GET /v1/invoices?pageNumber=2&pageSize=15&references=A+1&references=B%7C2&invoiceDateFrom=2024-03-05"
                + "&invoiceStatusCodes=overdue&currencyCodes=&sortBy=invoiceStatusCode_ascending&sortBy=paymentDueDate_descending []", handler.Log.Single());
            Assert.Equal((3, true, true), (page.PagingInfo.TotalPages, page.PagingInfo.HasNextPage, page.PagingInfo.HasPreviousPage));

            // Out-of-range paging is refused before anything is sent.
            foreach (var (number, size) in new[] { (1, 51), (0, 10) })
            {
                // Page size 51 and page number 0 are both refused, and the check has to throw
                // before a task is returned, because Assert.Throws with a Func rejects a returned
                // Task.
                Func<object> call = () => client.GetInvoicesAsync(FakeHandler.Send, CancellationToken.None, number, size);
                Assert.Throws<ArgumentOutOfRangeException>(call);
            }
            // Only the first call reached the handler.
            Assert.Single(handler.Log);
        }

        [Fact]
        public void SortCriteriaFollowTheirOrderAndRejectDuplicateFields()
        {
            var sort = InvoiceSortCriteria.ForInvoiceDate(SortOrder.Ascending);
            // Order can be changed after the criterion is created, and the query uses the changed
            // value.
            sort.Order = SortOrder.Descending;
            Assert.Equal("http://x/v1?sortBy=invoiceDate_descending", FluentUriBuilder.WithBaseUri("http://x/v1").AddQueryParameters(new[] { sort }).Uri.AbsoluteUri);

            var builder = FluentUriBuilder.WithBaseUri("http://x/v1?a=1").AddQueryParameter("b", 2);
            // Two criteria on the same field throw, and the builder keeps the parameters it had
            // before the failed call.
            Assert.Throws<ArgumentException>(() => builder.AddQueryParameters(new[] { sort, InvoiceSortCriteria.ForInvoiceDate(SortOrder.Ascending) }));
            Assert.Equal("http://x/v1?a=1&b=2", builder.Uri.AbsoluteUri);
        }

        [Fact]
        public void EventFiltersSendEnumMembersAndUnixSeconds()
        {
            var uri = FluentUriBuilder.WithBaseUri("http://x/")
                .AddQueryParameters(new IFilter[]
                {
                    EventsFilter.ForEntityTypes(new[] { EventEntityType.Shipment, EventEntityType.Quote }),
                    EventsFilter.ForLastUpdateAfter(new DateTime(1970, 1, 2, 0, 0, 30)),
                }).Uri;

            // Entity types go as their lower-case names, and 1970-01-02 00:00:30 is one day plus
            // 30 seconds, 86430 seconds after the Unix epoch.
            Assert.Equal("?entityTypes=shipment&entityTypes=quote&lastUpdateAfter=86430", uri.Query);
        }

        [Fact]
        public void PagingCriteriaClampsOutOfRangeValues()
        {
            // Out-of-range values are clamped, not refused: page number 0 becomes 1, page size
            // 10000 becomes 5000, and page size 0 becomes 1.
            var paging = new PagingCriteria { PageNumber = 0, PageSize = 10000 };
            Assert.Equal((1, 5000), (paging.PageNumber, paging.PageSize));
            paging.PageSize = 0;
            Assert.Equal(1, paging.PageSize);
        }
    }
}
