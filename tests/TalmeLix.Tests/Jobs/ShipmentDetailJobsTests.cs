// Jobs 20-27: a shipment's activity feed, attachments, documents, related shipments, products, parties and a party's contact.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Controls;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xam.MVVM;
using Xamarin.Forms;
using Xunit;
using Permissions = Plugin.Permissions.CrossPermissions;

namespace TalmeLix.Tests.Jobs
{
    /// <summary>
    /// Each test opens a shipment from the first tab's list, moves to a sub-page, and waits through
    /// LoadedAsync until that page's view model has loaded. Permission prompts are answered in
    /// advance through Permissions.Answers.
    /// </summary>
    public class ShipmentDetailJobsTests
    {
        [Fact]
        public async Task ActivityFeedListsTheEventsAndADocumentEventOpensTheViewer()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var detail = await OpenShipmentAsync(app, 1001);

            app.Run(detail.NavigateActivityFeed);
            var feed = await app.LoadedAsync(await app.ViewModelAsync<ShipmentDetailActivitiesViewModel>());
            // The feed order is not the order of the ids. The app supplies it, and the test pins
            // it.
            Assert.Equal(new[] { 100102L, 100101, 100104, 100103 }, app.Main(() => feed.Items.Select(i => i.Item.Id).ToArray()));

            // The storage answer is queued before the tap, so the prompt it raises is answered
            // Granted.
            Permissions.Answers.Enqueue("Granted");
            // Items[2] is event 100104, the document event that opens the viewer.
            app.Run(app.Main(() => feed.Items[2].OpenAttachment));
            var viewer = await app.ViewModelAsync<AttachmentViewModel>();
            // The viewer takes its ticket, file name, extension and document type from the
            // document.
            Assert.Equal(("T-2", "PIC-1001.png", "png", "Cargo photo"), (viewer.Ticket, viewer.FileName, viewer.FileExtension, viewer.DocumentType));
        }

        [Fact]
        public async Task WithoutStorageAccessADocumentStaysClosedAndSettingsOpenTheAppsDetails()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var attachments = await OpenAttachmentsAsync(app, 1001);

