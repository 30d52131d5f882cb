/*
 * Routes the app's screen changes through one lazily created singleton. Most public methods build
 * a page with its view model, return early when a page of that type already sits on top of the
 * relevant stack, and then pass the page to PushAsync with a NavigationType. PushAsync records the
 * view-model type against that NavigationType so that Pop can later close the page the same way.
 * It then replaces Application.Current.MainPage, pushes onto the detail or modal stack of the
 * current NavigationPage, or shows a popup through PopupNavigation. Deep links and
 * push-notification data either navigate at once or park a page in RedirectPage (pushed by
 * MainPageAsync after EnsureLoggedIn) or in _EventPage (shown by EventAsync), while culture
 * changes and impersonation rebuild the whole main page behind a loading page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Xam.Controls;
using Xam.MVVM;
using Xam.Plugin.SimpleAppIntro;

// aliasing
using PopupNavigation = Rg.Plugins.Popup.Services.PopupNavigation;

// sdk
using Api.Common.Sdk;
using Api.MISADEX.Sdk;
using Api.MISADEX.Sdk.Models;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Models.Invoices;
using Api.Inventories.Sdk.Models;
using Api.Users.Sdk.Models.Users;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using Api.Notifications.Sdk.Models;
using Api.Authentication.Sdk;

using TalmeLix.View;
using TalmeLix.ViewModel;
using TalmeLix.Controls;
using TalmeLix.Resources;

using Microsoft.AppCenter.Push;

using Rg.Plugins.Popup.Pages;

namespace TalmeLix
{
    /// <summary>
    /// Preserve(AllMembers = true) keeps the linker from stripping members that are only reached
    /// indirectly. All navigation state lives in the single instance plus the static
    /// MainPageDefaultIndex, so page transitions from anywhere in the app share one
    /// view-model-to-navigation-type map.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NavigationService
    {
		/// <summary>
		/// Tab ids are 1-based and follow the order in which NewMainPage adds the tabs. NewMainPage
		/// and SetMainTabPageAsync turn an id into Children[id - 1], so ShipmentListPageId selects
		/// Children[0].
		/// </summary>
		internal const int ShipmentListPageId = 1;
		internal const int InvoiceListPageId = 2;
		internal const int NotificationsPageId = 3;
		/// <summary>
		/// MorePageId also tells RebuildMainPageAsync to check whether a SettingsPage was on top
		/// and, if so, to restore it on the rebuilt page.
		/// </summary>
		internal const int MorePageId = 4;

		/// <summary>
		/// Created on first read of Instance; the constructor is private, so no other instance can
		/// be made outside this class.
		/// </summary>
		private static NavigationService _Instance = null;

		/// <summary>
		/// A page waiting to be shown by EventAsync. SetEventPage fills it, and EventAsync clears
		/// it only after the push has completed.
		/// </summary>
		private Page _EventPage;

        /// <summary>
        /// Maps a view-model type to the NavigationType its page was first shown with.
        /// RegisterNavigationType never overwrites an entry, so the first registration for a type
        /// wins, including the entries seeded in the constructor. Pop and PushRedirectAsync read
        /// it.
        /// </summary>
        private readonly Dictionary<Type, NavigationType> _NavigationType = new Dictionary<Type, NavigationType>();

        //

        private NavigationService()
        {
            // login
            _NavigationType.Add(typeof(LoginViewModel), NavigationType.MainNavigation);

            // sign up-forgot
            _NavigationType.Add(typeof(ForgotPasswordViewModel), NavigationType.Detail);
            // Seeded before any push, so these view models keep these types even if their pages
            // are later pushed another way. Pop ignores MainNavigation, so Pop(LoginViewModel)
            // closes nothing.
            _NavigationType.Add(typeof(SignupViewModel), NavigationType.Detail);
        }

        //
        public static NavigationService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // When two threads race past the null check, CompareExchange stores only the
                    // first instance; the other thread's new instance is dropped, and both then
                    // read the stored one.
                    Interlocked.CompareExchange(ref _Instance, new NavigationService(), null);
                }
                return _Instance;
            }
        }

		/// <summary>
		/// Null whenever MainPage is not a NavigationPage, for example while a LoadingPage or the
		/// event page set with NavigationType.Main is showing. It is read afresh on every access,
		/// so it follows each replacement of MainPage.
		/// </summary>
		private static NavigationPage CurrentMainPage => Application.Current.MainPage as NavigationPage;

		/// <summary>
		/// Held until after login. LoginAsync and SetRedirectPage set it, and MainPageAsync pushes
		/// it through PushRedirectAsync, which then clears it.
		/// </summary>
		public Page RedirectPage { get; set; }

		public bool HasEventPage => _EventPage != null;

		/// <summary>
		/// Used as a zero-based tab index by MainPageAsync and ShowMainTabAsync, unlike the 1-based
		/// tab ids; 2 selects the third tab (notifications).
		/// </summary>
		public static int MainPageDefaultIndex { get; set; } = 0;

        //
        public async Task LoginAsync(NavigationType type = NavigationType.MainNavigation, Page redirectPage = null)
        {
			// unhandled push notification may lead to this
			if (redirectPage != null)
            {
                // Only a non-null argument replaces RedirectPage, so a plain LoginAsync() keeps a
                // redirect parked earlier, and it is pushed after the next successful
                // MainPageAsync.
                RedirectPage = redirectPage;
            }
            // With the default MainNavigation, the login page becomes the root of a new
            // NavigationPage set as MainPage, so all earlier detail and modal stacks go with the
            // old main page.
            await PushAsync(new LoginPage(), type);
        }

        //
        public async Task SignUpAsync(NavigationType type = NavigationType.Detail)
        {
            // PushAsync registers nothing here unless SignupPage sets its own BindingContext in
            // its constructor. SignupViewModel is already seeded as Detail either way.
            await PushAsync(new SignupPage(), type);
        }

        //
        public async Task ForgotPasswordAsync(string userName, NavigationType type = NavigationType.Detail)
        {
            // The view model is attached before the push so that PushAsync can read its type from
            // BindingContext.
            var vm = new ForgotPasswordViewModel(userName);
            await PushAsync(new ForgotPasswordPage() { BindingContext = vm }, type);
        }

        //
        public async Task MainPageAsync()
        {
            // is logged in <- check if we need to show welcome screen
            var isLoggedIn = await EnsureLoggedIn();
            // EnsureLoggedIn returns false after it has already shown the login page, or when the
            // impersonation check fails; it returns true when offline, so the main page is still
            // built without a network.
            if (!isLoggedIn)
            {
                return;
            }

            // set main page
            await PushAsync(NewMainPage(), NavigationType.MainNavigation);

            // set main page selected tab
            if (MainPageDefaultIndex > 0)
            {
                // After the MainNavigation push, CurrentMainPage wraps the new MainPage, so its
                // CurrentPage is the tab page. The index is zero-based here: MainPageDefaultIndex
                // 1 selects Children[1], the invoices tab. Index 0 is skipped because the first
                // tab is already selected.
                if ((CurrentMainPage.CurrentPage is BottomTabbedPage tabPage) && tabPage.Children.Count() >= MainPageDefaultIndex)
                {
                    tabPage.CurrentPage = tabPage.Children[MainPageDefaultIndex];
                }
            }

            // direct push notification redirect page
			if (RedirectPage != null)
            {
                // Runs only after the main page is in place, so the parked page lands on top of
                // the new tab page rather than the login page.
                await PushRedirectAsync();
			}
        }

        //
		public Page LoadingPage()
		{
			// Returns a bare LoadingPage without a view model; nothing is pushed or registered.
			var page = new LoadingPage();
			return page;
		}

        //
		public async Task EventAsync(bool shouldLogOff = false, NavigationType type = NavigationType.Main)
        {
            // Any failure, including one from logoff or the push, is only written to the console.
            try
            {
                // return if no event page
                if (_EventPage == null)
                {
                    return;
                }

                // log off current user if any
                if (shouldLogOff)
                {
                    // The user is logged off before the page is shown, so the event page replaces
                    // a signed-out app.
                    await CurrentUser.LogoffAsync(false);
                }

                // The default type Main sets the page itself as MainPage. HandleUrlAsync passes a
                // NavigationPage, which keeps CurrentMainPage non-null afterwards.
                await PushAsync(_EventPage, type);
                // Cleared only once the push has returned. If the push throws, the page stays set
                // and a later EventAsync call tries again.
                _EventPage = null;
            }
            catch (Exception e)
            { 
                Console.WriteLine(e.Message);
            }
        }

        //
		public static Page NewMainPage(int activity = 0, int defaultIndex = 0)
		{
			// Tabs are added in the order of the tab id constants (shipments 1, invoices 2,
			// notifications 3, more 4), so ids and Children indexes stay aligned; adding or
			// reordering tabs here shifts every id.
			var mainPage = new MainPage();
            mainPage.AddPage(new ShipmentListPage(), AppResources.bottom_bar_shipments, "navigation_shipments_active.png", false, 0, true);
			mainPage.AddPage(new InvoiceListPage(), AppResources.bottom_bar_invoices, "navigation_invoices_active.png", false, 0, true);
			mainPage.AddPage(new NotificationsPage(), AppResources.bottom_bar_notifications, "navigation_activity_feed_active.png", false, 0, true);
			mainPage.AddPage(new MorePage(), AppResources.bottom_bar_more, "navigation_more_active.png", false, 0, true);

			// notification badge
			mainPage.ActivityBadge = activity;

			// default tab page selected
			if (defaultIndex > 0 && mainPage.Children.Count >= defaultIndex)
			{
				// defaultIndex is 1-based and 0 keeps the first tab. CultureChangedAsync passes
				// MorePageId 4, which selects Children[3]; StartImpersonationAsync passes 1, which
				// selects Children[0].
				mainPage.SelectedItem = mainPage.Children[defaultIndex - 1];
			}

			// The badge count set just above lets a rebuilt main page show the same activity count
			// as the one it replaces.
			return mainPage;
		}

        //
        public async Task SetMainTabPageAsync(int id)
        {
            // pop all dialog/windows
            if (PopupNavigation.Instance.PopupStack != null && PopupNavigation.Instance.PopupStack.Any())
            {
                // Popups are closed first, without animation, because they sit above both the
                // modal and the detail stacks.
                await PopupNavigation.Instance.PopAllAsync(false);
            }
            // Modal pages are popped one at a time until ModalStack is empty, each without
            // animation.
            while (CurrentMainPage.Navigation.ModalStack.Any())
            {
                await CurrentMainPage.Navigation.PopModalAsync(false);
            }
            // Returning to the root leaves the tab page visible before a tab is chosen.
            await CurrentMainPage.Navigation.PopToRootAsync(false);

            // switch to page
            if ((CurrentMainPage is NavigationPage navigation) && (navigation.RootPage is TabbedPage tabPage) && id > 0 && tabPage.Children.Count >= id)
            {
                // id uses the 1-based tab ids, so InvoiceListPageId (2) selects Children[1]. An id
                // of 0 or one larger than the tab count changes nothing.
                tabPage.CurrentPage = tabPage.Children[id - 1];
            }
        }

        //
        public async Task WelcomeScreenAsync()
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(WelcomePage)))
            {
                // The check also matches a WelcomePage that is the root of a NavigationPage on the
                // modal stack, so repeated calls show it only once.
                return;
            }

            // welcome screen
            await PushAsync(new WelcomePage(new List<Slide> 
            { 
                new Slide(new SlideConfig(AppResources.label_welcome_title_shipment, AppResources.label_welcome_description_shipments, "track-shipment.json")),
                new Slide(new SlideConfig(AppResources.label_welcome_title_invoices, AppResources.label_welcome_description_invoices, "invoices.json")),
                new Slide(new SlideConfig(AppResources.label_welcome_title_notifications, AppResources.label_welcome_description_notifications, "notification.json"))
            }), NavigationType.Modal);
        }
        
        //
        public async Task RelatedShipmentsAsync(long id, IEnumerable<string> references = null, string equipmentNumber = null, bool check = true)
        {
            // at top of stack
            if (check && IsAtTopOfDetailNavigationStack(typeof(RelatedShipmentListPage)))
            {
                // check false lets a caller stack a second related list even when one is already
                // on top. The test compares only the page type, never the id.
                return;
            }

            // The view model is passed to the page constructor, so PushAsync registers its type
            // only if the page sets its own BindingContext.
            await PushAsync(new RelatedShipmentListPage(new RelatedShipmentListViewModel(id, references, equipmentNumber)), NavigationType.Detail);
        }

        //
        public async Task ShipmentDetailAsync(long id, bool related = true, bool check = true)
        {
            // at top of stack
            if (check && IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailPage)))
            {
                // The type-only check means a request for a different shipment is ignored while
                // any ShipmentDetailPage is on top, unless check is false.
                return;
            }

            // GetShipmentDetailPage is shared with the push-notification and deep-link paths.
            await PushAsync(GetShipmentDetailPage(id, related), NavigationType.Detail);     
        }

        //
        public async Task ShipmentDetailTimelineAsync(long id, Shipment shipment = null)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailTimelinePage)))
            {
                // Opening the timeline twice in a row, for example by a double tap, is ignored
                // because the same page type is already on top.
                return;
            }

            await PushAsync(new ShipmentDetailTimelinePage(new ShipmentDetailTimelineViewModel(id, shipment)), NavigationType.Detail);
        }

        //
        public async Task ShipmentDetailMapAsync(long id, IEnumerable<LocationSummary> locations = null, IEnumerable<RouteSummary> routes = null, IEnumerable<string> references = null, Action<IEnumerable<LocationSummary>> callback = null, NavigationType type = NavigationType.Modal)
        {
            // at top of stack
            if (type == NavigationType.Detail && IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailMapPage)))
            {
                // Only the stack that matches the requested type is checked. Any type other than
                // Detail or Modal skips both checks.
                return;
            }
            if (type == NavigationType.Modal && IsAtTopOfModalNavigationStack(typeof(ShipmentDetailMapModal)))
            {
                // The modal variant sits inside a NavigationPage, and
                // IsAtTopOfModalNavigationStack looks at that wrapper's RootPage, which is why
                // this check still matches.
                return;
            }

            // One view model serves both the modal and the detail variant; callback is passed on
            // to it unchanged.
            var page = new ShipmentDetailMapViewModel(id, locations, routes, references, callback);
            if (type == NavigationType.Modal)
            {
                // The wrapper gives the modal its own navigation stack. The wrapper's
                // BindingContext is not the view model when PushAsync reads it, so nothing is
                // registered, and Pop for this view model falls back to popping the top modal.
                await PushAsync(new NavigationPage(new ShipmentDetailMapModal(page)), type);
            }
            else
            {
                // As a detail page it goes onto the current main page's stack and is closed with
                // the normal back navigation.
                await PushAsync(new ShipmentDetailMapPage(page), type);
            }
        }

        //
        public async Task ShipmentDetailProductsAsync(long id, Shipment shipment = null)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailProductsPage)))
            {
                // Skips the push when a products page for any shipment is already on top of the
                // detail stack.
                return;
            }

            // Passing the shipment lets the view model use data already loaded; it may be null.
            await PushAsync(new ShipmentDetailProductsPage(new ShipmentDetailProductsViewModel(id, shipment)), NavigationType.Detail);
        }

        //
        public async Task ShipmentDetailPartiesAsync(long id, IEnumerable<string> references = null)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailPartiesPage)))
            {
                return;
            }

            // references is passed through as given and may be null.
            await PushAsync(new ShipmentDetailPartiesPage(new ShipmentDetailPartiesViewModel(id, references)), NavigationType.Detail);
        }
        
        //
        public async Task ShipmentDetailPartyAsync(string id, ContactSummary party = null)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailPartyPage)))
            {
                return;
            }

            // The party id is a string, unlike the numeric shipment ids used by the other detail
            // pages.
            await PushAsync(new ShipmentDetailPartyPage(new ShipmentDetailPartyViewModel(id, party)), NavigationType.Detail);
        }

        //
        public async Task ShipmentDetailActivitiesAsync(long id, IEnumerable<string> references = null)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailActivitiesPage)))
            {
                return;
            }

            // Pushed onto the detail stack of the current NavigationPage; nothing happens when
            // CurrentMainPage is null.
            await PushAsync(new ShipmentDetailActivitiesPage(new ShipmentDetailActivitiesViewModel(id, references)), NavigationType.Detail);
        }

        //
        public async Task ShipmentDetailAttachmentsAsync(long id, IEnumerable<string> references = null)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailAttachmentsPage)))
            {
                return;
            }

            // Same pattern as the other shipment detail sections: type check, then a detail push.
            await PushAsync(new ShipmentDetailAttachmentsPage(new ShipmentDetailAttachmentsViewModel(id, references)), NavigationType.Detail);
        }

        //
        public async Task ShipmentDetailAttachmentAsync(string fileName, string fileExtension, string documentType, string ticket, IEnumerable<string> references = null)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ShipmentDetailAttachmentPage)))
            {
                return;
            }

            // All attachment details go into AttachmentViewModel; the page itself receives only
            // the view model.
            await PushAsync(new ShipmentDetailAttachmentPage(new AttachmentViewModel(fileName, fileExtension, documentType, ticket, references)), NavigationType.Detail);
        }

        //
        public async Task LegInfoAsync(long id, TimelineItem item, IEnumerable<string> references = null)
        {
            // null item
            if (item == null)
            {
                // A null timeline item ends the call before any page is built.
                return;
            }

            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(LegInfoPage)))
            {
                return;
            }

            // id, item and references are passed straight to the view model.
            await PushAsync(new LegInfoPage(new LegInfoViewModel(id, item, references)), NavigationType.Detail);
        }

        //
        public async Task InvoiceDetailAsync(long id, InvoiceType? type = null, bool check = true)
        {
            // at top of stack
            if (check && IsAtTopOfDetailNavigationStack(typeof(InvoiceDetailPage)))
            {
                // check false is used by the invoice deep link, so a linked invoice opens even
                // when an invoice detail is already on top.
                return;
            }

            // type may be null and is passed through to InvoiceDetailViewModel.
            await PushAsync(GetInvoiceDetailPage(id, type), NavigationType.Detail);
        }

        //
        public async Task InventoryAsync()
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(InventoryListPage)))
            {
                return;
            }

            // The inventory list is built without arguments.
            await PushAsync(new InventoryListPage(), NavigationType.Detail);
        }

        //
        public async Task InventoryDetailAsync(long id)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(InventoryDetailPage)))
            {
                return;
            }

            // Only the inventory id reaches the detail view model.
            await PushAsync(new InventoryDetailPage(new InventoryDetailViewModel(id)), NavigationType.Detail);
        }

        //
        public async Task InventoryOrderedInAsync(long id, string reference)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(InventoryOrderedInPage)))
            {
                return;
            }

            // id and reference together select the ordered-in list.
            await PushAsync(new InventoryOrderedInPage(new InventoryOrderedInViewModel(id, reference)), NavigationType.Detail);
        }

        //
        public async Task InventoryOrderedOutAsync(long id, string reference)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(InventoryOrderedOutPage)))
            {
                return;
            }

            // Mirrors InventoryOrderedInAsync for the ordered-out list.
            await PushAsync(new InventoryOrderedOutPage(new InventoryOrderedOutViewModel(id, reference)), NavigationType.Detail);
        }

        //
        public async Task InventoryStockLotsAsync(long id, string reference)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(InventoryStockLotsPage)))
            {
                return;
            }

            // Same id and reference pair as the ordered lists.
            await PushAsync(new InventoryStockLotsPage(new InventoryStockLotsViewModel(id, reference)), NavigationType.Detail);
        }

        //
        public async Task PhoneNumberAsync(Api.Users.Sdk.Models.Users.Profile profile, ChangePhoneNumberViewModel.CallbackDelegate callback)
        {
            // null profile
            if (profile == null)
            {
                // A null profile ends the call before the top-of-stack check or any page is built.
                return;
            }

            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ChangePhoneNumberPage)))
            {
                return;
            }

            // The callback goes to the view model, which is set as BindingContext so PushAsync
            // registers ChangePhoneNumberViewModel as Detail.
            var vm = new ChangePhoneNumberViewModel(profile, callback);
            await PushAsync(new ChangePhoneNumberPage() { BindingContext = vm }, NavigationType.Detail);
        }

        //
        public async Task ChangePasswordAsync()
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ChangePasswordPage)))
            {
                return;
            }

            // Pushed as a detail page; its view model type is registered only if
            // ChangePasswordPage sets one itself.
            await PushAsync(new ChangePasswordPage(), NavigationType.Detail);
        }

        /// <summary>
        /// Shown modally inside a NavigationPage. The top-of-stack check looks through that wrapper
        /// to its root page.
        /// </summary>
        public async Task SelectLanguageNameAsync(string title, string subtitle, SelectLanguageViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(SelectLanguagePage)))
            {
                return;
            }

            // The items come from CultureService's supported languages, with the current language
            // passed alongside. The lambdas supply each culture's two-letter ISO language name,
            // its native and local names, and an ordinal string comparison. The resulting items
            // are sorted by their Value before reaching the view model.
            var vm = new SelectLanguageViewModel(SelectListViewModel<System.Globalization.CultureInfo, string>.CheckableItems(CultureService.Instance.CurrentLanguage, CultureService.Instance.SupportedLanguages, i => i.TwoLetterISOLanguageName, i => CultureService.Instance.GetLanguageNativeName(i), (x, y) => string.Equals(x, y, StringComparison.Ordinal), i => CultureService.Instance.GetLanguageLocalName(i)).OrderBy(i => i.Value), callback);
            // Because of the wrapper, PushAsync registers nothing, so Pop for this view model pops
            // whatever modal and popup are on top.
            await PushAsync(new NavigationPage(new SelectLanguagePage(title, subtitle) { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task SelectRegionAsync(string title, string subtitle, SelectRegionViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(SelectRegionPage)))
            {
                return;
            }

            // Region items are built from the current and supported regions and sorted by Value,
            // as for languages.
            var vm = new SelectRegionViewModel(SelectRegionViewModel.CheckableItems(CultureService.Instance.CurrentRegion, CultureService.Instance.SupportedRegions).OrderBy(i => i.Value), callback);
            // title and subtitle go to the page; the callback stays with the view model.
            await PushAsync(new NavigationPage(new SelectRegionPage(title, subtitle) { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task SelectCountryCodeAsync(string title, string currentCountryCode, SelectCountryViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(SelectCountryPage)))
            {
                return;
            }

            // The current country code is passed to the view model, along with the callback.
            var vm = new SelectCountryViewModel(currentCountryCode, callback);
            // Wrapped in a NavigationPage like the other select modals, so it is not registered
            // either.
            await PushAsync(new NavigationPage(new SelectCountryPage(title) { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task SelectImpersonateUserAsync(SelectImpersonateUserViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(SelectImpersonateUserPage)))
            {
                return;
            }

            // Only the callback is given; the view model supplies the user list itself.
            var vm = new SelectImpersonateUserViewModel(callback);
            // Shown modally; the callback chosen here is how the selected user reaches
            // StartImpersonationAsync's caller.
            await PushAsync(new NavigationPage(new SelectImpersonateUserPage() { BindingContext = vm }), NavigationType.Modal);
        }

        //
        public async Task ProfileAsync()
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(ProfilePage)))
            {
                return;
            }

            // ProfilePage is created without a view model argument.
            await PushAsync(new ProfilePage(), NavigationType.Detail);
        }

        //
        public async Task NotificationDetailListAsync(NotificationSummary notification)
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(NotificationDetailListPage)))
            {
                return;
            }

            // The notification summary goes to the view model unchanged.
            await PushAsync(new NotificationDetailListPage(new NotificationDetailListViewModel(notification)), NavigationType.Detail);
        }

        //
        public async Task NotificationAsync()
        {
            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(NotificationSettingsPage)))
            {
                return;
            }

            // Opens NotificationSettingsPage, the same page the "notifications" deep link uses.
            await PushAsync(new NotificationSettingsPage(), NavigationType.Detail);
        }

        //
        public async Task NotificationShipmentSettingsAsync(NotificationPushPreference preferences, NotificationShipmentSettingsViewModel.CallbackDelegate callback = null)
        {
            // null preferences
            if (preferences == null)
            {
                // A null preferences object ends the call before any page is built.
                return;
            }

            // at top of stack
            if (IsAtTopOfDetailNavigationStack(typeof(NotificationShipmentSettingsPage)))
            {
                return;
            }

            var preferencesViewModel = new NotificationShipmentSettingsViewModel(preferences, callback);
            // The view model is set as BindingContext, so PushAsync registers
            // NotificationShipmentSettingsViewModel as Detail.
            await PushAsync(new NotificationShipmentSettingsPage() { BindingContext = preferencesViewModel }, NavigationType.Detail);
        }

        //
        public async Task SettingsAsync(bool check = true)
        {
            // at top of stack
            if (check && IsAtTopOfDetailNavigationStack(typeof(SettingsPage)))
            {
                // check false lets a caller push settings even when a SettingsPage is already on
                // top.
                return;
            }

            // GetSettingsPage is also used by RebuildMainPageAsync to restore settings on a
            // rebuilt main page.
            await PushAsync(GetSettingsPage(), NavigationType.Detail);
        }

        //
        public async Task CultureChangedAsync(CultureService.CultureChangeType change)
        {
            // not in mainpage
            if (!(CurrentMainPage?.RootPage is MainPage))
            {
                // Outside the main page (login, loading, event page), a culture change does
                // nothing, not even the analytics event.
                return;
            }

            // AnalyticsService.Instance may be null, in which case the event is skipped. The third
            // value joins both culture names with a space.
            AnalyticsService.Instance?.TrackEvent("Change language and region", new Dictionary<string, string> {
                ["Language"] = CultureService.Instance.CurrentLanguage.Name,
                ["Region"] = CultureService.Instance.CurrentRegion.Name,
                ["Language-Region"] = CultureService.Instance.CurrentLanguage.Name + " " + CultureService.Instance.CurrentRegion.Name
            });

            // save badge number
            var activity = ((MainPage)CurrentMainPage.RootPage).ActivityBadge;

            // rebuild mainpage with new language
            var label = change == CultureService.CultureChangeType.Language ? AppResources.label_changing_language : AppResources.label_changing_region;
            // The rebuild keeps the badge count and reopens the More tab, where
            // RebuildMainPageAsync restores a settings page if one was on top. Any change type
            // other than Language shows the region label.
            await RebuildMainPageAsync(label, null, activity, MorePageId);
        }

        /// <summary>
        /// Returns false without contacting the server when the main page is not showing. Otherwise
        /// it returns the result of the rebuild.
        /// </summary>
        public async Task<bool> StartImpersonationAsync(string userId, string firstName = null, string lastName = null)
        {
            // not in mainpage
            if (!(CurrentMainPage?.RootPage is MainPage))
            {
                return false;
            }

            try
            {
                // The label resource is filled from the firstname and lastname placeholders; null
                // names are passed through as they are.
                var label = AppResources.ResourceManager.GetMustacheString("label_start_impersonation", ("firstname", firstName), ("lastname", lastName));
                // The lambda runs after the loading page is shown and before the new main page is
                // built. The order is: server call, cache clear, language and region from the new
                // user's profile, then the banner.
                return await RebuildMainPageAsync(label, async () =>
                {
                    // request start impersonation
                    var success = await ApiClient.AuthService.ImpersonateUserAsync(userId);
                    if (!success)
                    {
                        // A refused request still leads to a rebuilt main page, and the caller
                        // gets false.
                        return false;
                    }

                    // clear blobcache
                    await Cache.ClearBlobCacheAsync();

                    // switch to new user language and region
                    await ApplyLanguageAndRegionAsync(false);

                    // show banner
                    ImpersonationViewModel.Instance.IsVisible = true;
                    
                    // The rebuilt main page opens on the Shipments tab.
                    return true;
                }, default, ShipmentListPageId);
            }
            catch (Exception e)
            {
                // Exceptions from the rebuild end up here and report false; one from the server
                // call is caught inside it, after which the main page is still rebuilt.
                Console.WriteLine(e.Message);
                AnalyticsService.Instance?.TrackException(e);
                return false;
            }
        }

        public async Task<bool> StopImpersonationAsync()
        {
            // not in mainpage
            if (!(CurrentMainPage?.RootPage is MainPage))
            {
                return false;
            }

            try
            {
                // The label needs no placeholders, unlike the start label.
                var label = AppResources.label_stop_impersonation;
                // The steps mirror StartImpersonationAsync, except that here the banner is hidden
                // before the original user's language and region are applied.
                return await RebuildMainPageAsync(label, async () =>
                {
                    // request stop impersonation
                    var success = await ApiClient.AuthService.RevokeTokenAsync(TokenType.ImpersonateAccess);
                    if (!success)
                    {
                        // As with starting, false still rebuilds the main page, now for the same
                        // user.
                        return false;
                    }

                    // clear blobcache
                    await Cache.ClearBlobCacheAsync();

                    // hide banner
                    ImpersonationViewModel.Instance.IsVisible = false;

                    // switch back to original user language and region
                    await ApplyLanguageAndRegionAsync(false);

                    // The rebuilt page again opens on the Shipments tab.
                    return true;
                }, default, ShipmentListPageId);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                AnalyticsService.Instance?.TrackException(e);
                return false;
            }
        }

        /// <summary>
        /// Pushes onto the current detail stack. When CurrentMainPage is null, SetDetailPageAsync
        /// drops the page without error.
        /// </summary>
        public static async Task OpenNotificationDetailPage(PushNotificationReceivedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Only shipment and invoice notifications map to a page; any other data leaves page
            // null, and nothing is pushed.
            var page = GetNotificationDetailPage(e);
            if (page != null)
            {
                await Instance.PushAsync(page, NavigationType.Detail);
            }
        }

        public static Page GetNotificationDetailPage(PushNotificationReceivedEventArgs e)
        {
            if (e == null)
            {
                return null;
            }

            // Both "type" and "id" keys must be present and the id must parse as a long. Data of
            // type "Invoice" with id "42" gives the invoice detail page for 42; an id of "abc" or
            // an unknown type gives null.
            if (e.CustomData.TryGetValue("type", out var type) && e.CustomData.TryGetValue("id", out var value) && long.TryParse(value, out var id))
            {
                switch (type)
                {
                    case "Shipment":
                        // Shipment pages from notifications always open with related set to true.
                        return Instance.GetShipmentDetailPage(id, true);
                    case "Invoice":
                        return Instance.GetInvoiceDetailPage(id);
                }
            }
            // Null tells callers there is nothing to show for this notification.
            return null;
        }

        public async Task ShipmentSortModalAsync(ISortCriteria defaultCriteria, ISortCriteria currentCriteria, BaseSortViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(SortPage)))
            {
                // SortPage is shared by the shipment, invoice and inventory sort modals, and the
                // check compares only the page type, so any open sort modal blocks the others.
                return;
            }
            
            var vm = new ShipmentSortViewModel(defaultCriteria, currentCriteria, callback);
            // The title resource is what tells these three sort pages apart.
            await PushAsync(new NavigationPage(new SortPage(AppResources.title_sort_shipments) { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task ShipmentFilterModalAsync(IEnumerable<IFilter> filters, BaseFilterViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(ShipmentFilterPage)))
            {
                // Skips the push when a shipment filter modal is already on top.
                return;
            }

            var vm = new ShipmentFilterViewModel(AppResources.title_filter_shipments, filters, callback);
            // The filter title is given to the view model here, not to the page as with SortPage.
            await PushAsync(new NavigationPage(new ShipmentFilterPage() { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task InventoryFilterModalAsync(IEnumerable<IFilter> filters, BaseFilterViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(InventoryFilterPage)))
            {
                return;
            }

            // The inventory filter follows the shipment filter pattern with its own page type.
            var vm = new InventoryFilterViewModel(AppResources.title_filter_inventory, filters, callback);
            await PushAsync(new NavigationPage(new InventoryFilterPage() { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task InvoiceSortModalAsync(ISortCriteria defaultCriteria, ISortCriteria currentCriteria, BaseSortViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(SortPage)))
            {
                return;
            }

            var vm = new InvoiceSortViewModel(defaultCriteria, currentCriteria, callback);
            // Same SortPage as for shipments, only with the invoice title and view model.
            await PushAsync(new NavigationPage(new SortPage(AppResources.title_sort_invoices) { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task InvoiceFilterModelAsync(IEnumerable<IFilter> filters, BaseFilterViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(InvoiceFilterPage)))
            {
                return;
            }

            // Invoice filters use their own page type, so they don't block the other filter
            // modals.
            var vm = new InvoiceFilterViewModel(AppResources.title_filter_invoices, filters, callback);
            await PushAsync(new NavigationPage(new InvoiceFilterPage() { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task InventorySortModalAsync(ISortCriteria defaultCriteria, ISortCriteria currentCriteria, BaseSortViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(SortPage)))
            {
                return;
            }

            var vm = new InventorySortViewModel(defaultCriteria, currentCriteria, callback);
            // Completes the three sort modals that share SortPage.
            await PushAsync(new NavigationPage(new SortPage(AppResources.title_sort_inventories) { BindingContext = vm }), NavigationType.Modal);
        }

        public async Task DateFilterAsync(string title, string subtitle, IEnumerable<DateFilterViewModel.DateFilterPreset> presets, Period period, DateFilterViewModel.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(DateFilterPage)))
            {
                return;
            }

            // presets, period and callback all go to the view model; the page gets the view model
            // through its constructor.
            var vm = new DateFilterViewModel(title, subtitle, presets, period, callback);
            await PushAsync(new NavigationPage(new DateFilterPage(vm)), NavigationType.Modal);
        }

        public async Task CountryFilterAsync(string title, string subtitle, IEnumerable<CountrySummary> all, IEnumerable<CountrySummary> selected, MultiSelectGroupedListViewModel<string, CheckableItem<CountrySummary, string>, CountrySummary, string>.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(CountryFilterPage)))
            {
                return;
            }

            // Builds the checkable items from the selected and all countries. The lambdas supply
            // each country's Code and Name and an ordinal string comparison.
            var checkableItems = MultiSelectGroupedListViewModel<string, CheckableItem<CountrySummary, string>, CountrySummary, string>.CheckableItems(selected, all, i => i.Code, i => i.Name, (x, y) => string.Equals(x, y, StringComparison.Ordinal));
            var vm = new CountryFilterViewModel(title, subtitle, checkableItems, callback);
            await PushAsync(new NavigationPage(new CountryFilterPage(vm)), NavigationType.Modal);
        }

        public async Task PartyFilterAsync(string title, string subtitle, string searchbarPlaceholder, IEnumerable<PartyInfo> all, IEnumerable<PartyInfo> selected, MultiSelectGroupedListViewModel<string, CheckableItem<PartyInfo, string>, PartyInfo, string>.CallbackDelegate callback)
        {
            // at top of stack
            if (IsAtTopOfModalNavigationStack(typeof(CountryFilterPage)))
            {
                return;
            }

            // Both lambdas use the party's Name, so parties are compared only by their names,
            // ordinally.
            var checkableItems = MultiSelectGroupedListViewModel<string, CheckableItem<PartyInfo, string>, PartyInfo, string>.CheckableItems(selected, all, i => i.Name, i => i.Name, (x, y) => string.Equals(x, y, StringComparison.Ordinal));
            var vm = new PartyFilterViewModel(title, subtitle, searchbarPlaceholder, checkableItems, callback);
            await PushAsync(new NavigationPage(new PartyFilterPage(vm)), NavigationType.Modal);
        }

        public async Task ConfirmPopupAsync(ConfirmPopupConfig config)
        {
            // at top of stack
            if (IsAtTopOfPopupNavigationStack(typeof(ConfirmPopupPage)))
            {
                // Compares the exact type of the top popup only, so a different popup type on top
                // does not block a new confirm popup.
                return;
            }

            var vm = new ConfirmPopupViewModel(config);
            // ConfirmPopupPage must derive from PopupPage; otherwise PushPopupPageAsync throws
            // InvalidOperationException.
            await PushAsync(new ConfirmPopupPage() { BindingContext = vm }, NavigationType.Popup);
        }

        public async Task ConfirmPopupAsync(string title, string message)
        {
            // at top of stack
            if (IsAtTopOfPopupNavigationStack(typeof(ConfirmPopupPage)))
            {
                return;
            }

            var vm = new ConfirmPopupViewModel(title, message);
            // Same push as the config overload; only the view model constructor differs.
            await PushAsync(new ConfirmPopupPage() { BindingContext = vm }, NavigationType.Popup);
        }

        public async Task InfoPopupAsync(InfoPopupConfig config)
        {
            // at top of stack
            if (IsAtTopOfPopupNavigationStack(typeof(InfoPopupPage)))
            {
                return;
            }

            var vm = new InfoPopupViewModel(config);
            // Its BindingContext is set, so InfoPopupViewModel is registered as Popup and Pop(vm)
            // closes the top popup.
            await PushAsync(new InfoPopupPage() { BindingContext = vm }, NavigationType.Popup);
        }

        public async Task InfoPopupAsync(string title, MustacheText message)
        {
            // at top of stack
            if (IsAtTopOfPopupNavigationStack(typeof(InfoPopupPage)))
            {
                return;
            }

            var vm = new InfoPopupViewModel(title, message);
            // message is a MustacheText, passed on to the view model as it is.
            await PushAsync(new InfoPopupPage() { BindingContext = vm }, NavigationType.Popup);
        }

        /// <summary>
        /// Closes the page that belongs to viewModel by looking up how its type was first shown.
        /// Each pop is queued on the main thread, so Pop returns before anything closes.
        /// </summary>
        public void Pop(object viewModel)
        {
            // A null viewModel gives a null type, which takes the fallback branch below.
            var requestType = viewModel?.GetType();
            if (TryGetNavigationType(requestType, out var navigationType))
            {
                // Registered types MainNavigation and Main match no case, so nothing is popped for
                // them.
                switch (navigationType)
                {
                    case NavigationType.Detail:
                        Device.BeginInvokeOnMainThread(async () => 
                        {
                            // Detail pages close without animation, modals with animation, popups
                            // without.
                            await CurrentMainPage.Navigation.PopAsync(false);
                        });
                        break;
                    case NavigationType.Modal:
                        Device.BeginInvokeOnMainThread(async () => 
                        {
                            await CurrentMainPage.Navigation.PopModalAsync(true);
                        });
                        break;
                    case NavigationType.Popup:
                        Device.BeginInvokeOnMainThread(async () => 
                        {
                            await PopupNavigation.Instance.PopAsync(false);
                        });
                        break;
                }
            }
            else
            {
                // Unregistered view models, including those of modals wrapped in a NavigationPage,
                // take this branch. ModalStack is read on the calling thread when Pop is called.
                if (CurrentMainPage.Navigation.ModalStack.Any())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await CurrentMainPage.Navigation.PopModalAsync(true);
                    });
                }

                // Runs in addition to the modal check, so one call can close both the top modal
                // and the top popup.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync(false);
                    });
                }
            }
        }

        //
        public static Task<TResult> BeginInvokeOnMainThreadAsync<TResult>(Func<TResult> func)
        {
            // Bridges the callback-only Device.BeginInvokeOnMainThread into an awaitable Task that
            // carries func's result or exception.
            var tcs = new TaskCompletionSource<TResult>();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // When func is an async lambda, TResult is Task. The returned task then
                    // completes with that inner task as soon as the lambda first awaits, so
                    // callers that await it do not wait for the navigation itself, and later
                    // failures stay in the inner task.
                    var result = func.Invoke();
                    tcs.SetResult(result);
                }
                catch (Exception e)
                {
                    // Synchronous exceptions thrown by func are rethrown to whoever awaits the
                    // returned task.
                    tcs.SetException(e);
                }
            });
            return tcs.Task;
        }

        //
        public static async Task HandleUrlAsync(Uri uri)
        {
            // not valid uri
            if (uri == null)
            {
                // A null uri returns at once.
                return;
            }

            // common uri processing
            var segments = uri.Segments;

            // sign up
            if (segments.Contains("signup"))
            {
                await PermissionsService.CheckForLocationPermissionsAsync();
                // The sign-up page is wrapped so that, once EventAsync sets it as MainPage with
                // type Main, CurrentMainPage is still a NavigationPage.
                Instance.SetEventPage(new NavigationPage(new SignupPage()));
                // true logs the current user off before the sign-up page replaces the app.
                await Instance.EventAsync(true);
            }

            // shipment detail
            else if (segments.Contains("shipments/"))
            {
                // The segment after "shipments/" is the id. For "/shipments/55/" it is "55/",
                // which TrimEnd turns into "55". A non-numeric id makes long.Parse throw
                // FormatException to the caller.
                var id = segments[segments.IndexOf("shipments/") + 1].TrimEnd(new char[] { '/' });
                // The fallback page is built here whether or not the user is logged in;
                // SetRedirectPage either opens the lambda's page at once or parks this one.
                await SetRedirectPage(() => Instance.ShipmentDetailAsync(long.Parse(id), false, true), Instance.GetShipmentDetailPage(long.Parse(id)));
            }

            // invoice detail
            else if (segments.Contains("invoices/"))
            {
                // Same id extraction as for shipments; "invoices/" is tested before the bare
                // "invoices" so that a link with an id opens the detail page.
                var id = segments[segments.IndexOf("invoices/") + 1].TrimEnd(new char[] { '/' });
                // check false pushes the invoice even when an invoice detail is already on top.
                await SetRedirectPage(() => Instance.InvoiceDetailAsync(long.Parse(id), null, false), Instance.GetInvoiceDetailPage(long.Parse(id)));
            }

            // profile
            else if (segments.Contains("profile"))
            {
                // ProfileAsync keeps its own top-of-stack check when the user is logged in.
                await SetRedirectPage(() => Instance.ProfileAsync(), new ProfilePage());
            }

            // notifications
            else if (segments.Contains("notifications"))
            {
                // The "notifications" link opens notification settings, while "activities" below
                // selects the notifications tab.
                await SetRedirectPage(() => Instance.NotificationAsync(), new NotificationSettingsPage());
            }

            // shipments page
            else if (segments.Contains("shipments"))
            {
                // Bare "shipments", without a trailing slash, is the last segment, so the link
                // only selects a tab. These indexes are zero-based: 0 shipments, 1 invoices, 2
                // notifications, 3 more.
                await ShowMainTabAsync(0);
            }

            // invoices page
            else if (segments.Contains("invoices"))
            {
                await ShowMainTabAsync(1);
            }

            // notifications page
            else if (segments.Contains("activities"))
            {
                // "activities" maps to the notifications tab, index 2.
                await ShowMainTabAsync(2);
            }

            // settings page
            else if (segments.Contains("settings"))
            {
                // "settings" selects the More tab, index 3; it does not open SettingsPage.
                await ShowMainTabAsync(3);
            }
        }

        //
        protected void SetEventPage(Page page)
        {
            // Protected, so only this class or a subclass can park a page for EventAsync.
            _EventPage = page;
        }

        //
        private async Task<bool> RebuildMainPageAsync(string message, Func<Task<bool>> func = null, int activity = 0, int defaultIndex = 0)
        {
            // not in mainpage
            if (!(CurrentMainPage?.RootPage is MainPage))
            {
                // The same main-page check as the public callers; false means nothing was shown or
                // run.
                return false;
            }

            // current page is settings page
            bool settings = false;
            // Read before the loading page replaces MainPage, because afterwards CurrentMainPage
            // is null. CurrentPage is the top of the detail stack, so settings is true only when
            // SettingsPage itself is on top.
            if (defaultIndex == MorePageId)
            {
                settings = CurrentMainPage?.CurrentPage?.GetType() == typeof(SettingsPage);
            }

            // push loading page
            await PushAsync(new LoadingPage() { BindingContext = new LoadingViewModel(message) }, NavigationType.Main);
            // Start of the loading-page time, used for the minimum display time below.
            var start = DateTime.Now;

            // execute function
            var result = true;
            if (func != null)
            {
                // Its result is returned to the caller, but the main page is rebuilt either way,
                // also when it throws (e.g. no network), which reads as false.
                try
                {
                    // Without a func, result stays true.
                    result = await func.Invoke();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    AnalyticsService.Instance?.TrackException(e);
                    result = false;
                }
            }

            // build new main page
            var page = new NavigationPage(NewMainPage(activity, defaultIndex));
            // The settings page is pushed onto the new NavigationPage without animation, before
            // the page is shown, so the user stays on settings after the rebuild.
            if (settings)
            {
                await page.PushAsync(GetSettingsPage(), false);
            }

            // Keeps the loading page up until 1500 ms have passed since start, and always for at
            // least 500 ms more. A func taking 400 ms gives a 1100 ms wait; one taking 1200 ms
            // gives 300, raised to 500; one taking 3000 ms gives -1500, also raised to 500.
            var timeout = 1500 - (int)(DateTime.Now.Subtract(start).TotalMilliseconds);
            await Task.Delay(Math.Max(500, timeout));

            // show main page
            await PushAsync(page, NavigationType.Main);
            // The func's outcome is returned only after the new main page has been set.
            return result;
        }

        //
        private Page GetShipmentDetailPage(long id, bool related = true)
        {
            // Shared by ShipmentDetailAsync, notifications and deep links; related defaults to
            // true.
            return new ShipmentDetailPage(new ShipmentDetailViewModel(id, related));
        }

        //
        private Page GetInvoiceDetailPage(long id, InvoiceType? type = null)
        {
            var vm = new InvoiceDetailViewModel(id, type);
            // Also used by GetNotificationDetailPage and the invoice deep link, with type left
            // null there.
            return new InvoiceDetailPage(vm);
        }

        //
        private Page GetSettingsPage()
        {
            var vm = new SettingsViewModel(AppResources.title_settings);
            // A fresh SettingsViewModel is made each time, so a page restored after a rebuild
            // picks up the new culture's title.
            return new SettingsPage() { BindingContext = vm };
        }

        //
        private static async Task SetRedirectPage(Func<Task> openPage, Page redirectPage, bool shouldLogOff = false)
        {
            // Counts as logged in only when MainPage is a NavigationPage and CurrentUser reports a
            // login, so while the login or loading page is shown as a bare page, the page is
            // parked instead.
            var isLoggedIn = ((Application.Current.MainPage is NavigationPage) && CurrentUser.IsLoggedIn);
            if (isLoggedIn)
            {
                // Logs off, shows the login page, then waits 200 ms before continuing.
                if (shouldLogOff)
                {
                    await CurrentUser.LogoffAsync(false);
                    await Instance.LoginAsync();
                    await Task.Delay(200);
                }

                // Modals are popped one by one, with animation, through MainPage's own navigation,
                // so openPage lands on the detail stack instead of under a modal.
                while (Application.Current.MainPage.Navigation.ModalStack.Any())
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                }

                // Popups are then closed in one call, without animation.
                if (PopupNavigation.Instance.PopupStack != null && PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAllAsync(false);
                }

                await openPage();
            }
            else
            {
                // Not logged in: the page is only parked, and MainPageAsync pushes it after the
                // next successful login.
                Instance.RedirectPage = redirectPage;
            }
        }

        //
        private async Task PushRedirectAsync()
        {
            if (RedirectPage != null)
            {
                // Reuses the navigation type registered for the page's view model, so a redirect
                // shows the same way the page was first shown. Pages without a registered view
                // model are pushed as Detail.
                var type = RedirectPage?.BindingContext?.GetType();
                if (TryGetNavigationType(type, out var navigationType))
                {
                    await PushAsync(RedirectPage, navigationType);
                }
                else
                {
                    await PushAsync(RedirectPage, NavigationType.Detail);
                }

                // release
                RedirectPage = null;
            }
        }

        //
        private async Task PushAsync(Page page, NavigationType navigationType)
        {
            // register viewmodel with navigation type
            RegisterNavigationType(page?.BindingContext?.GetType(), navigationType);

            // navigate to page
            switch (navigationType)
            {
                case NavigationType.MainNavigation:
                    await BeginInvokeOnMainThreadAsync(() =>
                    {
                        // MainNavigation wraps the page in a new NavigationPage as the app root;
                        // the lambda returns the assigned page, so the awaited task completes
                        // after the assignment.
                        return Application.Current.MainPage = new NavigationPage(page);
                    });
                    break;
                case NavigationType.Main:
                    await BeginInvokeOnMainThreadAsync(() =>
                    {
                        // Main sets the page itself as MainPage. Unless it is a NavigationPage,
                        // CurrentMainPage becomes null and the detail and modal pushes do nothing
                        // until a NavigationPage is set again.
                        return Application.Current.MainPage = page;
                    });
                    break;
                case NavigationType.Detail:
                    await SetDetailPageAsync(page);
                    break;
                case NavigationType.Modal:
                    await SetModalPageAsync(page);
                    break;
                case NavigationType.Popup:
                    await PushPopupPageAsync(page);
                    break;
            }
        }

        //
        private static async Task PushPopupPageAsync(Page page)
        {
            // Only PopupPage instances can be shown; any other page throws synchronously.
            if (page is PopupPage popup)
            {
                await BeginInvokeOnMainThreadAsync(async () =>
                {
                    // Runs on the main thread; as with the other async lambdas, the caller is not
                    // held until the popup has appeared.
                    await PopupNavigation.Instance.PushAsync(popup);
                });
            }
            else
            {
                throw new InvalidOperationException("Argument page should be type of PopupPage");
            }
        }

        //
        private void RegisterNavigationType(Type type, NavigationType navigationType)
        {
            // A null type or one already present is ignored, so a view model keeps its first
            // NavigationType for the app's lifetime.
            if ((type != null) && !_NavigationType.ContainsKey(type))
            {
                _NavigationType.Add(type, navigationType);
            }
        }

        //
        private bool TryGetNavigationType(Type type, out NavigationType navigationType)
        {
            // The out value defaults to MainNavigation when nothing is found, so callers must
            // check the return value.
            navigationType = NavigationType.MainNavigation;
            return (type != null) && (_NavigationType.TryGetValue(type, out navigationType));
        }

        //
        private static bool IsAtTopOfDetailNavigationStack(Type type)
        {
            // An empty stack or a missing NavigationPage counts as "not on top", so the caller
            // goes on to push.
            if (CurrentMainPage == null || CurrentMainPage.Navigation.NavigationStack.Any() != true)
            {
                return false;
            }

            // Compares the exact runtime type of the last page in NavigationStack; a subclass of
            // the given type does not match.
            return CurrentMainPage.Navigation.NavigationStack.Last().GetType() == type;
        }

        //
        private static bool IsAtTopOfModalNavigationStack(Type type)
        {
            if (CurrentMainPage == null || CurrentMainPage.Navigation.ModalStack.Any() != true)
            {
                return false;
            }

            // Only the topmost modal is inspected; pages further down the modal stack are ignored.
            var modalPage = CurrentMainPage.Navigation.ModalStack.Last();
            if (modalPage.GetType() == type)
            {
                return true;
            }

            if (modalPage is NavigationPage navigationPage)
            {
                // For a NavigationPage wrapper, its RootPage is compared, not its current page, so
                // a page pushed inside the modal does not affect the check.
                return navigationPage.RootPage.GetType() == type;
            }

            return false;
        }

        //
        private static bool IsAtTopOfPopupNavigationStack(Type type)
        {
            if (PopupNavigation.Instance?.PopupStack == null || PopupNavigation.Instance.PopupStack.Any() != true)
            {
                return false;
            }

            // Exact type match on the last popup in PopupStack, as with the detail check.
            return PopupNavigation.Instance.PopupStack.Last().GetType() == type;
        }

        //
        private static async Task SetDetailPageAsync(Page page)
        {
            // CurrentMainPage is captured once before switching threads, so the push goes to the
            // NavigationPage that was current at call time.
            var mainPage = CurrentMainPage;
            if (mainPage == null)
            {
                return;
            }

            await BeginInvokeOnMainThreadAsync(async () =>
            {
                // Pushed with the default animation; a null main page made the method return
                // without pushing.
                await mainPage.Navigation.PushAsync(page);
            });
        }

        //
        private static async Task SetModalPageAsync(Page page)
        {
            var mainPage = CurrentMainPage;
            if (mainPage == null)
            {
                return;
            }

            await BeginInvokeOnMainThreadAsync(async () =>
            {
                // Goes onto the modal stack of the captured NavigationPage; modals close through
                // PopModalAsync in Pop and SetMainTabPageAsync.
                await mainPage.Navigation.PushModalAsync(page);
            });
        }

        //
        private static async Task ShowMainTabAsync(int index)
        {
            // CurrentPage is the top of the detail stack, so this branch is taken only while the
            // tab page itself is on top. The switch is queued on the main thread and not awaited,
            // and index is zero-based.
            if (Application.Current.MainPage is NavigationPage navigationPage && navigationPage.CurrentPage is BottomTabbedPage tabPage)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    tabPage.CurrentPage = tabPage.Children[index];
                });
            }
            else if ((Application.Current.MainPage is NavigationPage) && CurrentUser.IsLoggedIn)
            {
                // Logged in but the tab page is covered, for example by a detail page: the index
                // is stored and the main page is rebuilt through MainPageAsync, which selects it.
                MainPageDefaultIndex = index;
                await Instance.MainPageAsync();
            }
            else
            {
                // Not logged in: the index waits for the next MainPageAsync.
                MainPageDefaultIndex = index;
            }
        }

        //
        private async Task<bool> EnsureLoggedIn()
        {
            // networking issue
            var connected = await ViewModelHelper.IsConnectedAsync(false);
            // Offline returns true without checking any token.
            if (!connected)
            {
                return true;
            }

            // check for access or refresh token
            const int kNoError = 0;
            // Only a SecurityException sets kLogin; every other path leaves kNoError.
            const int kLogin = 1;
            var error = kNoError;
            try
            {
                var cts = new CancellationTokenSource();
                // With both tokens stored, only the impersonation state is checked. A false result
                // returns false without showing the login page.
                if (!string.IsNullOrEmpty(ApiClient.AuthService.AccessToken) && !string.IsNullOrEmpty(ApiClient.AuthService.RefreshToken))
                {
                    var impersonated = await ApiClient.VerifyImpersonation(cts.Token);
                    if (!impersonated)
                    {
                        return false;
                    }

                    // switch to new user language and region
                    await ApplyLanguageAndRegionAsync(true, cts.Token);

                    return true;
                }
                else
                {
                    // try refresh token
                    var loggedIn = await ApiClient.AuthService.LoginAsync(cts.Token);
                    // A failed login shows the login page itself, so MainPageAsync only has to
                    // stop.
                    if (!loggedIn)
                    {
                        await LoginAsync();
                        
                        return false;
                    }

                    // switch to new user language and region
                    await ApplyLanguageAndRegionAsync(true, cts.Token);
                }
            }
            catch (System.Security.SecurityException)
            {
                // purposely cancel will throw this exception
                error = kLogin;
            }
            catch (Exception e)
            {
                // track any misc exception
                AnalyticsService.Instance?.TrackException(e);
            }

            // kLogin shows the login page. For any other caught exception, error stays kNoError
            // and the method returns true, so the main page is still built.
            switch (error)
            {
                case kLogin:
                    // task operation cancelled or exception
                    await LoginAsync();
                    return false;
            }
            
            return true;
        }

        //
        private async Task ApplyLanguageAndRegionAsync(bool update, CancellationToken ct = default)
        {
            // no profile info
            var profile = await ProfileService.Instance.GetProfileAsync(ct);
            // Nothing changes when there is no profile or its language and region already match
            // the current ones.
            if (profile == null || CultureService.Instance.IsLanguageAndRegion(profile.Language, profile.Region))
            {
                return;
            }

            // Applied when at least one value is present; both are passed as they are, so one of
            // them may be empty.
            if (!string.IsNullOrEmpty(profile.Language) || !string.IsNullOrEmpty(profile.Region))
            {
                CultureService.Instance.SetLanguageAndRegion(profile.Language, profile.Region);
            }

            if (update)
            {
                // if language or region is missing, update with current
                if (string.IsNullOrEmpty(profile.Language) || string.IsNullOrEmpty(profile.Region))
                {
				    // For a profile with Language "de" and an empty Region, the culture is first
				    // set from ("de", ""), then the current language and region names are saved
				    // back to the profile.
				    await ProfileService.Instance.UpdateLanguageAndRegionAsync(CultureService.Instance.CurrentLanguage.Name, CultureService.Instance.CurrentRegion.Name, ct);
                }
            }
        }

        //
        public enum NavigationType
        {
            /// <summary>
            /// MainNavigation wraps the page in a new NavigationPage set as MainPage. It is also
            /// TryGetNavigationType's fallback out value.
            /// </summary>
            MainNavigation = 0,
            /// <summary>
            /// Main sets the page as MainPage unchanged.
            /// </summary>
            Main = 1,
            /// <summary>
            /// Detail pushes onto the current NavigationPage's stack, and Pop closes it with
            /// PopAsync.
            /// </summary>
            Detail = 2,
            /// <summary>
            /// Modal pushes onto the modal stack, and Pop closes it with PopModalAsync.
            /// </summary>
            Modal = 3,
            /// <summary>
            /// Popup shows a PopupPage through PopupNavigation, and Pop closes the top popup.
            /// </summary>
            Popup = 4,
        }
    }
}
