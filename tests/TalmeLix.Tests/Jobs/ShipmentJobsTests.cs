// Jobs 12-19: the shipments tab, its filter and sort, favourites, the detail, sharing, the timeline, the map and leg info.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    public class ShipmentJobsTests
    {
        /// <summary>
        /// The customer's first page holds 15 shipments. The 3 rows after it are a second and last
        /// page, so the list grows to 18 and then shows its end label. A search takes one or more
        /// references, and pull to refresh starts again from the first page.
        /// </summary>
        [Fact]
        public async Task ShipmentsArePagedSearchedAndRefreshed()
        {
            // The session is declared with using, so it is disposed when the test returns, whether
            // it passes or fails.
            using var app = await AppSession.StartAsync(AppSession.Customer);
            // ShipmentsAsync returns only after the first page has loaded and the list is no
            // longer busy, so the counts below start from a settled list.
            var list = await ShipmentsAsync(app);
            // The shipments tab is the first child of the tabbed page on top, and the end label
            // and status view are searched for under it.
            var page = app.Main(() => ((TabbedPage)app.Top).Children[0]);
            // All walks the whole logical tree from the page, so the label is found inside the
            // only ShipmentListView wherever the layout nests it.
            var endOfList = app.Main(() => All(page).OfType<ShipmentListView>().Single().FindByName<Label>("EndReachedLabel"));
            // After the first page the end label is still hidden, because the list does not yet
            // know that no more pages follow.
            Assert.Equal((15, false), app.Main(() => (list.Items.Count, endOfList.IsVisible)));

            // A row above the last ones loads nothing; the last row loads the next (and last) page.
            app.Run(list.ListViewItemAppearing, app.Main(() => list.Items[5]));
            // Row 14 is the last of the 15 loaded rows, so its appearance asks for the next page,
            // while row 5 above it loaded nothing.
            app.Run(list.ListViewItemAppearing, app.Main(() => list.Items[14]));
            // 15 + 3 = 18: the second page brings three rows and marks the end, so the end label
            // becomes visible once loading stops.
            await app.WaitForAsync(() => list.Items.Count == 18 && endOfList.IsVisible && !list.IsBusy, "the second page and the end of the list");
            Assert.Equal(Res("label_end_of_list"), app.Main(() => endOfList.Text));

            // Only the first reference of each row is compared, because that is the shipment's own
            // reference.
            await SearchAsync(app, list, "TLX-1003");
            Assert.Equal(new[] { "TLX-1003" }, app.Main(() => list.Items.Select(i => i.Item.References.First().Reference)));
            // References separated by a comma are searched together. The second one is found
            // through another of its references, so the result is sorted to ignore row order.
            await SearchAsync(app, list, "TLX-1003, PO-45005");
            Assert.Equal(new[] { "TLX-1003", "TLX-1005" }, app.Main(() => list.Items.Select(i => i.Item.References.First().Reference).OrderBy(r => r)));
            await SearchAsync(app, list, "NO-SUCH-REF");
            // The first status view under the tab shows the empty state, and its primary message
            // is read by name.
            var message = app.Main(() => All(page).OfType<ViewModelStatusView>().First().FindByName<Label>("PrimaryMessage"));
            // The wait looks for the localized no-results text rather than an empty list, because
            // the status view is what tells the user.
            await app.WaitForAsync(() => message.Text == Res("label_no_searchresults"), "the no-results state");

            // Pull to refresh after clearing the search starts again from the first page.
            app.Run(list.ClearFilterReference);
            await app.WaitForAsync(() => list.Items.Count == 15 && !list.IsBusy, "the list without the search");
            // The list is paged to 18 again, so the refresh below has something to reset.
            app.Run(list.ListViewItemAppearing, app.Main(() => list.Items[14]));
            await app.WaitForAsync(() => list.Items.Count == 18 && !list.IsBusy, "the second page");
            // Refresh must drop the second page and leave only the first 15 rows, with the status
            // loaded.
            app.Run(list.Refresh);
            await app.WaitForAsync(() => list.Items.Count == 15 && !list.IsRefreshing && list.Status.IsLoaded, "the refreshed first page");
        }

        /// <summary>
        /// Each filter group is set through its own modal and applied back to the filter screen.
        /// Applying the filter reloads the list, and FilterCount counts groups, not single choices.
        /// </summary>
        [Fact]
        public async Task FilterAndSortReloadTheListAndTheFilterButtonCountsTheGroups()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await ShipmentsAsync(app);
            // The date filters are set relative to today, so the test does not depend on when it
            // runs.
            var today = System.DateTime.Today;

            var filter = await FilterAsync(app, list);
            // The origin picker also checks that a search narrows the countries to NL and that
            // clearing the search restores the full list.
            await PickCountryAsync(app, filter.SelectOrigin, "NL", apply: true, search: "Neth");
            await PickCountryAsync(app, filter.SelectDestination, "US", apply: true);
            // GB is checked and then cancelled, so the destination stays US only, as the reopened
            // filter shows below.
            await PickCountryAsync(app, filter.SelectDestination, "GB", apply: false);
            var dates = await OpenAsync<DateFilterViewModel>(app, filter.SelectShipDate, "Ship date");
            // The preset spanning -29 to 0 days is the last 30 days including today.
            app.Run(app.Main(() => dates.Presets.Single(p => p.StartDays == -29 && p.EndDays == 0)).ToggleChecked);
            await BackToAsync<ShipmentFilterViewModel>(app, dates.Apply);
            dates = await OpenAsync<DateFilterViewModel>(app, filter.SelectArrivalDate, "Arrival date");
            // Dialog.Answers holds the answer for the next date dialog, so it must be queued
            // before the command that opens the picker.
            Android.App.Dialog.Answers.Enqueue(today.AddDays(-25).ToString("yyyy-MM-dd"));
            app.Run(dates.SelectStartDate);
            // Picking only a start date sets both ends to that day until an end date is picked.
            await app.WaitForAsync(() => dates.StartDate == today.AddDays(-25) && dates.EndDate == today.AddDays(-25), "the picked start date on both ends");
            Android.App.Dialog.Answers.Enqueue(today.AddDays(12).ToString("yyyy-MM-dd"));
            app.Run(dates.SelectEndDate);
            await app.WaitForAsync(() => dates.EndDate == today.AddDays(12), "the picked end date");
            await BackToAsync<ShipmentFilterViewModel>(app, dates.Apply);
            // Shipped and delivered are toggled, and the reopened filter shows shipped on.
            app.Run(filter.ToggleIsStatusShipped);
            app.Run(filter.ToggleIsStatusDelivered);
            await BackToAsync<MainViewModel>(app, filter.Apply);
            // FilterCount 5 is origin, destination, ship date, arrival date and status. The two
            // status toggles count as one group.
            await app.WaitForAsync(() => list.Status.IsLoaded && !list.IsBusy && list.FilterCount == 5, "the filtered list");
            // Only 1001 and 1007 match every group. Ids sorts the ids, so list order is not part
            // of the check.
            Assert.Equal(new long[] { 1001, 1007 }, Ids(app, list));

            // The filter opens on the applied filters; Clear, then only the late ones.
            filter = await FilterAsync(app, list);
            // The reopened filter starts from the applied state: NL, only US because GB was
            // cancelled, shipped on and late off.
            Assert.Equal(("NL", "US", true, false), app.Main(() => (filter.SelectedOriginCountries.Single().Code, filter.SelectedDestinationCountries.Single().Code, filter.IsStatusShipped, filter.IsLate)));
            // Clear empties every group before late is toggled, so the count drops to 1.
            app.Run(filter.Clear);
            app.Run(filter.ToggleIsLate);
            await BackToAsync<MainViewModel>(app, filter.Apply);
            // Late alone counts as one group and yields four shipments.
            await app.WaitForAsync(() => !list.IsBusy && list.FilterCount == 1 && list.Items.Count == 4, "the late shipments");
            Assert.Equal(new long[] { 1002, 1006, 1012, 1018 }, Ids(app, list));

            filter = await FilterAsync(app, list);
            // Late is turned off again, because the filter reopens with it on.
            app.Run(filter.ToggleIsLate);
            app.Run(filter.ToggleIsFlagged);
            await BackToAsync<MainViewModel>(app, filter.Apply);
            await app.WaitForAsync(() => !list.IsBusy && list.Items.Count == 2, "the flagged shipments");
            // Count and ids are compared as one string, so a failure shows both at once.
            Assert.Equal("1: 1001 1004", app.Main(() => list.FilterCount) + ": " + string.Join(" ", Ids(app, list)));

            // Cancel closes the filter and keeps the list.
            filter = await FilterAsync(app, list);
            // The Clear here is discarded by Cancel, so the flagged filter and its two rows stay.
            app.Run(filter.Clear);
            await BackToAsync<MainViewModel>(app, filter.Cancel);
            Assert.Equal("1: 1001 1004", app.Main(() => list.FilterCount) + ": " + string.Join(" ", Ids(app, list)));

            // Each sort choice, both ways, without filters.
            filter = await FilterAsync(app, list);
            app.Run(filter.Clear);
            await BackToAsync<MainViewModel>(app, filter.Apply);
            // With no filters the list is back to its first page of 15 rows, which the sort checks
            // rely on.
            await app.WaitForAsync(() => !list.IsBusy && list.FilterCount == 0 && list.Items.Count == 15, "the list without filters");
            // Each sort key maps to the summary value it should order by, and those values are
            // compared after each reload.
            var keys = new Dictionary<string, System.Func<ShipmentSummary, object>>
            {
                ["arrivalDate"] = s => s.ArrivalDate, ["departureDate"] = s => s.DepartureDate, ["shipmentReference"] = s => s.References[0].Reference,
                ["equipmentNumber"] = s => s.Equipment.Number, ["favourite"] = s => s.Favourite.Favourite
            };
            // Five keys in both directions give ten sort runs, each through its own sort modal.
            foreach (var (key, descending) in keys.Keys.SelectMany(k => new[] { (k, false), (k, true) }))
            {
                var sort = await OpenAsync<ShipmentSortViewModel>(app, list.ChangeSorting);
                // The criterion whose Key matches is checked before the direction is set and the
                // sort applied.
                app.Run(app.Main(() => sort.Criteria.Single(c => c.Key == key)).ToggleChecked);
                app.Run(descending ? sort.SetDescending : sort.SetAscending);
                await BackToAsync<MainViewModel>(app, sort.Apply);
                await app.WaitForAsync(() => !list.IsBusy && list.Status.IsLoaded && list.Items.Count == 15, "the list sorted by " + key);
                var values = app.Main(() => list.Items.Select(i => keys[key](i.Item)).ToList());
                // The shown values are compared with their own sorted copy. Ties have equal
                // values, so any order among them passes.
                Assert.Equal(descending ? values.OrderByDescending(v => v) : values.OrderBy(v => v), values);
            }
            // Cancel on the sort modal must return to the main page as well.
            var last = await OpenAsync<ShipmentSortViewModel>(app, list.ChangeSorting);
            await BackToAsync<MainViewModel>(app, last.Cancel);
        }

        /// <summary>
        /// A star set on a list row is sent to the server. After a refresh the starred rows come
        /// first, and the star in the detail switches the row back off.
        /// </summary>
        [Fact]
        public async Task AFavouriteChangesInTheListAndTheDetailAndComesFirst()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await ShipmentsAsync(app);
            Assert.Equal(new long[] { 1001, 1004 }, app.Main(() => list.Items.Where(i => i.IsFavourite).Select(i => i.Item.Id).ToArray()));
            // The two starting favourites fill the first two rows, in either order.
            Assert.Equal(new long[] { 1001, 1004 }, app.Main(() => list.Items.Take(2).Select(i => i.Item.Id).OrderBy(i => i).ToArray()));

            // The star on a row, then the list again: the flagged one comes first.
            var row = app.Main(() => list.Items.Single(i => i.Item.Id == 1003));
            app.Run(row.ToggleFavourite);
            // Toggling the star posts to the favourites endpoint, and the test waits for the
            // logged 200 before refreshing.
            await app.WaitForPrintedAsync("POST /v1/users/me/favourites/talmelix/shipment -> 200");
            app.Run(list.Refresh);
            await app.WaitForAsync(() => !list.IsRefreshing && !list.IsBusy && list.Items.Count == 15, "the refreshed list");
            // After the refresh the three favourites take the first three rows, whatever their
            // order.
            Assert.Equal(new long[] { 1001, 1003, 1004 }, app.Main(() => list.Items.Take(3).Where(i => i.IsFavourite).Select(i => i.Item.Id).OrderBy(i => i).ToArray()));

            // The star in the detail's title changes the row too.
            row = app.Main(() => list.Items.Single(i => i.Item.Id == 1003));
            var detail = await DetailAsync(app, list, 1003);
            Assert.True(app.Main(() => detail.IsFavourite));
            app.Run(detail.ToggleFavourite);
            // Toggling in the detail turns off the star on the list row without a refresh.
            await app.WaitForAsync(() => !row.IsFavourite, "the row's star off");
            Assert.False(app.Main(() => detail.IsFavourite));
            // Removing a favourite deletes it by shipment id in the path, unlike the add, which
            // posts without one.
            await app.WaitForPrintedAsync("DELETE /v1/users/me/favourites/talmelix/shipment/1003 -> 200");
        }

        /// <summary>
        /// Each entry of the detail opens a page of its own view model type and goes back to the
        /// same detail. A shipment without related ones hides that entry, and an unknown id from a
        /// link stays not loaded.
        /// </summary>
        [Fact]
        public async Task TheDetailShowsTheSummaryAndOpensEachEntry()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await ShipmentsAsync(app);
            var detail = await DetailAsync(app, list, 1001);
            // Shipment 1001 has two attachments and one related shipment, so the related entry is
            // shown.
            Assert.Equal(("TLX-1001", 2, 1, true), app.Main(() => (detail.Shipment.References[0].Reference, detail.AttachmentCount, detail.RelatedCount, detail.ShowRelated)));
            // Each navigation command is paired with the exact view model type its page must
            // carry.
            foreach (var (entry, type) in new (ICommand, System.Type)[] { (detail.NavigateTimeline, typeof(ShipmentDetailTimelineViewModel)), (detail.NavigateActivityFeed, typeof(ShipmentDetailActivitiesViewModel)),
                (detail.NavigateAttachments, typeof(ShipmentDetailAttachmentsViewModel)), (detail.NavigateRelated, typeof(RelatedShipmentListViewModel)),
                (detail.NavigateProducts, typeof(ShipmentDetailProductsViewModel)), (detail.NavigateParties, typeof(ShipmentDetailPartiesViewModel)) })
            {
                app.Run(entry);
                // The type is compared exactly, so a page bound to a derived view model would not
                // pass.
                await app.WaitForAsync(() => app.Top.BindingContext?.GetType() == type, type.Name);
                await BackAsync(app);
                // The same detail instance must be on top again and idle before the next entry is
                // opened.
                await app.WaitForAsync(() => app.Top.BindingContext == detail && !detail.IsBusy, "the detail again");
            }

            // Without related shipments the entry is hidden.
            await BackAsync(app);
            detail = await DetailAsync(app, list, 1003);
            // 1003 has no related shipments, so RelatedCount is 0 and the entry is hidden.
            Assert.Equal((0, false), app.Main(() => (detail.RelatedCount, detail.ShowRelated)));

            // An unknown id (here from an app link) stays not loaded.
            await BackAsync(app);
            // The main page must be on top before the link arrives, so the detail opens from
            // there.
            await app.ViewModelAsync<MainViewModel>();
            // An ActionView intent with a shipment link goes through the activity's new-intent
            // path, as a tapped app link would.
            app.Main(() => app.Activity.PerformNewIntent(new Android.Content.Intent(Android.Content.Intent.ActionView).SetData(Android.Net.Uri.Parse("https://my.freight-portal.example/shipments/9999"))));
            // The wait matches the request's path for id 9999 and ends at the query mark.
            await app.WaitForPrintedAsync("GET /v2/shipments/9999?");
            detail = await app.ViewModelAsync<ShipmentDetailViewModel>();
            await app.WaitForAsync(() => !detail.IsBusy, "the end of the load");
            // The load ends without data: the status stays not loaded and Shipment stays null.
            Assert.Equal((false, null), app.Main(() => (detail.Status.IsLoaded, detail.Shipment)));
        }

        /// <summary>
        /// Sharing prints the share sheet's title, subject, text and the public tracking link. A
        /// shipment whose customer contact has no reference prints no share at all.
        /// </summary>
        [Fact]
        public async Task ShareSendsThePublicTrackingLinkOnlyWithACustomerReference()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await ShipmentsAsync(app);
            var detail = await DetailAsync(app, list, 1001);
            app.Run(detail.Share);
            // The text is empty and the uri carries 1001's tracking reference.
            await app.WaitForPrintedAsync("[share] title: Share; subject: Claire Jansen shared a shipment with you; text: ; uri: https://tracking.example/public-tracking/TRACK-1001");

            // 1021's customer contact has no reference.
            await BackAsync(app);
            // The search brings 1021 into Items, because DetailAsync can only tap a row that is in
            // the list.
            await SearchAsync(app, list, "TLX-1021");
            detail = await DetailAsync(app, list, 1021);
            app.Run(detail.Share);
            // Share first fetches the shipment's contacts, and the test waits for that request.
            await app.WaitForPrintedAsync("GET /v2/shipments/1021/contacts?");
            await app.WaitForAsync(() => !detail.IsBusy, "the end of the share");
            // Exactly one share line is printed in the whole run, the one for 1001, so 1021 opened
            // no share sheet.
            Assert.Single(app.Printed.Split('\n'), l => l.StartsWith("[share]"));
        }

        /// <summary>
        /// The timeline shows four stops in order and scrolls to the stop reached last. Its
        /// temperature and the footer's carbon footprint each open an info popup, which the back
        /// button closes.
        /// </summary>
        [Fact]
        public async Task TheTimelineListsTheStopsScrollsToTheCurrentOneAndExplains()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var timeline = await TimelineAsync(app);
            // The timeline page has exactly one ListView, and Cells returns the views its
            // templated cells built.
            var lv = app.Main(() => All(app.Top).OfType<ListView>().Single());
            var cells = Cells(app, lv);
            // Each cell's Location label shows city and country, in route order.
            Assert.Equal(new[] { "Amsterdam, Netherlands", "Rotterdam, Netherlands", "New York, United States", "Chicago, United States" }, app.Main(() => cells.Select(c => Label(c, "Location").Text)));

            // The stop reached last shows its actual arrival, the next one its planned arrival; the list scrolls to the former.
            var (reached, next) = app.Main(() => (timeline.Items[1].Location.ArrivalDates, timeline.Items[2].Location.ArrivalDates));
            // Dates are formatted with the short "d" pattern, as the labels show them. The next
            // stop has no actual date yet, so its estimate is shown.
            Assert.Equal((reached.ActualDate.Value.ToString("d"), next.EstimatedDate.Value.ToString("d"), (System.DateTime?)null),
                app.Main(() => (Label(cells[1], "ArrivalDate").Text, Label(cells[2], "ArrivalDate").Text, next.ActualDate)));
            // The list scrolls to stop 1, the one reached last, not to the first stop.
            await app.WaitForAsync(() => timeline.ScrollToItem == timeline.Items[1], "the scroll to the current stop");

            // The temperature measured at a stop and the carbon footprint explain themselves in a popup.
            foreach (var (label, text) in new[] { (app.Main(() => Label(cells[1], "Temperature")), "info_shipmenttimeline_temperature"), (app.Main(() => Label(lv.FooterElement, "CarbonFootprint")), "info_shipmenttimeline_emission") })
            {
                Assert.True(app.Main(() => label.IsVisible && !string.IsNullOrEmpty(label.Text)));
                Tap(app, label);
                var popup = await app.ViewModelAsync<InfoPopupViewModel>();
                // The popup's title repeats the tapped label's text, and its message is the
                // resource template.
                Assert.Equal((app.Main(() => label.Text), Res(text)), (popup.Config.Title, popup.Config.Message.Template));
                // Close returns to the timeline and waits until it is idle before the next tap.
                await BackToAsync<ShipmentDetailTimelineViewModel>(app, popup.Close);
            }
            // Android's back button closes a popup, not the page under it.
            Tap(app, app.Main(() => Label(lv.FooterElement, "CarbonFootprint")));
            await app.ViewModelAsync<InfoPopupViewModel>();
            // The back press is sent to the activity with the popup open. The timeline, not the
            // detail, must end up on top.
            app.Activity.PerformBackPressed();
            await app.ViewModelAsync<ShipmentDetailTimelineViewModel>();
            // Stop 2 is not yet reached, so its temperature label is hidden.
            Assert.False(app.Main(() => Label(cells[2], "Temperature").IsVisible));
        }

        /// <summary>
        /// The map has a pin per stop plus one for the vessel, and two lines per leg, one travelled
        /// and one planned. The camera centres on the middle of the pins.
        /// </summary>
        [Fact]
        public async Task TheRouteMapShowsThePinsTheVesselAndTheRoutesInView()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var timeline = await TimelineAsync(app);
            // The timeline's list header is the map entry, and it is cast to View because Tap
            // works on views.
            Tap(app, app.Main(() => (Xamarin.Forms.View)All(app.Top).OfType<ListView>().Single().HeaderElement));
            var map = await app.ViewModelAsync<ShipmentDetailMapViewModel>();
            await app.WaitForAsync(() => map.Status.IsLoaded && !map.IsBusy, "the map");
            // The test also waits for the country lookup request to be logged before reading the
            // map.
            await app.WaitForPrintedAsync("GET /v1/ip/country.json -> 200");

            // A pin per stop and one for the vessel half way on the sea leg; a travelled and a planned line per leg.
            var pins = app.Main(() => map.Pins.Select(p => (p.Label, System.Math.Round(p.Position.Latitude, 3), System.Math.Round(p.Position.Longitude, 3))).ToArray());
            // The vessel pin is half way along the sea leg: (51.95 + 40.68) / 2 = 46.315 and (4.14
            // + -74.04) / 2 = -34.95.
            Assert.Equal(new[] { ("Acme BV", 52.37, 4.9), ("Rotterdam", 51.95, 4.14), ("New York", 40.68, -74.04), ("Globex Inc", 41.88, -87.63), ("MSC Demo", 46.315, -34.95) }, pins);
            var lines = app.Main(() => map.Polylines.Select(l => (l.StrokeColor.ToHex(), l.Positions.First().Latitude, l.Positions.Last().Latitude)).ToArray());
            // The lines alternate travelled and planned colours per leg. The finished first leg
            // has a zero-length planned line at Rotterdam, the sea leg splits at the vessel, and
            // the last leg's travelled line is zero length at New York.
            Assert.Equal(new[] { ("#FF003153", 52.37, 51.95), ("#FF9B9B9B", 51.95, 51.95), ("#FF003153", 51.95, 46.315), ("#FF9B9B9B", 46.315, 40.68), ("#FF003153", 40.68, 40.68), ("#FF9B9B9B", 40.68, 41.88) }, lines);
            var target = app.Main(() => map.CameraPosition.Target);
            // The target is the centre of the pins' bounds: (52.37 + 40.68) / 2 = 46.525 and (4.9
            // + -87.63) / 2 = -41.365.
            Assert.Equal((46.525, -41.365), (System.Math.Round(target.Latitude, 3), System.Math.Round(target.Longitude, 3)));

            // Cancel closes the map back onto the timeline.
            await BackToAsync<ShipmentDetailTimelineViewModel>(app, map.Cancel);
        }

        /// <summary>
        /// Leg info from a stop shows the leg's ends, dates, distance and emission. A sea leg adds
        /// the vessel and voyage, which a road leg hides.
        /// </summary>
        [Fact]
        public async Task LegInfoShowsTheEndsDatesDistanceEmissionAndTheVesselOfASeaLeg()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var timeline = await TimelineAsync(app);
            var cells = Cells(app, app.Main(() => All(app.Top).OfType<ListView>().Single()));

            // The sea leg from Rotterdam.
            Tap(app, app.Main(() => Label(cells[1], "LegInfo")));
            var leg = await app.ViewModelAsync<LegInfoViewModel>();
            var page = app.Main(() => app.Top);
            // Only labels with an AutomationId that are shown, themselves and every ancestor, are
            // kept, keyed by that id.
            var shown = app.Main(() => All(page).OfType<Label>().Where(l => l.AutomationId != null && Visible(l)).ToDictionary(l => l.AutomationId, l => l.Text));
            // The keys are sorted ordinally, so exactly these ten labels must be shown, no more
            // and no fewer.
            Assert.Equal(new[] { "arrivalDate", "arrivalDateLabel", "departureDate", "departureDateLabel", "destination", "distance", "legCarbonFootprint", "origin", "vesselName", "voyageNumber" }, shown.Keys.OrderBy(k => k, System.StringComparer.Ordinal));
            Assert.Equal(("Rotterdam, Netherlands", "New York, United States", "MSC Demo", "100W"), (shown["origin"], shown["destination"], shown["vesselName"], shown["voyageNumber"]));
            // The departure has already happened, so it is labelled as actual, while the arrival
            // is still an estimate.
            Assert.Equal((Res("label_actual_departuredate"), Res("label_estimated_arrivaldate")), (shown["departureDateLabel"], shown["arrivalDateLabel"]));
            // Distance and emission are compared as the formatted text, with separators, decimals
            // and units.
            Assert.Equal(("5,835 km", "4,756.10 kg CO₂"), (shown["distance"], shown["legCarbonFootprint"]));

            // A road leg has no vessel.
            await BackAsync(app);
            // The same timeline must be on top and idle before the second leg is tapped.
            await app.WaitForAsync(() => app.Top.BindingContext == timeline && !timeline.IsBusy, "the timeline again");
            Tap(app, app.Main(() => Label(cells[0], "LegInfo")));
            // The wait requires a new LegInfoViewModel, so a stale one from the sea leg cannot
            // pass.
            await app.WaitForAsync(() => app.Top.BindingContext is LegInfoViewModel other && other != leg, "the road leg");
            // The road leg turns off the vessel flag, and its vesselName label, which still
            // exists, is not shown.
            Assert.False(app.Main(() => ((LegInfoViewModel)app.Top.BindingContext).ShowVesselInfo || Visible(Label(app.Top, "vesselName"))));
        }

        static async Task<ShipmentListViewModel> ShipmentsAsync(AppSession app)
        {
            // The list view model is the binding context of the tabbed page's first child.
            var list = app.Main(() => (ShipmentListViewModel)((TabbedPage)app.Top).Children[0].BindingContext);
            await app.WaitForAsync(() => list.Status.IsLoaded && !list.IsBusy, "the shipments");
            return list;
        }

        /// <summary>Shipment 1001's timeline, reached from the list and the detail.</summary>
        static async Task<ShipmentDetailTimelineViewModel> TimelineAsync(AppSession app)
        {
            // The timeline is always that of shipment 1001, opened from its detail.
            var detail = await DetailAsync(app, await ShipmentsAsync(app), 1001);
            var timeline = await OpenAsync<ShipmentDetailTimelineViewModel>(app, detail.NavigateTimeline);
            // The timeline waits on RouteStatus rather than Status before its rows are read.
            await app.WaitForAsync(() => timeline.RouteStatus.IsLoaded && !timeline.IsBusy, "the timeline");
            return timeline;
        }

        /// <summary>The timeline's rows as the list view makes them.</summary>
        static Xamarin.Forms.View[] Cells(AppSession app, ListView lv)
            => app.Main(() => Enumerable.Range(0, ((ITemplatedItemsView<Cell>)lv).TemplatedItems.Count).Select(i => ((ViewCell)((ITemplatedItemsView<Cell>)lv).TemplatedItems[i]).View).ToArray());

        /// <summary>
        /// The command runs with the optional parameter, and the result is whatever
        /// ViewModelAsync&lt;T&gt; yields once a T is on top.
        /// </summary>
        static async Task<T> OpenAsync<T>(AppSession app, ICommand command, object parameter = null) where T : class
        {
            app.Run(command, parameter);
            return await app.ViewModelAsync<T>();
        }

        /// <summary>Taps a modal's button and waits for the page under it, ready for the next tap.</summary>
        static async Task BackToAsync<T>(AppSession app, ICommand command) where T : class
        {
            app.Run(command);
            // Top may be null during a page change, hence the null check. A T that does not derive
            // from BaseViewModel passes as soon as it is on top, without the busy check.
            await app.WaitForAsync(() => app.Top?.BindingContext is T vm && !(vm is global::Xam.MVVM.BaseViewModel b && b.IsBusy), typeof(T).Name);
        }

        static async Task<ShipmentFilterViewModel> FilterAsync(AppSession app, ShipmentListViewModel list)
        {
            var filter = await OpenAsync<ShipmentFilterViewModel>(app, list.ChangeFilters);
            // The filter screen loads its countries first, so it is only returned once loaded and
            // idle.
            await app.WaitForAsync(() => filter.Status.IsLoaded && !filter.IsBusy, "the filter's countries");
            return filter;
        }

        static async Task PickCountryAsync(AppSession app, ICommand open, string code, bool apply, string search = null)
        {
            // The country code is passed to the open command as its parameter.
            var countries = await OpenAsync<CountryFilterViewModel>(app, open, code);
            if (search != null)
            {
                // A search narrows the list to its matches; clearing it gives the whole list once.
                string Keys() => string.Join(" ", countries.Items.SelectMany(g => g).Select(c => c.Key));
                // all holds the keys WaitForAsync returns for the unsearched list, to compare with
                // after the search is cleared.
                var all = await app.WaitForAsync(Keys, "the countries");
                app.Main(() => countries.SearchText = search);
                // The search must leave exactly the one country, so the keys equal the code alone.
                await app.WaitForAsync(() => Keys() == code, "only " + code);
                app.Main(() => countries.SearchText = "");
                await app.WaitForAsync(() => Keys() == all, "the whole list");
            }
            // The country may appear only after loading, so the test waits for it to show up
            // rather than reading it at once.
            var item = await app.WaitForAsync(() => countries.Items.SelectMany(g => g).FirstOrDefault(c => c.Key == code), "country " + code);
            app.Run(item.ToggleChecked);
            // Apply keeps the check and Cancel drops it, and either way the filter screen must be
            // idle on top.
            await BackToAsync<ShipmentFilterViewModel>(app, apply ? countries.Apply : countries.Cancel);
        }

        static async Task<ShipmentDetailViewModel> DetailAsync(AppSession app, ShipmentListViewModel list, long id)
        {
            // The row with the id is passed to the tap command, and Single fails if that id is not
            // among the loaded rows.
            var detail = await OpenAsync<ShipmentDetailViewModel>(app, list.ListViewItemTapped, app.Main(() => list.Items.Single(i => i.Item.Id == id)));
            // A detail counts as open only once its status is loaded and it is idle.
            await app.WaitForAsync(() => detail.Status.IsLoaded && !detail.IsBusy, "the detail of " + id);
            return detail;
        }

        /// <summary>
        /// The pop goes through the main page's navigation, the same stack the pages were pushed
        /// on.
        /// </summary>
        static Task BackAsync(AppSession app) => app.Main(() => Application.Current.MainPage.Navigation.PopAsync());

        /// <summary>
        /// The ids are sorted, so tests compare the set of shown shipments and not their order.
        /// </summary>
        static long[] Ids(AppSession app, ShipmentListViewModel list) => app.Main(() => list.Items.Select(i => i.Item.Id).OrderBy(i => i).ToArray());

        static async Task SearchAsync(AppSession app, ShipmentListViewModel list, string text)
        {
            // The reference is set before Search runs, because Search reads FilterReference.
            app.Main(() => list.FilterReference = text);
            app.Run(list.Search);
            // A search that finds nothing still counts as loaded, so the wait also ends on empty
            // results.
            await app.WaitForAsync(() => list.Status.IsLoaded && !list.IsBusy, "the search for " + text);
        }

        /// <summary>A tap on a view: its tap gesture's command with its parameter.</summary>
        static void Tap(AppSession app, Xamarin.Forms.View view) => app.Main(() => { var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().Single(); tap.Command.Execute(tap.CommandParameter); });

        /// <summary>
        /// Single fails if no label or more than one label under e carries that AutomationId.
        /// </summary>
        static Label Label(Element e, string automationId) => All(e).OfType<Label>().Single(l => l.AutomationId == automationId);

        /// <summary>Shown: it and every parent are visible.</summary>
        static bool Visible(Element e) => e == null || e is Page || (!(e is VisualElement v) || v.IsVisible) && Visible(e.Parent);

        /// <summary>
        /// The text comes from the app's resources in the app's own culture, as the views show it.
        /// </summary>
        static string Res(string key) => AppResources.ResourceManager.GetString(key, AppResources.Culture);

        /// <summary>
        /// The element comes first, then its logical children depth first, so the order follows the
        /// tree.
        /// </summary>
        static IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));
    }
}
