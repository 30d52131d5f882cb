// The backend stand-in (stubs/Backend) on a loopback port, driven through the SDK clients the way the app calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Api.Application.Sdk;
using Api.Authentication.Sdk;
using Api.Authentication.Sdk.Models;
using Api.Common.Sdk;
using Api.Common.Sdk.Helpers;
using Api.Documents.Sdk;
using Api.Events.Sdk;
using Api.Events.Sdk.Events;
using Api.Inventories.Sdk;
using Api.Inventories.Sdk.Models;
using Api.MISADEX.Sdk;
using Api.MISADEX.Sdk.Invoices;
using Api.MISADEX.Sdk.Models.Invoices;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Shipments;
using Api.Notifications.Sdk;
using Api.Users.Sdk;
using Api.Users.Sdk.Models.Users;
using Api.Users.Sdk.Models.Users.Payloads;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using ChangePasswordModel = Api.Users.Sdk.Models.Users.ChangePasswordModel;
using PartyRole = Api.MISADEX.Sdk.Models.Shipments.PartyRole;
using UsernameModel = Api.Authentication.Sdk.Models.UsernameModel;

namespace TalmeLix.Tests.Backend
{
    /// <summary>A backend on a free loopback port; the SDK clients and AuthService share one HttpClient, as in the app.</summary>
    internal sealed class LocalBackend : IDisposable
    {
        /// <summary>
        /// The running web application, which is kept so that Dispose can stop it.
        /// </summary>
        private readonly WebApplication _App;
        public readonly HttpClient Http;
        public readonly AuthService Auth;

        public LocalBackend(params string[] args)
        {
            // Port 0 lets the operating system choose a free port. Any extra arguments, such as a
            // token lifetime or a seed file, follow the URL setting.
            _App = global::Backend.Program.Start(new[] { "--urls", "http://127.0.0.1:0" }.Concat(args).ToArray());
            // Because the port was chosen at start, the real address is read back from the
            // server's address feature.
            var url = _App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Http = new HttpClient(new ToServer(new Uri(url)));
            // AuthService takes the same HttpClient, so token calls and SDK calls both go through
            // the ToServer handler.
            Auth = new AuthService(Http);
            // The offline_access scope asks for refresh tokens, and impersonate allows the
            // impersonation calls used in the staff test.
            Auth.Init(url, "<authorization-server-id>", "<client-id>", "<client-secret>", 20000, new[] { "offline_access", "impersonate" });
            BaseClient.Init(url);
        }

        /// <summary>
        /// Every seeded user signs in with the same password. Login failing is an assertion
        /// failure, so a test never goes on without a token.
        /// </summary>
        public static async Task<LocalBackend> LoginAsync(string user = "customer@example.com", params string[] args)
        {
            var backend = new LocalBackend(args);
            Assert.True(await backend.Auth.LoginAsync(user, "Passw0rd!"));
            return backend;
        }

        /// <summary>
        /// Method groups wrapped as delegates: the SDK clients call them to add a bearer token,
        /// which AuthService refreshes when needed, or the basic client credentials.
        /// </summary>
        public BaseClient.WithAuthenticationFunction Bearer => Auth.WithBearerTokenAsync;

        public BaseClient.WithAuthenticationFunction Basic => Auth.WithBasicClientAsync;

        /// <summary>
        /// Sends a raw GET with the given token, bypassing AuthService, so an expired or revoked
        /// token shows up as 401 instead of being refreshed. The host has no port, and ToServer
        /// supplies it.
        /// </summary>
        public async Task<HttpStatusCode> StatusWithAsync(string token, string path)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1" + path);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            using var response = await Http.SendAsync(request);
            return response.StatusCode;
        }

        /// <summary>
        /// Blocks until the server has stopped, so the port and the backend's state are released
        /// before the next test.
        /// </summary>
        public void Dispose() => _App.StopAsync().GetAwaiter().GetResult();

