// Jobs 35-41: profile, phone number, password, language and region, inventory, through the app as MainActivity starts it.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows.Input;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xam.MVVM;
using Xamarin.Forms;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    public class AccountInventoryJobsTests
    {
        [Fact]
        public async Task ProfileShowsEmailPhoneAndUserName()
        {
            // StartAsync returns a session already signed in as the given user and running the
            // app.
            using var app = await AppSession.StartAsync(AppSession.Customer);
            await ProfileAsync(app);

            // Each value is read from the one visible label with that automation id on the top
            // page.
            Assert.Equal("Claire Jansen", Shown(app, "profileName"));
            Assert.Equal(AppSession.Customer, Shown(app, "profileEmail"));
            Assert.Equal("+31 6 12345678", Shown(app, "profilePhoneNumber"));
            Assert.Equal(AppSession.Customer, Shown(app, "profileUsername"));

            // After a sign-out, another user's sign-in shows that user's profile.
            app.Activity.PerformBackPressed();
            // The "ok" answer is queued before SignOut runs, so the confirmation it asks for is
            // accepted.
            app.Answer("ok");
            app.Run(More(app).SignOut);
            await app.SignInAsync(AppSession.Staff);
            await ProfileAsync(app);
            Assert.Equal(("Sam Staff", "+31 10 7654321"), (Shown(app, "profileName"), Shown(app, "profilePhoneNumber")));
        }

        [Fact]
        public async Task ChangePhoneNumberSavesAValidNumberAndGivesInlineErrors()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var profile = await ProfileAsync(app);
            var phone = await OpenAsync<ChangePhoneNumberViewModel>(app, profile.OpenPhoneNumber);
            // The stored "+31 6 12345678" is split into the dialling code 31 and the national
            // number without spaces.
            Assert.Equal((31, "612345678"), app.Main(() => (phone.Prefix, phone.Number)));

            // The dialling code picker's search narrows the list to its match, which sets the prefix.
            var codes = await OpenAsync<SelectCountryViewModel>(app, phone.OpenCountryDialog);
            app.Main(() => codes.SearchText = "Belg");
            // WaitForAsync returns the first cell only once the grouped list holds exactly one
            // country, Belgium.
            var belgium = await app.WaitForAsync(() => codes.Items.SelectMany(g => g).Select(c => c.Item.Name).SequenceEqual(new[] { "Belgium" }) ? codes.Items[0][0] : null, "only Belgium");
            app.Run(codes.ListViewItemTapped, belgium);
            // Tapping a country closes the picker, returns to the phone page and sets the prefix
            // to 32.
            await app.WaitForAsync(() => app.Top is ChangePhoneNumberPage && phone.Prefix == 32, "the prefix 32");

            // Save returns the page's error message. A prefix of 0 is rejected before the number
            // is checked.
            Assert.Equal(AppResources.toast_error_prefix_phonnumber, Save(app, phone, 0, "612345678"));
            // A two-digit number is rejected as invalid.
            Assert.Equal(AppResources.toast_error_phonenumber_valid, Save(app, phone, 31, "12"));
            // An empty number clears the stored one; with none stored, an empty number is an error.
            Save(app, phone, 31, "");
            await app.WaitForAsync(() => app.Top is ProfilePage, "the profile");
            // With the number cleared, the profile shows the "add" label instead of a number.
            Assert.Equal(AppResources.ResourceManager.GetString("label_phonenumber_add"), Shown(app, "profilePhoneNumber"));
            phone = await OpenAsync<ChangePhoneNumberViewModel>(app, profile.OpenPhoneNumber);
            Assert.Equal(AppResources.toast_error_phonenumber, Save(app, phone, 31, ""));

            // A leading zero that belongs to the number stays, as an Italian one keeps it.
            Save(app, phone, 39, "0612345678");
            await app.WaitForAsync(() => app.Top is ProfilePage, "the profile");
            phone = await OpenAsync<ChangePhoneNumberViewModel>(app, profile.OpenPhoneNumber);
            // The number is stored and shown again with its leading zero.
            Assert.Equal((39, "0612345678"), app.Main(() => (phone.Prefix, phone.Number)));

            Save(app, phone, 31, "687654321");
            await app.WaitForAsync(() => app.Top is ProfilePage, "the profile");
            Assert.Equal("+31 6 87654321", Shown(app, "profilePhoneNumber"));
            // Restart brings up the app again, and the profile number shown after it is read
            // afresh.
            app.Restart();
            await app.WaitForAsync(() => app.Top is MainPage, "the main tabs");
            await ProfileAsync(app);
            Assert.Equal("+31 6 87654321", Shown(app, "profilePhoneNumber"));
        }

        [Fact]
        public async Task ChangePasswordAlertsAndStoresTheNewPasswordAndGivesItsMessages()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var profile = await ProfileAsync(app);
            app.Run(profile.OpenChangePassword);
            var change = await app.ViewModelAsync<ChangePasswordViewModel>();

            app.Main(() => { change.CurrentPassword = "wrong!"; change.NewPassword = "short"; });
            app.Run(change.ChangePassword);
            // Both errors are set by one tap, and the page stays open.
            Assert.Equal((AppResources.toast_error_current_password_match, AppResources.toast_error_password_length), app.Main(() => (change.CurrentPasswordError, change.NewPassswordError)));
            Assert.True(app.Top is ChangePasswordPage);

            app.Main(() => { change.CurrentPassword = AppSession.Password; change.NewPassword = "N3wPassw0rd"; });
            // Answering "cancel" to the confirmation ends with the cancel toast and no change.
            app.Answer("cancel");
            app.Run(change.ChangePassword);
            // The wait also needs IsBusy to be false, so the next tap is not made while the first
            // is still running.
            await app.WaitForAsync(() => !change.IsBusy && app.Printed.Contains("[toast] " + AppResources.toast_change_password_cancel), "the cancel toast");
            app.Answer("ok");
            app.Run(change.ChangePassword);
            // The success alert prints as title, colon, then message.
            await app.WaitForPrintedAsync("[alert] " + AppResources.toast_success_change_password_title + ": " + AppResources.toast_success_change_password);
            await app.WaitForAsync(() => app.Top is ProfilePage, "the profile");
            app.Restart();
            await app.WaitForAsync(() => app.Top is MainPage, "the main tabs");
            // After the restart, AuthService holds the new password, so it was stored and not just
            // sent.
            Assert.Equal("N3wPassw0rd", ApiClient.AuthService.Password);
        }

        [Fact]
        public async Task AnotherLanguageOrRegionRebuildsTheAppOnMoreWithSettings()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var settings = await SettingsAsync(app);

            // The current language just closes the picker.
            app.Run(settings.SelectLanguage, "Language");
            var language = await app.ViewModelAsync<SelectLanguageViewModel>();
            app.Run(language.ChangeLanguage);
            await app.WaitForAsync(() => app.Top is SettingsPage, "the picker to close");
            // The same SettingsViewModel on top shows that the app was not rebuilt.
            Assert.Same(settings, app.Main(() => app.Top.BindingContext));

            app.Run(settings.SelectLanguage, "Language");
            language = await app.ViewModelAsync<SelectLanguageViewModel>();
            app.Run(language.ListViewItemTapped, app.Main(() => language.Items.Single(i => i.Key == "nl")));
            app.Run(language.ChangeLanguage);
            // A different language shows the loading page while the app is rebuilt, so a new
            // SettingsViewModel is fetched.
            await app.WaitForAsync(() => app.Top is LoadingPage, "the loading page");
            settings = await app.ViewModelAsync<SettingsViewModel>();
            Assert.Equal(("nl", "Nederlands"), (AppResources.Culture.Name, settings.LanguageText));
            // After the rebuild, the More tab is selected again.
            Assert.Equal(MorePageIndex, app.Main(() => Tabs().Children.IndexOf(Tabs().CurrentPage)));

            app.Run(settings.SelectRegion, "Region");
            var region = await app.ViewModelAsync<SelectRegionViewModel>();
            // Each region reads its own English name.
            var names = await app.WaitForAsync(() => region.Items.Count > 0 ? region.Items.SelectMany(g => g).ToDictionary(i => i.Key, i => i.EnglishName) : null, "the regions");
            Assert.Equal(("Spanish (Argentina)", "French (Belgium)", "Dutch (Belgium)"), (names["es-AR"], names["fr-BE"], names["nl-BE"]));
            // A row checked under one search is unchecked by a tap under another, once the search is cleared.
            app.Main(() => region.SearchText = "Belgium");
            // The tap waits until the search has narrowed the rows to Belgian ones, then taps
            // Dutch (Belgium).
            app.Run(region.ListViewItemTapped, await app.WaitForAsync(() => region.Items.SelectMany(g => g).All(i => i.EnglishName.Contains("Belgium")) ? region.Items.SelectMany(g => g).FirstOrDefault(i => i.Key == "nl-BE") : null, "only Belgium"));
            app.Main(() => region.SearchText = "United");
            var us = await app.WaitForAsync(() => region.Items.SelectMany(g => g).FirstOrDefault(i => i.Key == "en-US"), "the United States");
            app.Run(region.ListViewItemTapped, us);
            app.Main(() => region.SearchText = "");
            // Clearing the search must bring back every region, so the wait is for Argentina,
            // which neither search showed.
            await app.WaitForAsync(() => region.Items.SelectMany(g => g).FirstOrDefault(i => i.Key == "es-AR"), "every region");
            app.Run(region.ChangeRegion);
            await app.WaitForAsync(() => app.Top is LoadingPage, "the loading page");
            settings = await app.ViewModelAsync<SettingsViewModel>();
            Assert.Equal("English (United States)", settings.RegionEnglishName);
            // The region switch also switches the units CultureService reports to imperial.
            Assert.Equal(Api.MISADEX.Sdk.Models.Shipments.Units.Imperial, CultureService.Instance.CurrentUnits);
        }

        [Fact]
        public async Task InventoryShownWithItsPermissionSearchFilterBySoldByAndWarehouseSort()
        {
            // The seed's first user loses the inventory permission. This session is disposed
            // before the next one starts.
            using (var without = await AppSession.StartAsync(AppSession.Customer, false, Seed(s => s["users"][0]["permissions"] = "shipments.read,invoices.read")))
                Assert.False(without.Main(() => More(without).ShowInventory));

            using var app = await AppSession.StartAsync(AppSession.Customer);
            var more = More(app);
            Assert.True(app.Main(() => more.ShowInventory));
            var list = await OpenAsync<InventoryListViewModel>(app, more.OpenInventory);
            // Without a search or sort, the list shows 503, 501, 502.
            await ListsAsync(app, list, 503, 501, 502);

            app.Main(() => list.FilterReference = "chairs");
            app.Run(list.Search);
            // The "chairs" reference search leaves only 502, and clearing it restores the full
            // list.
            await ListsAsync(app, list, 502);
            app.Run(list.ClearFilterReference);
            await ListsAsync(app, list, 503, 501, 502);

            var sort = await OpenAsync<InventorySortViewModel>(app, list.ChangeSorting);
            app.Run(app.Main(() => sort.Criteria.Single(c => c.Value == AppResources.label_inventory_sort_orderedout)).ToggleChecked);
            app.Run(sort.SetAscending);
            app.Run(sort.Apply);
            // Sorting ascending on quantity ordered out gives 502, 501, 503.
            await ListsAsync(app, list, 502, 501, 503);

            var filter = await OpenAsync<InventoryFilterViewModel>(app, list.ChangeFilters);
            await PickPartyAsync(app, filter.SelectSoldbys, "Acme Sales");
            await PickPartyAsync(app, filter.SelectWarehouses, "Rotterdam DC");
            app.Run(filter.Apply);
            await ListsAsync(app, list, 501);
            // Both party filters together leave only 501, and each counts toward FilterCount.
            Assert.Equal(2, app.Main(() => list.FilterCount));
        }

        [Fact]
        public async Task InventoryDetailPinsTheWarehouseAndOpensTheMapWithoutCoordinatesNoPin()
        {
            using (var app = await AppSession.StartAsync(AppSession.Customer))
            {
                var detail = await DetailAsync(app, 501);
                Assert.Equal(("Acme BV", "Acme Sales", "Acme BV", "Rotterdam DC"), (Shown(app, "Owner"), Shown(app, "SoldBy"), Shown(app, "Principal"), Shown(app, "Location")));
                var pin = await app.WaitForAsync(() => detail.Pins.SingleOrDefault(), "the warehouse pin");
                // The warehouse pin uses the seeded coordinates of the location party.
                Assert.Equal((51.9, 4.4), (pin.Position.Latitude, pin.Position.Longitude));
                app.Run(detail.NavigateLocation);
                // NavigateLocation opens the external map at the pin's position, with the
                // warehouse name.
                await app.WaitForPrintedAsync("[map] open 51.9,4.4 Rotterdam DC");
            }

            // The first inventory's first party loses its coordinates in this seed copy.
            using (var app = await AppSession.StartAsync(AppSession.Customer, false, Seed(s => s["inventories"][0]["parties"][0].AsObject().Remove("coordinates"))))
            {
                var detail = await DetailAsync(app, 501);
                app.Run(detail.NavigateLocation);
                // With no map to open, the only thing to wait for is the command ending.
                await app.WaitForAsync(() => !detail.IsBusy, "the tap to end");
                // No coordinates give no pin, and the map is never opened.
                Assert.Empty(app.Main(() => detail.Pins));
                Assert.DoesNotContain("[map]", app.Printed);
            }
        }

        [Fact]
        public async Task OrderedInAndOutOpenTheirShipmentsAndTheLotsList()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var detail = await DetailAsync(app, 501);

            var orderedIn = await OpenAsync<InventoryOrderedInViewModel>(app, detail.NavigateOrderedIn);
            // Ordered in lists shipments 1001 and 1002, in that order.
            Assert.Equal(new long[] { 1001, 1002 }, app.Main(() => orderedIn.Items.Select(i => i.Item.Id).ToArray()));
            await ShipmentAsync(app, orderedIn.Items[1].ItemCommand, 1002);
            app.Activity.PerformBackPressed();
            // Two back presses leave the shipment page and then the ordered-in list, returning to
            // the detail.
            app.Activity.PerformBackPressed();

            var orderedOut = await OpenAsync<InventoryOrderedOutViewModel>(app, detail.NavigateOrderedOut);
            await ShipmentAsync(app, app.Main(() => orderedOut.Items.Single()).ItemCommand, 1003);
            app.Activity.PerformBackPressed();
            app.Activity.PerformBackPressed();

            var lots = await OpenAsync<InventoryStockLotsViewModel>(app, detail.NavigateStockLots);
            // The lots list shows both seeded lot numbers in order.
            Assert.Equal(new[] { "LOT-501-1", "LOT-501-2" }, app.Main(() => lots.Items.Select(l => l.Number).ToArray()));
        }

        static async Task ShipmentAsync(AppSession app, ICommand tap, long id)
        {
            var shipment = await OpenAsync<ShipmentDetailViewModel>(app, tap);
            Assert.Equal(id, app.Main(() => shipment.Shipment.Id));
        }

        static async Task<InventoryDetailViewModel> DetailAsync(AppSession app, long id)
        {
            var list = await OpenAsync<InventoryListViewModel>(app, More(app).OpenInventory);
            // The list row with the given id is passed as the tap's parameter.
            return await OpenAsync<InventoryDetailViewModel>(app, list.ListViewItemTapped, app.Main(() => list.Items.Single(i => i.Id == id)));
        }

        static async Task PickPartyAsync(AppSession app, ICommand select, string name)
        {
            var parties = await OpenAsync<PartyFilterViewModel>(app, select, "label");
            // Waits for the party row whose key is the name, then ticks it.
            app.Run((await app.WaitForAsync(() => parties.Items.SelectMany(g => g).SingleOrDefault(p => p.Key == name), name)).ToggleChecked);
            app.Run(parties.Apply);
            // Apply returns to the inventory filter page, and the next pick starts from there.
            await app.WaitForAsync(() => app.Top is InventoryFilterPage, "the filter");
        }

        /// <summary>
        /// The wait ends only when loading has finished and the ids appear in exactly this order.
        /// </summary>
        static Task ListsAsync(AppSession app, InventoryListViewModel list, params long[] ids)
            => app.WaitForAsync(() => !list.IsBusy && list.Items.Select(i => i.Id).SequenceEqual(ids), "inventory " + string.Join(", ", ids));

        /// <summary>Backend arguments for a copy of the seed data with a change.</summary>
        static string[] Seed(Action<JsonNode> change)
        {
            // The base seed is read from the test output folder and changed in memory.
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            change(seed);
            // Each copy gets a new GUID file name under the TALMELIX_DATA folder, so sessions
            // never share or overwrite a seed file.
            var path = Path.Combine(Environment.GetEnvironmentVariable("TALMELIX_DATA"), Guid.NewGuid() + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, seed.ToJsonString());
            return new[] { "--seed", path };
        }

        /// <summary>
        /// Sets both fields at once, taps save and returns the page's error message, which is empty
        /// or unchanged when the save closes the page.
        /// </summary>
        static string Save(AppSession app, ChangePhoneNumberViewModel phone, int prefix, string number)
        {
            app.Main(() => { phone.Prefix = prefix; phone.Number = number; });
            app.Run(phone.SavePhoneNumber);
            return app.Main(() => phone.ErrorMessage);
        }

        /// <summary>
        /// Position of the More tab among the main tabs, counting from 0.
        /// </summary>
        const int MorePageIndex = 3;

        /// <summary>
        /// The main tabs are the root page of the app's NavigationPage.
        /// </summary>
        static MainPage Tabs() => (MainPage)((NavigationPage)Application.Current.MainPage).RootPage;

        /// <summary>
        /// Selects the More tab as a side effect, then returns that tab's view model.
        /// </summary>
        static MoreViewModel More(AppSession app) => app.Main(() =>
        {
            var tabs = Tabs();
            tabs.CurrentPage = tabs.Children[MorePageIndex];
            return (MoreViewModel)tabs.CurrentPage.BindingContext;
        });

        static Task<ProfileViewModel> ProfileAsync(AppSession app) => OpenAsync<ProfileViewModel>(app, More(app).OpenProfile);

        static Task<SettingsViewModel> SettingsAsync(AppSession app) => OpenAsync<SettingsViewModel>(app, More(app).OpenSettings);

        /// <summary>Taps the command and waits for the page it opens to have loaded.</summary>
        static Task<T> OpenAsync<T>(AppSession app, ICommand command, object parameter = null) where T : class, IViewModel
        {
            app.Run(command, parameter);
            // The wait ends only when the top page is bound to a T whose status says it has
            // loaded, and that view model is returned.
            return app.WaitForAsync(() => app.Top?.BindingContext is T vm && vm.Status.IsLoaded ? vm : null, typeof(T).Name);
        }

        /// <summary>The text of the label with this automation id that is visible on the page on top.</summary>
        static string Shown(AppSession app, string automationId) => app.Main(() => app.Top.Descendants().OfType<Label>()
            .Single(l => l.AutomationId == automationId && Visible(l)).Text);

        /// <summary>
        /// Walks up the parents: a hidden visual element anywhere on the way makes the label
        /// invisible, while reaching a page or the top counts as visible.
        /// </summary>
        static bool Visible(Element element) => element == null || element is Page || (!(element is VisualElement v) || v.IsVisible) && Visible(element.Parent);
    }
}