            // With storage denied, the prompt is answered with Settings, which opens the app's
            // details screen.
            Permissions.Answers.Enqueue("Denied");
            app.Answer(AppResources.label_settings);
            app.Run(attachments.ListViewItemTapped, app.Main(() => attachments.Items[0]));
            await app.WaitForPrintedAsync("[android] startActivity android.settings.APPLICATION_DETAILS_SETTINGS data=package:com.selrevel.TalmeLix");
            Assert.Contains("[toast] " + AppResources.permissions_storage, app.Printed);
            // The attachments list stays on top, so the document never opened.
            Assert.Same(attachments, app.Top.BindingContext);
        }

        [Fact]
        public async Task AttachmentsListTheDocumentsNewestFirst()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var attachments = await OpenAttachmentsAsync(app, 1001);

            // The image comes before the PDF, newest first.
            Assert.Equal(new[] { ("PIC-1001.png", "Cargo photo"), ("BL-1001.pdf", "Bill of lading") },
                app.Main(() => attachments.Items.Select(i => (i.Item.FileName, i.Item.DocumentType.Description)).ToArray()));
        }

        [Fact]
        public async Task APdfAndAnImageAreDownloadedShownAndRemovedOnLeaving()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var attachments = await OpenAttachmentsAsync(app, 1001);

            var pdf = await OpenDocumentAsync(app, attachments, "BL-1001.pdf", "Granted");
            var file = pdf.Uri;
            // The download is stored under a fixed temporary name in the cache directory.
            Assert.Equal(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "talmeLix", AttachmentViewModel._TempFilename), file);
            // The bytes must equal the seed's base64 "pdf" entry.
            Assert.Equal(SeedFile("pdf"), File.ReadAllBytes(file));
            Assert.Equal((true, false), app.Main(() => (Find<PdfView>(app.Top).IsVisible, Find<Image>(app.Top).IsVisible)));
            // The bundled pdf.js viewer is loaded with the escaped file path as its file
            // parameter.
            await app.WaitForPrintedAsync("webView loadUrl file:///android_asset/pdfjs/web/viewer.html?file=file:///" + Uri.EscapeDataString(file));

            app.Activity.PerformBackPressed();
            // Leaving the viewer deletes the downloaded file.
            await app.WaitForAsync(() => !File.Exists(file), "the downloaded file to be removed");

            // No storage answer is queued for the image.
            var image = await OpenDocumentAsync(app, attachments, "PIC-1001.png");
            Assert.Equal(SeedFile("png"), File.ReadAllBytes(image.Uri));
            Assert.Equal((false, true), app.Main(() => (Find<PdfView>(app.Top).IsVisible, Find<Image>(app.Top).IsVisible)));
        }

        [Fact]
        public async Task AnUnsupportedTypeGivesTheEmptyStateWithoutADownload()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var attachments = await OpenAttachmentsAsync(app, 1005);

            var csv = await OpenDocumentAsync(app, attachments, "PL-1005.csv", "Granted");
            // An unsupported type gives no data and no Uri, and its content is never requested.
            Assert.True(csv.Status.HasNoData);
            Assert.Null(csv.Uri);
            Assert.DoesNotContain("/v2/documents/T-8/content", app.Printed);
        }

        [Fact]
        public async Task ShareADocumentSendsItsFileUnderItsOwnNameWithItsType()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var attachments = await OpenAttachmentsAsync(app, 1001);
            var pdf = await OpenDocumentAsync(app, attachments, "BL-1001.pdf", "Granted");

            app.Run(pdf.Share);
            // Share copies the file to external storage under the document's own file name.
            var shared = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "talmeLix", "BL-1001.pdf");
            // The share intent carries the PDF mime type, and its subject is the document type.
            await app.WaitForPrintedAsync($"intent={{android.intent.action.SEND type=application/pdf stream=file://{shared} text= subject=Bill of lading}}");
            Assert.Equal(SeedFile("pdf"), File.ReadAllBytes(shared));
        }

        [Fact]
        public async Task AnImageIsNotSharedWithoutPhotoAccess()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var attachments = await OpenAttachmentsAsync(app, 1001);
            var image = await OpenDocumentAsync(app, attachments, "PIC-1001.png", "Granted");

            // Photo access is denied at share time, so a toast appears and no activity starts.
            Permissions.Answers.Enqueue("Denied");
            app.Run(image.Share);
            await app.WaitForPrintedAsync("[toast] " + AppResources.permissions_photo);
            await app.WaitForAsync(() => !image.IsBusy, "the share to end");
            Assert.DoesNotContain("startActivity", app.Printed);
        }

        [Fact]
        public async Task RelatedShipmentsOpenTheirDetailWithoutARelatedEntry()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var detail = await OpenShipmentAsync(app, 1001);
            // The detail shows the related entry with a count of 1.
            Assert.Equal((true, 1), (detail.ShowRelated, detail.RelatedCount));

            app.Run(detail.NavigateRelated);
            var related = await app.LoadedAsync(await app.ViewModelAsync<RelatedShipmentListViewModel>());
            Assert.Equal(new[] { 1002L }, app.Main(() => related.Items.Select(i => i.Item.Id).ToArray()));

            app.Run(related.ListViewItemTapped, app.Main(() => related.Items[0]));
            // The wait needs a detail view model other than the first, which means the related
            // shipment opened.
            var other = await app.LoadedAsync(await app.WaitForAsync(() => app.Top.BindingContext is ShipmentDetailViewModel d && d != detail ? d : null, "the related shipment"));
            Assert.Equal((1002L, false), (other.Shipment.Id, other.ShowRelated));
            // The related shipment's own related list is never requested.
            Assert.DoesNotContain("/v2/shipments/1002/related", app.Printed);

            // Once left, the related list is let go.
            var left = new WeakReference(related);
            related = null;
            await app.Main(() => Application.Current.MainPage.Navigation.PopToRootAsync(false));
            // Each poll forces a collection and waits for finalizers before checking the
            // reference.
            await app.WaitForAsync(() => { GC.Collect(); GC.WaitForPendingFinalizers(); return !left.IsAlive; }, "the related list let go");
        }

        [Fact]
        public async Task ProductsListTheLinesAndARowExpands()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var detail = await OpenShipmentAsync(app, 1001);

            app.Run(detail.NavigateProducts);
            var products = await app.LoadedAsync(await app.ViewModelAsync<ShipmentDetailProductsViewModel>());
            Assert.Equal(new[] { ("SKU-100", 100), ("SKU-300", 150) }, app.Main(() => products.Items.Select(i => (i.Item.Code, i.Item.Quantity)).ToArray()));

            var row = app.Main(() => products.Items[0]);
            // Toggling a row sets its ShowMore.
            app.Run(row.ToggleShowMore);
            Assert.True(row.ShowMore);
        }

        [Fact]
        public async Task PartiesListTheRolesAndARowOpensTheParty()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var detail = await OpenShipmentAsync(app, 1001);

            var parties = await OpenPartiesAsync(app, detail);
            // Parties are listed in role order with their names.
            Assert.Equal(new[] { ("Acme BV", PartyRole.ShipFrom), ("Globex Inc", PartyRole.ShipTo), ("TalmeLix Forwarding", PartyRole.ServiceCustomer) },
                app.Main(() => parties.Items.Select(i => (i.Party.Name, i.Role)).ToArray()));

            app.Run(parties.ListViewItemTapped, app.Main(() => parties.Items[1]));
            var party = await app.ViewModelAsync<ShipmentDetailPartyViewModel>();
            Assert.Equal("Globex Inc", party.Title);
        }

        [Fact]
        public async Task APartysContactIsMailedAndCalledOnTheDevice()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var party = await OpenPartyAsync(app, 1001, "Acme BV");
            // The contact loads with data, and the address is split into three lines.
            Assert.Equal(("Anna de Vries", false), (party.ContactDetails.Name, party.Status.HasNoData));
            Assert.Equal(new[] { "Main St 1", "3011AA Rotterdam", "Netherlands" }, party.Address);

            app.Run(party.CreateEmail);
            // The email command opens a mailto link through the launcher, and the call command
            // dials the contact's number.
            await app.WaitForPrintedAsync("[launcher] open mailto:anna@acme.example");
            app.Run(party.CallPhoneNumber);
            await app.WaitForPrintedAsync("[phone] call +31 10 1234567");
        }

        [Fact]
        public async Task AContactWithNeitherMailNorPhoneGivesTheEmptyState()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var party = await OpenPartyAsync(app, 1005, "Rotterdam Port Agency");

            Assert.True(party.Status.HasNoData);
            // Neither command can run for a contact with no mail and no phone.
            Assert.False(party.CreateEmail.CanExecute(null) || party.CallPhoneNumber.CanExecute(null));
        }

        /// <summary>Opens the shipment from the list on the first tab, as a tap on its row does.</summary>
        static async Task<ShipmentDetailViewModel> OpenShipmentAsync(AppSession app, long id)
        {
            // Waits for the first tab's list to load, then taps the row with the given id. First
            // throws if the id is absent.
            var list = await app.WaitForAsync(() => app.Top is MainPage main && main.Children[0].BindingContext is ShipmentListViewModel vm && vm.Status.IsLoaded ? vm : null, "the shipment list");
            app.Run(list.ListViewItemTapped, app.Main(() => list.Items.First(i => i.Item.Id == id)));
            return await app.LoadedAsync(await app.ViewModelAsync<ShipmentDetailViewModel>());
        }

        static async Task<ShipmentDetailAttachmentsViewModel> OpenAttachmentsAsync(AppSession app, long id)
        {
            app.Run((await OpenShipmentAsync(app, id)).NavigateAttachments);
            return await app.LoadedAsync(await app.ViewModelAsync<ShipmentDetailAttachmentsViewModel>());
        }

        /// <summary>Taps the document's row (answering the storage prompt when one is given) and waits for the viewer to load.</summary>
        static async Task<AttachmentViewModel> OpenDocumentAsync(AppSession app, ShipmentDetailAttachmentsViewModel attachments, string fileName, string storage = null)
        {
            if (storage != null)
                Permissions.Answers.Enqueue(storage);
            app.Run(attachments.ListViewItemTapped, app.Main(() => attachments.Items.First(i => i.Item.FileName == fileName)));
            // The wait matches on FileName, so a viewer left over from an earlier open is not
            // taken by mistake.
            return await app.LoadedAsync(await app.WaitForAsync(() => app.Top.BindingContext is AttachmentViewModel vm && vm.FileName == fileName ? vm : null, fileName));
        }

        static async Task<ShipmentDetailPartiesViewModel> OpenPartiesAsync(AppSession app, ShipmentDetailViewModel detail)
        {
            app.Run(detail.NavigateParties);
            return await app.LoadedAsync(await app.ViewModelAsync<ShipmentDetailPartiesViewModel>());
        }

        static async Task<ShipmentDetailPartyViewModel> OpenPartyAsync(AppSession app, long id, string partyName)
        {
            var parties = await OpenPartiesAsync(app, await OpenShipmentAsync(app, id));
            app.Run(parties.ListViewItemTapped, app.Main(() => parties.Items.First(i => i.Party.Name == partyName)));
            return await app.LoadedAsync(await app.ViewModelAsync<ShipmentDetailPartyViewModel>());
        }

        /// <summary>The first element of type T on the page.</summary>
        static T Find<T>(Element element) where T : Element
            => element as T ?? ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(e => e != null);

        static byte[] SeedFile(string name)
            => Convert.FromBase64String((string)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))!["files"]![name]!);
    }
}