        // BaseClient.BaseAddress is static and other tests point it elsewhere: requests go to this backend whatever their host.
        private sealed class ToServer : DelegatingHandler
        {
            private readonly Uri _Url;

            public ToServer(Uri url) : base(new HttpClientHandler()) => _Url = url;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
            {
                // Only scheme, host and port are replaced. Path and query stay as the client built
                // them.
                request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = _Url.Scheme, Host = _Url.Host, Port = _Url.Port }.Uri;
                return base.SendAsync(request, ct);
            }
        }
    }

    public class BackendTests
    {
        /// <summary>
        /// Short name for the token passed to every SDK call, which never cancels anything.
        /// </summary>
        private static readonly CancellationToken None = CancellationToken.None;

        [Fact]
        public async Task ShipmentsAreFilteredByCountrySortedByArrivalAndPaged()
        {
            using var s = await LocalBackend.LoginAsync();
            var client = new ShipmentsClient(s.Http);
            // 15 per page. The assert below expects 18 shipments, so page 2 holds the remaining 3.
            var page1 = await client.GetShipmentsAsync(s.Bearer, None, 1, 15, sortBy: new[] { ShipmentsSortCriteria.ForFavourite() });
            var page2 = await client.GetShipmentsAsync(s.Bearer, None, 2, 15, sortBy: new[] { ShipmentsSortCriteria.ForFavourite() });
            var all = page1.Items.Concat(page2.Items).ToList();
            Assert.Equal((18, 2, 3), (page1.PagingInfo.TotalItems, page2.PagingInfo.PageNumber, page2.Items.Count));
            // OrderByDescending is stable, so this equality checks that favourites come first.
            // Distinct checks that no id appears on both pages, because any duplicate would make
            // the right side shorter.
            Assert.Equal(all.OrderByDescending(x => x.Favourite.Favourite).Select(x => x.Id), all.Select(x => x.Id).Distinct());

            // A page size of 50 fetches every Dutch shipment in one call.
            var nl = await client.GetShipmentsAsync(s.Bearer, None, 1, 50, filters: new[] { ShipmentsFilter.ForFromCountries("NL") },
                sortBy: new[] { ShipmentsSortCriteria.ForArrivalDate(SortOrder.Ascending) });
            // The filtered total must equal the count of NL origins among all 18, so the filter
            // neither drops nor adds shipments.
            Assert.Equal(all.Count(x => x.ShipFromLocation.CountryCode == "NL"), nl.PagingInfo.TotalItems);
            Assert.All(nl.Items, x => Assert.Equal("NL", x.ShipFromLocation.CountryCode));
            // The sort key is the actual arrival when there is one and the estimate otherwise, and
            // ascending order is checked on that value.
            var arrivals = nl.Items.Select(x => x.ActualArrivalDate ?? x.EstimatedArrivalDate).ToList();
            Assert.Equal(arrivals.OrderBy(d => d), arrivals);

            // The countries for Direction.To must be exactly the distinct destination countries of
            // the shipments, in any order.
            var to = await client.GetShipmentCountriesAsync(s.Bearer, None, new[] { ShipmentCountriesFilter.ForDirection(Direction.To) });
            Assert.Equal(all.Select(x => x.ShipToLocation.CountryCode).Distinct().OrderBy(c => c), to.Select(c => c.Code).OrderBy(c => c));
        }

        [Fact]
        public async Task ShipmentTimelineDocumentsAndEventsAgree()
        {
            using var s = await LocalBackend.LoginAsync();
            var client = new ShipmentsClient(s.Http);
            var shipment = await client.GetShipmentAsync(s.Bearer, None, 1001);
            var related = await client.GetRelatedShipmentsAsync(s.Bearer, None, 1001, 1, 1);
            // Shipment 1002 is the single related shipment of 1001, linked through the same
            // equipment number.
            Assert.Equal((1, 1002L, shipment.Equipment.Number), (related.PagingInfo.TotalItems, related.Items[0].Id, related.Items[0].Equipment.Number));

            var locations = (await client.GetShipmentLocationsAsync(s.Bearer, None, 1001, 1, 10)).Items;
            var legs = (await client.GetShipmentLegsAsync(s.Bearer, None, 1001)).Items;
            var routes = (await client.GetShipmentRoutesAsync(s.Bearer, None, 1001, new[] { ShipmentRoutesFilter.ForPolylines() })).Items;
            // Each leg starts at a stop in sequence order, and the last stop starts no leg.
            Assert.Equal(locations.SkipLast(1).Select(l => l.SequenceNumber), legs.Select(l => l.FromLocation.SequenceNumber));
            // There is one route per leg, ending at the same stop and in the same order.
            Assert.Equal(legs.Select(l => l.ToLocation.SequenceNumber), routes.Select(r => r.ToLocation.SequenceNumber));
            // Concatenation means a route passes if either its travelled or its planned polyline
            // text is non-empty.
            Assert.All(routes, r => Assert.NotEmpty(r.Polyline.History + r.Polyline.Future));

            var documents = await client.GetShipmentDocumentsAsync(s.Bearer, None, 1001, 1, 10, new[] { ShipmentsSortCriteria.ForCreationDate(SortOrder.Descending) });
            // The count endpoint and the paged list's total must agree.
            Assert.Equal(documents.PagingInfo.TotalItems, (await client.GetShipmentDocumentsCountAsync(s.Bearer, None, 1001)).Count);
            var events = (await client.GetShipmentEventsAsync(s.Bearer, None, 1001, 1, 50)).Items;
            // Events come newest first, and this is checked by comparing ids after a stable
            // descending sort.
            Assert.Equal(events.OrderByDescending(e => e.Date).Select(e => e.Id), events.Select(e => e.Id));
            // Each document ticket must appear exactly once as a docTicket template variable on
            // some event. Events without variables count as having none.
            Assert.Equal(documents.Items.Select(d => d.Ticket).OrderBy(t => t),
                events.SelectMany(e => e.TemplateVariables ?? new List<TemplateVariable>()).Where(v => v.Name == "docTicket").Select(v => v.Resource.Identifier).OrderBy(t => t));
            // The general events endpoint, filtered on entity 1001, counts the same events as the
            // shipment's own list.
            Assert.Equal(events.Count, (await new EventsClient(s.Http).GetEventsCountAsync(s.Bearer, None, new[] { EventsFilter.ForEntityId(1001) })).Count);
        }

        [Fact]
        public async Task ShareLinkAndPartyAddressComeFromTheShipmentContacts()
        {
            using var s = await LocalBackend.LoginAsync();
            var client = new ShipmentsClient(s.Http);
            var share = await client.GetShipmentContactsAsync(s.Bearer, None, 1001, 1, 1, new[] { ShipmentContactsFilter.ForRoles(new[] { PartyRole.Customer }) });
            // The customer-role contact's reference holds the tracking code used for the share
            // link.
            Assert.Equal("TRACK-1001", share.Items.Single().Reference);

            // Single fails unless exactly one contact has the ShipFrom role. From it, the chain
            // goes contact, then party.
            var shipper = (await client.GetShipmentContactsAsync(s.Bearer, None, 1001, 1, 10, new[] { ShipmentContactsFilter.ForRoles(new[] { PartyRole.ShipFrom }) })).Items.Single();
            var contact = await new ContactsClient(s.Http).GetContactAsync(s.Bearer, None, shipper.Id);
            var party = await new PartiesClient(s.Http).GetPartyAsync(s.Bearer, None, contact.Party.Id);
            Assert.Equal((await client.GetShipmentAsync(s.Bearer, None, 1001)).ShipFromPartyName, party.Name);
            // The formatted address spells out the country name, not just its code.
            Assert.Contains("Netherlands", party.Address.FormattedAddress);
        }

        [Fact]
        public async Task DocumentsDownloadAsRealFiles()
        {
            using var s = await LocalBackend.LoginAsync();
            var documents = (await new ShipmentsClient(s.Http).GetShipmentDocumentsAsync(s.Bearer, None, 1001)).Items;
            var client = new DocumentsClient(s.Http);
            // Content is fetched by the document's ticket, not its id.
            var pdf = await client.GetDocumentContentAsync(s.Bearer, None, documents.Single(d => d.FileExtension == "pdf").Ticket);
            var png = await client.GetDocumentContentAsync(s.Bearer, None, documents.Single(d => d.FileExtension == "png").Ticket);
            // The first bytes must be the PDF header and the PNG signature, so the backend serves
            // real files and not placeholder text.
            Assert.Equal("%PDF-", Encoding.ASCII.GetString(pdf, 0, 5));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            // An unknown ticket gives null instead of an exception.
            Assert.Null(await client.GetDocumentContentAsync(s.Bearer, None, "T-404"));
        }

        [Fact]
        public async Task InvoicesPageByStatusThenDueDateAndCountPerStatus()
        {
            using var s = await LocalBackend.LoginAsync();
            var client = new InvoicesClient(s.Http);
            var sort = new[] { InvoiceSortCriteria.ForInvoiceStatusCode(SortOrder.Ascending), InvoiceSortCriteria.ForPaymentDueDate(SortOrder.Ascending) };
            // 5 per page over 8 invoices gives 5 and then 3.
            var page1 = await client.GetInvoicesAsync(s.Bearer, None, 1, 5, null, sort);
            var page2 = await client.GetInvoicesAsync(s.Bearer, None, 2, 5, null, sort);
            var all = page1.Items.Concat(page2.Items).ToList();
            Assert.Equal((8, 5, 3), (page2.PagingInfo.TotalItems, page1.Items.Count, page2.Items.Count));
            // The two criteria apply in order: status first, then payment due date within each
            // status.
            Assert.Equal(all.OrderBy(i => i.Status).ThenBy(i => i.PaymentDueDate).Select(i => i.Id), all.Select(i => i.Id));
            // Each status count must match the invoices with that status among all 8.
            Assert.All(await client.GetInvoiceStatusCountsAsync(s.Bearer, None), c => Assert.Equal(all.Count(i => i.Status == c.Status), c.Count));

            var euro = await client.GetInvoicesAsync(s.Bearer, None, 1, 15, new[] { InvoicesFilter.ForCurrencyCodes("EUR") });
            Assert.All(euro.Items, i => Assert.Equal("EUR", i.CurrencyCode));
            // The currency filter keeps credit notes as well as invoices.
            Assert.Contains(euro.Items, i => i.Type == InvoiceType.CreditNote);
            var lines = await client.GetInvoiceLinesAsync(s.Bearer, None, all[0].Id, 1, 10);
            // all[0] is the first invoice in the sort order, and its total must equal the sum of
            // its line amounts.
            Assert.Equal((await client.GetInvoiceAsync(s.Bearer, None, all[0].Id)).TotalAmount, lines.Items.Sum(l => l.LineAmount));
        }

        [Fact]
        public async Task InventoriesFilterBySellerAndAddUpTheirShipments()
        {
            using var s = await LocalBackend.LoginAsync();
            var client = new InventoriesClient(s.Http);
            // The seller name is taken from the first party whose role is SoldBy, so the test
            // follows the seed data instead of fixing a name.
            var seller = (await client.GetInventoryPartiesAsync(s.Bearer, None)).First(p => p.Role == InventoryPartyRoleEnum.SoldBy).Name;
            var list = (await client.GetInventoriesAsync(s.Bearer, None, 1, 15, new[] { InventoriesFilter.ForSoldBys(seller) },
                new[] { InventoriesSortCriteria.ForQuantityAvailable(SortOrder.Descending) })).Items;
            Assert.NotEmpty(list);
            Assert.All(list, i => Assert.Equal(seller, i.SoldBy));
            // Descending quantity available, checked with a stable sort on the returned ids.
            Assert.Equal(list.OrderByDescending(i => i.QuantityAvailable).Select(i => i.Id), list.Select(i => i.Id));

            var item = list[0];
            Assert.Equal(item.QuantityAvailable, (await client.GetInventoryAsync(s.Bearer, None, item.Id)).QuantityAvailable);
            var orderedIn = (await client.GetInventoryShipmentsInAsync(s.Bearer, None, item.Id, 1, 10)).Items.Sum(x => x.QuantityOrderedIn);
            var orderedOut = (await client.GetInventoryShipmentsOutAsync(s.Bearer, None, item.Id, 1, 10)).Items.Sum(x => x.QuantityOrderedOut);
            // The item's ordered-in and ordered-out totals must equal the sums over its shipment
            // lists. Pages of 10 must hold every such shipment for this to hold.
            Assert.Equal((item.QuantityOrderedIn, item.QuantityOrderedOut), (orderedIn, orderedOut));
            Assert.NotEmpty((await client.GetInventoryLotsAsync(s.Bearer, None, item.Id, 1, 10)).Items);
            // Among the item's parties, the seller must carry a product code with the SoldBy role.
            Assert.Contains((await client.GetInventoryPartiesAsync(s.Bearer, None, item.Id, 1, 10)).Items,
                p => p.Name == seller && p.ProductCodes.Any(c => c.Role == InventoryPartyRoleEnum.SoldBy));
        }

        [Fact]
        public async Task NotificationsPageNewestFirstAndAreReadAndDeleted()
        {
            using var s = await LocalBackend.LoginAsync();
            var client = new NotificationsClient(s.Http);
            var page1 = await client.GetNotificationsAsync(s.Bearer, None, 1, 5);
            var newest = page1.Items[0].LastUpdate;
            // Adding 1 to the newest timestamp makes the "before" filter include that newest
            // notification, so page 2 still lines up with page 1.
            var page2 = await client.GetNotificationsAsync(s.Bearer, None, 2, 5, new[] { NotificationsFilter.ForLastUpdateBefore(newest + 1) });
            var all = page1.Items.Concat(page2.Items).ToList();
            // 8 notifications in all, and 8 distinct ids across both pages means the pages do not
            // overlap.
            Assert.Equal((8, 8), (page1.PagingInfo.TotalItems, all.Select(n => n.Id).Distinct().Count()));
            Assert.Equal(all.OrderByDescending(n => n.LastUpdate).Select(n => n.Id), all.Select(n => n.Id));
            // The same bound used as an "after" filter matches nothing, since no notification is
            // newer than the newest.
            Assert.Equal(0, (await client.GetNotificationCountAsync(s.Bearer, None, new[] { NotificationsFilter.ForLastUpdateAfter(newest + 1) })).Count);

            var unread = all.First(n => !n.ReadStatus);
            // The patch is an anonymous object with only the read flag set.
            Assert.True(await client.UpdateNotificationAsync(s.Bearer, None, unread.Id, new { read = true }));
            Assert.True((await client.GetNotificationAsync(s.Bearer, None, unread.Id)).ReadStatus);
            Assert.True(await client.DeleteNotificationAsync(s.Bearer, None, unread.Id));
            // After one delete, the count drops from 8 to 7.
            Assert.Equal(7, (await client.GetNotificationCountAsync(s.Bearer, None)).Count);
        }

        [Fact]
        public async Task ProfileAndPasswordChangesAreKept()
        {
            using var s = await LocalBackend.LoginAsync();
            var users = new UserClient(s.Http);
            Assert.True(await users.UpdateProfileAsync(s.Bearer, None, new { phoneNumber = "+31 6 87654321" }));
            var profile = await users.GetProfileAsync(s.Bearer, None);
            // The patch changes only the phone number. First name and terms acceptance keep their
            // seeded values.
            Assert.Equal(("+31 6 87654321", "Claire", true), (profile.PhoneNumber, profile.FirstName, profile.TermsOfUseAccepted));

            // Shared state is stored per application and key. The value written here is read back
            // through the typed getter.
            Assert.True(await users.UpdateSharedStatesAsync(s.Bearer, None, "talmelix", "shared", new[] { new JsonWrapper<long> { Name = "lastNotificationDateTime", Value = 42 } }));
            Assert.Equal(42, (await users.GetSharedStateAsync<long>(s.Bearer, None, "talmelix", "shared")).Single().Value);

            // A wrong old password gives false instead of throwing, and the password stays as it
            // was.
            Assert.False(await users.UpdatePasswordAsync(s.Bearer, None, new ChangePasswordModel { OldPassword = "wrong", NewPassword = "N3w!pass" }));
            Assert.True(await users.UpdatePasswordAsync(s.Bearer, None, new ChangePasswordModel { OldPassword = "Passw0rd!", NewPassword = "N3w!pass" }));
            Assert.True(await s.Auth.LoginAsync("customer@example.com", "N3w!pass"));
            // Once changed, the old password is refused with a SecurityException.
            await Assert.ThrowsAsync<SecurityException>(() => s.Auth.LoginAsync("customer@example.com", "Passw0rd!"));
        }

        [Fact]
        public async Task FavouritesAndPreferenceChangesShowInLaterCalls()
        {
            using var s = await LocalBackend.LoginAsync();
            var (users, shipments) = (new UserClient(s.Http), new ShipmentsClient(s.Http));
            Assert.True(await users.AddFavouritesAsync(s.Bearer, None, "talmelix", "shipment", new List<Favourite> { new Favourite { ResourceId = 1005 } }));
            Assert.True(await users.DeleteFavouriteAsync(s.Bearer, None, "talmelix", "shipment", new Favourite { ResourceId = 1001 }));
            var favourites = await shipments.GetShipmentsAsync(s.Bearer, None, 1, 15, filters: new[] { ShipmentsFilter.ForFavourite(true) });
            // After adding 1005 and removing 1001, the favourite filter returns exactly 1004 and
            // 1005.
            Assert.Equal(new[] { 1004L, 1005L }, favourites.Items.Select(x => x.Id).OrderBy(i => i));
            Assert.False((await shipments.GetShipmentAsync(s.Bearer, None, 1001)).Favourite.Favourite);

            // The app patches with anonymous objects, so outer keys arrive in PascalCase.
            Assert.True(await users.UpdateAllNotificationPreferencesAsync(s.Bearer, None, new { Shipment = new { Events = new[] { "docupl" } } }));
            var preferences = (await users.GetNotificationPreferencesAsync(s.Bearer, None)).Items;
            // Each preference set has just the one shipment event, and Billing is still present,
            // so the patch replaced only the Shipment part.
            Assert.All(preferences, p => Assert.Equal(("docupl", true), (string.Join(",", p.Shipment.Events), p.Billing != null)));
        }

        [Fact]
        public async Task ExpiredTokenIsRefreshedAndLogoffRevokesTheSession()
        {
            // The TokenLifetime argument shortens the access token's life so that the 2500 ms wait
            // outlasts it.
            using var s = await LocalBackend.LoginAsync("customer@example.com", "--TokenLifetime", "2");
            var first = s.Auth.AccessToken;
            await Task.Delay(2500);
            // The old token sent as is is refused.
            Assert.Equal(HttpStatusCode.Unauthorized, await s.StatusWithAsync(first, "/v1/users/me/profile"));
            // The same call through the SDK succeeds because AuthService refreshes the token
            // first.
            Assert.Equal("customer@example.com", (await new UserClient(s.Http).GetProfileAsync(s.Bearer, None)).Username);
            Assert.NotEqual(first, s.Auth.AccessToken);

            var (access, refresh) = (s.Auth.AccessToken, s.Auth.RefreshToken);
            Assert.True(await s.Auth.LogoffAsync());
            Assert.Equal(HttpStatusCode.Unauthorized, await s.StatusWithAsync(access, "/v1/users/me/profile"));
            // Only the saved refresh token is put back, so the refresh attempt uses a token the
            // logoff has revoked, and it fails.
            s.Auth.SetUser("customer@example.com", null, null, refresh);
            Assert.False(await s.Auth.RefreshTokenAsync());
        }

        [Fact]
        public async Task StaffWithoutPartiesSeesShipmentsOnlyWhileImpersonating()
        {
            using var s = await LocalBackend.LoginAsync("staff@example.com");
            var shipments = new ShipmentsClient(s.Http);
            // A staff user with no parties is refused before any shipment is returned, with this
            // exact message.
            var denied = await Assert.ThrowsAsync<SecurityException>(() => shipments.GetShipmentsAsync(s.Bearer, None, 1, 15));
            Assert.Equal("Insufficient party authorization.", denied.Message);

            var user = (await new UserClient(s.Http).GetImpersonateAsUsersAsync(s.Bearer, None, new[] { ImpersonateAsUsersFilter.ForSearchTerm("jans") })).Single();
            // Impersonation gives the staff session the customer's permissions and the same 18
            // shipments the customer sees.
            Assert.True(await s.Auth.ImpersonateUserAsync(user.Id));
            Assert.Contains("inventories.read", s.Auth.Permissions);
            Assert.Equal(18, (await shipments.GetShipmentsAsync(s.Bearer, None, 1, 15)).PagingInfo.TotalItems);

            var impersonation = s.Auth.ImpersonateToken;
            // Revoking only the impersonation access token makes it fail on a raw request, and the
            // SDK call is refused again.
            Assert.True(await s.Auth.RevokeTokenAsync(TokenType.ImpersonateAccess));
            Assert.Equal(HttpStatusCode.Unauthorized, await s.StatusWithAsync(impersonation, "/v2/shipments"));
            await Assert.ThrowsAsync<SecurityException>(() => shipments.GetShipmentsAsync(s.Bearer, None, 1, 15));
        }

        [Fact]
        public async Task BasicCallsServeVersionCountriesSignUpAndPasswordRecovery()
        {
            // No sign-in here: these calls use the Basic client credentials only.
            using var s = new LocalBackend();
            var version = await new ApplicationClient(s.Http).GetSharedState<JObject>(s.Basic, None, "talmelix", "mobileVersion");
            // The mobile version shared state is read as raw JSON, per platform.
            Assert.Equal("1.0", (string)version.Value["android"]["minimumVersion"]);
            // Country codes are two letters long.
            Assert.All(await new CountriesClient(s.Http).GetCountriesAsync(s.Basic, None), c => Assert.Equal(2, c.Code.Length));

            var users = new UserClient(s.Http);
            Assert.True(await users.RequestAccountAsync(s.Basic, new SignUpModel { FullName = "Ann Example", EmailAddress = "ann@example.com", CompanyName = "Example BV", Country = "NL" }, None));
            // A sign-up without an email address is refused with false.
            Assert.False(await users.RequestAccountAsync(s.Basic, new SignUpModel { FullName = "No Mail" }, None));
            Assert.True(await s.Auth.ForgotPasswordAsync(new UsernameModel { Username = "customer@example.com" }));
            // An endpoint that needs a user token throws ProcessException when called with Basic
            // credentials.
            await Assert.ThrowsAsync<ProcessException>(() => users.GetProfileAsync(s.Basic, None));
        }
    }
}
