// How a failed response becomes null (404), a ProcessException (GET) or false (write calls).
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.MISADEX.Sdk;
using Api.Notifications.Sdk;
using Xunit;

namespace TalmeLix.Tests.Sdk
{
    public class ResponseTests
    {
        [Fact]
        public async Task FailedResponsesGiveNullExceptionOrFalse()
        {
            BaseClient.Init("http://api.test/");
            var status = HttpStatusCode.OK;
            // The lambda captures the local status, so each reassignment below changes every later
            // fake response while the JSON body stays the same.
            var handler = new FakeHandler(_ => FakeHandler.Json("{\"invoiceNumber\":\"INV-1\"}", status));
            var invoices = new InvoicesClient(new HttpClient(handler));
            var notifications = new NotificationsClient(new HttpClient(handler));

            // With status OK, invoiceNumber from the JSON surfaces as Number, and the delete
            // returns true.
            Assert.Equal("INV-1", (await invoices.GetInvoiceAsync(FakeHandler.Send, CancellationToken.None, 7)).Number);
            Assert.True(await notifications.DeleteNotificationAsync(FakeHandler.Send, CancellationToken.None, 7));

            // A 404 on a GET yields null rather than an exception.
            status = HttpStatusCode.NotFound;
            Assert.Null(await invoices.GetInvoiceAsync(FakeHandler.Send, CancellationToken.None, 7));

            // Other failure codes on a GET throw with the code attached, while the same 502 on a
            // delete only gives false.
            status = HttpStatusCode.BadGateway;
            var ex = await Assert.ThrowsAsync<ProcessException>(() => invoices.GetInvoiceAsync(FakeHandler.Send, CancellationToken.None, 7));
            Assert.Equal(HttpStatusCode.BadGateway, ex.StatusCode);
            Assert.False(await notifications.DeleteNotificationAsync(FakeHandler.Send, CancellationToken.None, 7));

            // Both clients share one handler, so its log lists their requests in send order; only
            // the first two, from the OK calls, are checked.
            Assert.Equal(new[] { "GET /v1/invoices/7 []", "DELETE /v1/notifications/7 []" }, handler.Log.GetRange(0, 2));
        }

        [Fact]
        public async Task TypedRestCallsHandTheResponseToItsInspection()
        {
            var connection = new Api.Common.Sdk.Data.RestApiConnection(new FakeHandler(_ => FakeHandler.Json("{}", HttpStatusCode.Created)));
            HttpStatusCode? seen = null;
            // The callback stores the 201 response's status in seen, proving the inspection
            // received the actual response.
            await connection.PostAsync<object>("http://api.test/v1/items", new { name = "a" }, responseInspect: r => seen = r.StatusCode);
            Assert.Equal(HttpStatusCode.Created, seen);
        }
    }
}
