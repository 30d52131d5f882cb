// Jobs 28-34: invoices and notifications, through the app as MainActivity starts it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Api.MISADEX.Sdk.Models.Invoices;
using Api.Notifications.Sdk.Models;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    /// <summary>
    /// Each test starts its own AppSession signed in as the customer, with a fresh data directory
    /// and a backend on a free port. It drives the app only through bound view models and commands,
    /// then checks both what the screen binds and what the backend then holds. Tests in one class
    /// do not run in parallel under xUnit, so the static settings and console recorder that
    /// AppSession changes are not shared between running sessions.
    /// </summary>
    public class InvoiceNotificationJobsTests
    {
        [Fact]
        public async Task InvoicesTabGroupsByStatusWithRowsAndSearchesByNumber()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            // Tab index 1 of the main tabs holds the invoice list; TabAsync switches to it and
            // waits until the tab page binds an InvoiceListViewModel.
            var list = await TabAsync<InvoiceListViewModel>(app, 1);
            // LoadedAsync waits for Status.IsLoaded and not IsBusy; reading Items before that
            // could see an empty or partly filled list.
            await app.LoadedAsync(list);

            // Groups renders each group as its status label, through the same converter the page
            // uses, followed by its count. The string therefore pins group order and counts at
            // once: 8 invoices in all, the same total the cleared filter brings back later.
            Assert.Equal("Overdue 2|Open 3|Paid 2|Processing 1", Groups(app, list));
            // Items is a list of groups, so [0][0] is the first row of the first group; it is read
            // on the main thread, where the view model changes it.
            var first = app.Main(() => list.Items[0][0]);
            // Shown binds the item to a fresh cell and reads its labels keyed by AutomationId, so
            // this checks the cell's bindings and formats rather than the model.
            var row = Shown(app, new InvoiceListViewCell(), first);
            Assert.Equal("INV-24001", row["InvoiceNumber"]);
            // Contains, not Equal: the label with the InvoiceDate id shows the due date as
            // dd/MM/yyyy and may hold other text around it.
            Assert.Contains(first.PaymentDueDate.Value.ToString("dd/MM/yyyy"), row["InvoiceDate"]);
            Assert.Contains("1,850.00", row["InvoiceTotalAmount"]);

            // The reference filter takes a comma-separated list of numbers; these two match one
            // row each, in two different status groups.
            app.Main(() => list.FilterReference = "INV-24002, INV-24005");
            app.Run(list.Search);
            await app.LoadedAsync(list);
            Assert.Equal("Overdue 1|Open 1", Groups(app, list));

            app.Main(() => list.FilterReference = "INV-99999");
            app.Run(list.Search);
            await app.LoadedAsync(list);
            // A number that matches nothing leaves no groups, so the status view shows the
            // no-results text. It is searched in the current tab page only, not in the whole
            // MainPage, so status views on other tabs are not picked up.
            Assert.Equal(AppResources.ResourceManager.GetString("label_no_searchresults"), await StatusMessage(app, app.Main(() => ((MainPage)app.Top).CurrentPage)));
        }

        [Fact]
        public async Task InvoiceFilterAndEachSortReloadTheListAndTheButtonCountsTheFilters()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await TabAsync<InvoiceListViewModel>(app, 1);
            await app.LoadedAsync(list);

            // ChangeFilters opens the filter page, whose currencies load from the backend; the
            // wait expects exactly three.
            app.Run(list.ChangeFilters);
            var filter = await app.ViewModelAsync<InvoiceFilterViewModel>();
            await app.WaitForAsync(() => filter.Status.IsLoaded && filter.Currencies.Count == 3, "the currencies");
            // The parameter is the title handed to the date filter page that the command opens.
            app.Run(filter.SelectInvoiceDate, "Invoice date");
            var dates = await app.ViewModelAsync<DateFilterViewModel>();
            // Takes the fourth preset; the wait below checks its result as a start date 59 days
            // before today.
            app.Run(dates.Presets[3].ToggleChecked);
            app.Run(dates.Apply);
            // Both must hold: the date page has closed back to the filter page, and the chosen
            // range has been copied into filter.InvoiceDate.
            await app.WaitForAsync(() => app.Top.BindingContext == filter && filter.InvoiceDate.Start == DateTime.Today.AddDays(-59), "the invoice date");
            app.Run(filter.SelectDueDate, "Due date");
            dates = await app.ViewModelAsync<DateFilterViewModel>();
            // The picker's answer is a yyyy-MM-dd string, queued before the command that opens the
            // picker runs.
            Android.App.Dialog.Answers.Enqueue(DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd"));
            app.Run(dates.SelectStartDate);
            await app.WaitForAsync(() => dates.StartDate == DateTime.Today.AddDays(-10), "the picked start date");
            Android.App.Dialog.Answers.Enqueue(DateTime.Today.ToString("yyyy-MM-dd"));
            app.Run(dates.SelectEndDate);
            await app.WaitForAsync(() => dates.EndDate == DateTime.Today, "the picked end date");
            app.Run(dates.Apply);
            await app.WaitForAsync(() => app.Top.BindingContext == filter && filter.DueDate.End == DateTime.Today, "the due date");
            // Four filters are now set (invoice date, due date, overdue status, the EUR currency),
            // which FilterCount reports as 4.
            app.Run(filter.ToggleIsStatusOverdue);
            app.Run(filter.Currencies.First(c => c.Key == "EUR").ToggleChecked);
            app.Run(filter.Apply);
            // Reloaded waits until the filter page has closed back to the main tabs, then until
            // the list has finished its new load.
            await Reloaded(app, list);
            Assert.Equal(4, list.FilterCount);
            Assert.Equal("INV-24001", Numbers(app, list));

            // Reopening the filter page shows the choices made before, so filter state is kept
            // between openings.
            app.Run(list.ChangeFilters);
            filter = await app.ViewModelAsync<InvoiceFilterViewModel>();
            await app.WaitForAsync(() => filter.Status.IsLoaded && filter.Currencies.Count == 3, "the currencies");
            Assert.True(filter.IsStatusOverdue && !filter.IsStatusOpen && filter.Currencies.Single(c => c.IsChecked).Key == "EUR");
            // Clear followed by Apply resets everything: FilterCount drops to 0 and all 8 rows
            // come back.
            app.Run(filter.Clear);
            app.Run(filter.Apply);
            await Reloaded(app, list);
            Assert.Equal(0, list.FilterCount);
            Assert.Equal(8, app.Main(() => list.Items.Sum(g => g.Count)));

            // Each sort choice, descending: groups stay by status (reversed when sorting by status), rows follow the choice.
            var keys = new Func<InvoiceSummary, IComparable>[] { i => (int)i.Status, i => i.Number, i => i.Date, i => i.PaymentDueDate, i => i.TotalAmount, i => i.OpenAmount, i => i.CurrencyCode };
            // The same index picks sort.Criteria[choice] and keys[choice], so both arrays must
            // list the criteria in the same order. Each round picks one criterion, sets descending
            // and applies.
            for (var choice = 0; choice < keys.Length; choice++)
            {
                app.Run(list.ChangeSorting);
                var sort = await app.ViewModelAsync<InvoiceSortViewModel>();
                app.Run(sort.Criteria[choice].ToggleChecked);
                app.Run(sort.SetDescending);
                app.Run(sort.Apply);
                await Reloaded(app, list);
                // The groups are copied into plain lists on the main thread, so the asserts below
                // never read the live collections from the test thread.
                var groups = app.Main(() => list.Items.Select(g => g.ToList()).ToList());
                // Sorting by status (choice 0) checks every row in flat order; any other choice
                // checks only the first row of each group, since groups stay ordered by status.
                var order = choice == 0 ? groups.SelectMany(g => g).ToList() : groups.Select(g => g.First()).ToList();
                // Statuses must appear ascending, or descending for choice 0. OrderBy is stable,
                // so ties pass: statuses 3,3,1 pass for choice 0, while 2,0,1 fail either way.
                Assert.Equal(order.Select(i => (int)i.Status).OrderBy(s => choice == 0 ? -s : s), order.Select(i => (int)i.Status));
                // Inside each group the keys must already be in descending order; comparing them
                // with OrderByDescending of the same keys lets equal keys pass.
                foreach (var g in groups)
                    Assert.Equal(g.Select(keys[choice]).OrderByDescending(k => k), g.Select(keys[choice]));
            }
        }

        [Fact]
        public async Task InvoiceDetailShowsItsLinesACreditNoteAsOneAndAnUnknownIdItsError()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await TabAsync<InvoiceListViewModel>(app, 1);
            await app.LoadedAsync(list);

            // Each tuple holds the invoice number, the shown totals in order (total, excluding
            // tax, tax; only one figure for the credit note) and the lines heading expected for
            // that kind.
            foreach (var (number, total, lines) in new[] { ("INV-24001", "1,850.00 1,528.93 321.07", AppResources.label_invoice_lines_invoice), ("INV-24004", "-250.00", AppResources.label_invoice_lines_creditnote) })
            {
                // ListViewItemTapped takes the summary item itself, found across all groups by
                // number; Single throws if the number is missing or appears twice.
                app.Run(list.ListViewItemTapped, app.Main(() => list.Items.SelectMany(g => g).Single(i => i.Number == number)));
                var detail = await app.ViewModelAsync<InvoiceDetailViewModel>();
                // The detail page loads its lines separately from the invoice; both documents are
                // expected to have two lines.
                await app.WaitForAsync(() => detail.Status.IsLoaded && detail.Items.Count == 2, "the invoice lines");
                var shown = Texts(app, app.Top);
                // Zip pairs each expected figure with a label id and stops at the shorter
                // sequence, so for the single credit note figure only TotalAmount is checked.
                Assert.All(total.Split(' ').Zip(new[] { "TotalAmount", "TotalAmountExclTax", "TotalTax" }), t => Assert.Contains(t.First, shown[t.Second]));
                // Both label captions, excluding tax and tax, must be among the shown texts, for
                // the credit note too.
                Assert.Subset(shown.Values.ToHashSet(), new[] { "label_invoice_totalamount_excltax", "label_invoice_totaltax" }.Select(AppResources.ResourceManager.GetString).ToHashSet());
                Assert.Contains(lines, shown.Values);
                Assert.Equal(number, detail.Invoice.Number);
                // ShowMore is read straight after Run returns, so the toggle takes effect inside
                // the command itself.
                app.Run(detail.Items[0].ToggleShowMore);
                Assert.True(detail.Items[0].ShowMore);
                // The back press pops the detail page; the next number is tapped only once the
                // tabs are on top again.
                app.Activity.PerformBackPressed();
                await app.WaitForAsync(() => app.Top is MainPage, "the invoices tab");
            }

            // A view intent carrying an invoice link is delivered to the running activity and
            // opens the detail page for the id in its path, an id the backend does not know.
            app.Activity.PerformNewIntent(new Android.Content.Intent(Android.Content.Intent.ActionView).SetData(Android.Net.Uri.Parse("https://my.freight-portal.example/invoices/424242")));
            var unknown = await app.ViewModelAsync<InvoiceDetailViewModel>();
            // The error is read from the detail page's status view and must be the invoice-lines
            // error text.
            Assert.Equal(AppResources.label_error_invoicelines_invoice, await StatusMessage(app, app.Top));
            Assert.False(unknown.Status.IsSuccess);
        }

        [Fact]
        public async Task NotificationsGroupByDayStyleUnreadAndATapMarksReadAndOpensWhatItRefersTo()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            // Tab index 2 holds the notification feed.
            var feed = await TabAsync<NotificationListViewModel>(app, 2);
            await app.LoadedAsync(feed);
            // Feed groups are keyed by period; the converter gives the header text, expected as 2
            // notifications in the last day and 6 earlier.
            var period = new ActivityFeedPeriod2StringConverter();
            Assert.Equal($"{AppResources.label_activityfeed_lastday} 2|{AppResources.label_activityfeed_earlier} 6",
                app.Main(() => string.Join("|", feed.Items.Select(g => $"{period.Convert(g.Key, typeof(string), null, null)} {g.Count}"))));
            // Row finds a notification by id across all groups; Single throws if it is absent.
            NotificationItem<NotificationSummary> Row(long id) => app.Main(() => feed.Items.SelectMany(g => g).Single(i => i.Item.Id == id));
            var page = app.Main(() => ((MainPage)app.Top).CurrentPage);
            // RowColor builds a real row from the page's template. 7008 and 7001 must show
            // different backgrounds, and 7008 is one of the rows tapped below and then checked as
            // read.
            Assert.Equal(Color.FromHex("#fffbf7"), RowColor(app, page, Row(7008)));
            Assert.Equal(Color.FromHex("#ffffff"), RowColor(app, page, Row(7001)));

            // Each pair is a notification id and the view model its tap should open: a shipment,
            // an invoice, or the list of resources it refers to.
            foreach (var (id, opens) in new[] { (7008L, typeof(ShipmentDetailViewModel)), (7005L, typeof(InvoiceDetailViewModel)), (7007L, typeof(NotificationDetailListViewModel)) })
            {
                var row = Row(id);
                app.Run(feed.ListViewItemTapped, row);
                // Waits until the page on top is bound to the expected type, and returns that view
                // model.
                var opened = await app.WaitForAsync(() => opens.IsInstanceOfType(app.Top.BindingContext) ? app.Top.BindingContext : null, opens.Name);
                // The printed request line for this id with status 200 shows that the read mark
                // reached the backend.
                await app.WaitForPrintedAsync($"/v1/notifications/{id} -> 200");
                // The row object fetched before the tap is the one updated, so IsRead changes in
                // place.
                Assert.True(row.IsRead);
                if (opened is NotificationDetailListViewModel resources)
                    Assert.Equal("TLX-1001,TLX-1002", await app.WaitForAsync(() => resources.Items.Count == 2 ? string.Join(",", resources.Items.Select(r => r.Reference)) : null, "the resources"));
                app.Activity.PerformBackPressed();
                await app.WaitForAsync(() => app.Top is MainPage, "the notifications tab");
            }
            // After a refresh, read states come from the backend: the tapped rows stay read and
            // the untapped 7006 is still unread.
            app.Run(feed.Refresh);
            await app.LoadedAsync(feed);
            Assert.True(Row(7008).IsRead && Row(7005).IsRead && !Row(7006).IsRead);

            // Offline, a refresh shows the feed as it was last loaded.
            string Ids() => string.Join(",", feed.Items.SelectMany(g => g).Select(i => i.Item.Id));
            // The joined ids record the feed's order as last loaded, to compare with the offline
            // result.
            var shown = app.Main(Ids);
            // With the backend stopped, every later request fails as it would with no network.
            await app.Backend.StopAsync();
            app.Run(feed.Refresh);
            await app.WaitForPrintedAsync("[toast] " + AppResources.toast_alert_no_internet);
            await app.WaitForAsync(() => !feed.IsBusy, "the refresh to end");
            // The refresh ends without an error message, and the list shows the same ids in the
            // same order as before.
            await app.WaitForAsync(() => feed.Status.ErrorMessage == null && Ids() == shown, "the cached feed");
        }

        [Fact]
        public async Task RemoveANotificationAndUnsubscribeFromItsKindWithUndo()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var feed = await TabAsync<NotificationListViewModel>(app, 2);
            await app.LoadedAsync(feed);
            NotificationItem<NotificationSummary> Row(long id) => app.Main(() => feed.Items.SelectMany(g => g).Single(i => i.Item.Id == id));
            bool Listed(long id) => app.Main(() => feed.Items.SelectMany(g => g).Any(i => i.Item.Id == id));

            // The answer is queued before ShowActions, so the action sheet that command opens
            // picks remove straight away.
            app.Answer(AppResources.action_remove_notification);
            app.Run(feed.ShowActions, Row(7006));
            // After the delete toast the row is gone at once, and it stays gone after a refresh,
            // so the delete reached the backend.
            await app.WaitForPrintedAsync("[toast] " + AppResources.toast_information_notification_delete);
            Assert.False(Listed(7006));
            app.Run(feed.Refresh);
            await app.LoadedAsync(feed);
            Assert.False(Listed(7006));

            // A shipment kind leaves every preference without its event group; a billing kind turns billing off.
            app.Answer(AppResources.action_unsubscribe_notification);
            // Unsubscribing from 7004's kind removes PlannedArrivePortEvents from the shipment
            // events of every preference; the toast text is printed with its undo button in
            // brackets.
            app.Run(feed.ShowActions, Row(7004));
            await app.WaitForPrintedAsync("[toast] " + AppResources.toast_notifications_unsubscribed + " [" + AppResources.button_undo + "]");
            Assert.All(await PreferencesAsync(), p => Assert.DoesNotContain(p.Shipment.Events, PreferencesService.PlannedArrivePortEvents.Contains));
            app.Answer(AppResources.action_unsubscribe_notification);
            app.Run(feed.ShowActions, Row(7005));
            // Count counts the unsubscribe toasts in the printed output; a second one means the
            // second unsubscribe has finished.
            await app.WaitForAsync(() => Count(app.Printed, "[toast] " + AppResources.toast_notifications_unsubscribed) == 2, "the second unsubscribe");
            // 7005 opened an invoice earlier; unsubscribing from it leaves the web and email
            // preferences with billing disabled and no billing events.
            Assert.All((await PreferencesAsync()).Where(p => p.Id == "web" || p.Id == "email"), p => Assert.False(p.Billing.Enabled || p.Billing.Events.Any()));

            // Undo puts back what the last unsubscribe took.
            var before = (await PreferencesAsync()).Single(p => p.Id == "web").Shipment.Events;
            // Two answers: the action sheet takes the first, and the toast's undo button takes the
            // second.
            app.Answer(AppResources.action_unsubscribe_notification, AppResources.button_undo);
            app.Run(feed.ShowActions, Row(7008));
            // Waits until a save to the all-preferences endpoint has printed 200 three times since
            // launch.
            await app.WaitForAsync(() => Count(app.Printed, "/v1/users/me/notificationpreferences/all -> 200") == 3, "the undo");
            // The events must equal the snapshot taken before this unsubscribe. The snapshot holds
            // the delivery destination event, so two empty lists cannot meet the check.
            Assert.Equal(before, (await PreferencesAsync()).Single(p => p.Id == "web").Shipment.Events);
            Assert.Contains(PreferencesService.DeliveryDestinationEvent, before);
        }

        [Fact]
        public async Task NotificationSettingsShowTheShipmentSummaryAndSaveTheInvoiceSwitch()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            // OpenSettingsAsync goes to the notification tab and opens the settings page from
            // there.
            var settings = await OpenSettingsAsync(app);
            var shown = Texts(app, app.Top);
            // The shipment summary lists the enabled channels joined by ", ", email first and push
            // second.
            Assert.Equal($"{AppResources.button_channel_email}, {AppResources.button_channel_push}", shown["shipmentUpdateMethods"]);
            Assert.Equal(AppResources.label_on, shown["shipmentNotificationState"]);
            Assert.True(settings.IsBillingEnabled);

            foreach (var on in new[] { false, true })
            {
                // Each set on the main thread starts a save; the loop waits for it through IsBusy,
                // then reads the result back from the server.
                app.Main(() => settings.IsBillingEnabled = on);
                await app.WaitForAsync(() => !settings.IsBusy, "the save");
                Assert.Equal(on, app.Main(() => settings.IsBillingEnabled));
                var billing = (await PreferencesAsync()).Where(p => p.Id == "web" || p.Id == "email").Select(p => p.Billing).ToList();
                // For web and email, billing on means enabled with both invoice events listed; off
                // means that at least one of these is missing.
                Assert.All(billing, b => Assert.Equal(on, b.Enabled && b.Events.Contains("invnew") && b.Events.Contains("invovd")));
            }
        }

        [Fact]
        public async Task ShipmentNotificationSettingsSaveEachChangeAndAllEventsOffTurnTheMasterOff()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var settings = await OpenSettingsAsync(app);
            app.Run(settings.OpenShipment);
            var shipment = await app.ViewModelAsync<NotificationShipmentSettingsViewModel>();
            // The push preference id is "push-" plus the device id, so each device keeps its own
            // push preference.
            var push = "push-" + Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;
            // Of returns null when no preference has the id, which the ?.Enabled == true check for
            // SMS accepts as not yet on.
            NotificationPreferenceEvents Of(List<NotificationPreference> prefs, string id) => prefs.SingleOrDefault(p => p.Id == id)?.Shipment;
            // The starting state comes as loaded from the backend.
            Assert.True(shipment.AllowNotifications && shipment.IsChannelPush && shipment.IsChannelEmail && !shipment.IsChannelSms && !shipment.IsFlagged
                && shipment.CargoReadyEnabled && !shipment.PlannedDepartOriginEnabled);

            // Each change is saved on its own; SavedAsync polls the server until that change
            // shows.
            app.Run(shipment.ToggleChannel, NotificationShipmentSettingsViewModel.ChannelType.Email);
            await SavedAsync(p => !Of(p, "email").Enabled, "e-mail off");
            app.Run(shipment.ToggleChannel, NotificationShipmentSettingsViewModel.ChannelType.Sms);
            await SavedAsync(p => Of(p, "sms")?.Enabled == true, "SMS on");
            // The Flagged setting is stored as StateEnum.Flagged on the push preference.
            app.Run(shipment.SetState, NotificationShipmentSettingsViewModel.SettingsType.Flagged);
            await SavedAsync(p => Of(p, push).State == StateEnum.Flagged, "flagged only");
            app.Main(() => shipment.PlannedDepartOriginEnabled = true);
            await SavedAsync(p => Of(p, push).Events.Contains(PreferencesService.PlannedDepartOriginEvent), "an event on");

            // Every event switch off, one by one: the last one turns notifications off.
            foreach (var property in typeof(NotificationShipmentSettingsViewModel).GetProperties().Where(p => p.Name.EndsWith("Enabled")))
                app.Main(() => property.SetValue(shipment, false));
            // Turning off the last event also turns off the master switch and every channel in the
            // view model, read right away.
            Assert.False(shipment.AllowNotifications || shipment.IsChannelPush || shipment.IsChannelEmail || shipment.IsChannelSms);
            // On the server, every preference has state None, push has no events and is disabled,
            // and SMS is disabled.
            await SavedAsync(p => p.All(x => x.Shipment.State == StateEnum.None) && !Of(p, push).Events.Any() && !Of(p, push).Enabled && !Of(p, "sms").Enabled, "notifications off");
            app.Run(shipment.ToggleChannel, NotificationShipmentSettingsViewModel.ChannelType.Email);
            // While notifications are off, toggling a channel leaves it off.
            Assert.False(shipment.IsChannelEmail);

            // Turning notifications back on applies a preset: seven event groups on,
            // PlannedArrivePort off, push and email on, SMS off.
            app.Main(() => shipment.AllowNotifications = true);
            var preset = new[] { shipment.CargoReadyEnabled, shipment.PickupOriginEnabled, shipment.DeparturePortEnabled, shipment.ArrivalPortEnabled, shipment.DeliveryDestinationEnabled, shipment.AttachmentEnabled, shipment.DisruptionsEnabled };
            Assert.True(preset.All(on => on) && shipment.IsChannelPush && shipment.IsChannelEmail && !shipment.IsChannelSms && !shipment.PlannedArrivePortEnabled);
            // The saved push events must be exactly the preset's event codes; both sides are
            // sorted before comparing, so their order does not matter.
            await SavedAsync(p => Of(p, push).State == StateEnum.All && Of(p, push).Enabled && Of(p, "email").Enabled && !Of(p, "sms").Enabled
                && Of(p, push).Events.OrderBy(e => e).SequenceEqual(new[] { PreferencesService.CargoReadyEvents, PreferencesService.PickupOriginEvent, PreferencesService.DeliveryDestinationEvent, PreferencesService.AttachmentEvent }
                    .Concat(PreferencesService.DeparturePortEvents).Concat(PreferencesService.ArrivalPortEvents).Concat(PreferencesService.DisruptionsEvents).OrderBy(e => e)), "the preset");
        }

        /// <summary>
        /// Casts assume MainPage is on top; the tab is switched on the main thread, then the wait
        /// lasts until its page binds a T.
        /// </summary>
        static async Task<T> TabAsync<T>(AppSession app, int index) where T : class
        {
            app.Main(() => { var tabs = (MainPage)app.Top; tabs.CurrentPage = tabs.Children[index]; });
            return await app.WaitForAsync(() => ((MainPage)app.Top).CurrentPage.BindingContext as T, typeof(T).Name);
        }

        static async Task Reloaded(AppSession app, InvoiceListViewModel list)
        {
            await app.WaitForAsync(() => app.Top is MainPage, "the invoices tab");
            await app.LoadedAsync(list);
        }

        /// <summary>
        /// Joins invoice numbers across all groups in the order shown.
        /// </summary>
        static string Numbers(AppSession app, InvoiceListViewModel list) => app.Main(() => string.Join(",", list.Items.SelectMany(g => g).Select(i => i.Number)));

        /// <summary>
        /// g.Key carries both the status and the count, so the count shown comes from the key, not
        /// from the rows.
        /// </summary>
        static string Groups(AppSession app, InvoiceListViewModel list)
            => app.Main(() => string.Join("|", list.Items.Select(g => $"{new InvoiceStatusInfo2StringConverter().Convert(g.Key.Status, typeof(string), null, null)} {g.Key.Count}")));

        /// <summary>The texts a row shows for an item.</summary>
        static Dictionary<string, string> Shown(AppSession app, ViewCell cell, object item)
        {
            // The item is bound on the main thread before the labels are read.
            app.Main(() => cell.BindingContext = item);
            return Texts(app, cell.View);
        }

        /// <summary>
        /// Labels are keyed by AutomationId, else by "#" plus their position among labels; when ids
        /// repeat, the first label wins. FormattedText is used when Text is null.
        /// </summary>
        static Dictionary<string, string> Texts(AppSession app, Element root) => app.Main(()
            => Descendants(root).OfType<Label>().Select((l, n) => (Key: l.AutomationId ?? "#" + n, Text: l.Text ?? l.FormattedText?.ToString()))
                .GroupBy(l => l.Key).ToDictionary(g => g.Key, g => g.First().Text));

        /// <summary>The first message a status view shows on the page (error, no data, no results).</summary>
        static Task<string> StatusMessage(AppSession app, Element root) => app.WaitForAsync(() => Descendants(root).OfType<ViewModelStatusView>()
            .Where(v => v.FindByName<StackLayout>("MessageLayout").IsVisible).Select(v => v.FindByName<Label>("PrimaryMessage").Text).FirstOrDefault(), "a status message");

        /// <summary>The background a notification row shows for an item (read and unread differ).</summary>
        static Color RowColor(AppSession app, Page page, object item) => app.Main(() =>
        {
            // The row is made from the first ListView's own template, so it matches what the feed
            // renders; the first StackLayout with a set background gives the colour.
            var cell = (ViewCell)Descendants(page).OfType<ListView>().First().ItemTemplate.CreateContent();
            cell.BindingContext = item;
            return Descendants(cell.View).OfType<StackLayout>().First(l => l.BackgroundColor != Color.Default).BackgroundColor;
        });

        static async Task<NotificationSettingsViewModel> OpenSettingsAsync(AppSession app)
        {
            var feed = await TabAsync<NotificationListViewModel>(app, 2);
            await app.LoadedAsync(feed);
            // The settings command must be enabled once the feed has loaded.
            Assert.True(feed.OpenSettings.CanExecute(null));
            app.Run(feed.OpenSettings);
            var settings = await app.ViewModelAsync<NotificationSettingsViewModel>();
            await app.WaitForAsync(() => settings.Status.IsLoaded, "the settings");
            return settings;
        }

        /// <summary>The user's notification preferences as the server now holds them, read with the app's client.</summary>
        static async Task<List<NotificationPreference>> PreferencesAsync()
            => (await ApiClient.User.GetNotificationPreferencesAsync(ApiClient.WithBearerTokenAsync, System.Threading.CancellationToken.None)).Items.ToList();

        /// <summary>Waits until the server holds what the check expects.</summary>
        static async Task SavedAsync(Func<List<NotificationPreference>, bool> check, string what)
        {
            // Polls every 50 ms for up to 20 seconds, reading the preferences afresh from the
            // server on each round.
            for (var end = DateTime.UtcNow.AddSeconds(20); !check(await PreferencesAsync()); await Task.Delay(50))
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"Waited for {what} to be saved.");
        }

        /// <summary>
        /// Removing every copy of part shortens text by its length once per copy; for "ab ab" and
        /// "ab" that gives (5 - 1) / 2 = 2.
        /// </summary>
        static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        /// <summary>
        /// Walks the element tree depth first, each element before its children. ListView header
        /// and footer elements are added since they are not among its logical children, and null
        /// ones are dropped.
        /// </summary>
        static IEnumerable<Element> Descendants(Element e)
            => new[] { e }.Concat(((IElementController)e).LogicalChildren.Concat(e is ListView l ? new[] { ((IListViewController)l).HeaderElement, ((IListViewController)l).FooterElement } : new Element[0])
                .Where(c => c != null).SelectMany(Descendants));
    }
}
