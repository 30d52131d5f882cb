using Api.Users.Sdk;
using Api.Users.Sdk.Models.Users;
using TalmeLix.Resources;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Security;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    /// <summary>
    /// Searches the server for users that can be impersonated; nothing is loaded until search text
    /// is entered.
    /// </summary>
    public class SelectImpersonateUserViewModel : ListViewModel<CheckableItem<User, string>>
    {
        #region Fields
        private string _SearchText;
        private string _ErrorMessage;
        private bool _IsLoading;
        private readonly CallbackDelegate _Callback;
        private CancellationTokenSource _cts;
        #endregion

        #region Constructor
        public SelectImpersonateUserViewModel(CallbackDelegate callback)
        {
            _Callback = callback;

            Search = new Command<string>(async (value) => await SearchItemsAsync(value));
            Cancel = new Command(OnCancel);
            Impersonate = new Command(async () => await OnImpersonateAsync());
        }
        #endregion

        #region Properties
        public string SearchText
        {
            get => _SearchText;
            set => SetProperty(ref _SearchText, value, async () => await SearchItemsAsync(value));
        }
        public string ErrorMessage
        {
            get => _ErrorMessage;
            private set => SetProperty(ref _ErrorMessage, value);
        }
        public bool IsLoading
        {
            get => _IsLoading;
            private set => SetProperty(ref _IsLoading, value);
        }
        #endregion

        #region Commands
        public ICommand Search { get; private set; }
        public ICommand Cancel { get; private set; }
        public ICommand Impersonate { get; set; }
        #endregion

        #region Overrides
        protected async override Task LoadItemsAsync()
        {
            // We don't want to load all users at once
            await Task.Delay(0);
        }
        protected override string PageName => "select-impersonateuser";
        protected override void OnListViewItemTapped(CheckableItem<User, string> item)
        {
            // Check only the item the user has selected, uncheck all others
            Items.ForEach(i => i.IsChecked = i.Key == item.Key);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call cancels the previous search, so only the newest search may set items, errors
        /// or the loading flag.
        /// </summary>
        private async Task SearchItemsAsync(string value)
        {
            // Cancel the old search if it is still running
            if (_cts != null) { _cts.Cancel(); }
            _cts = new CancellationTokenSource();
            var ct = _cts.Token;

            // This method can throw a SecurityException since it uses the Bearer token to fetch the data!
            try
            {
                // Show Progress circle
                IsLoading = true;
                // Clear Error
                ErrorMessage = null;

                // If string is null somehow or empty, clear the items!
                if (string.IsNullOrEmpty(value))
                {
                    // This will Clear but also set solit to true;
                    ClearItems();
                    // Returning here still runs finally, which resets IsLoading for an empty
                    // search.
                    return;
                }

                // Prepare filter statement
                var filter = ImpersonateAsUsersFilter.ForSearchTerm(value).ToEnumerable();

                // Search
                var users = await ApiClient.User.GetImpersonateAsUsersAsync(ApiClient.WithBearerTokenAsync, ct, filter);

                // Still relevant? (This method is asynchronous, therefore the users of the app can start produce a new search result
                if (!ct.IsCancellationRequested)
                {
                    // This will Clear but also set split to true;
                    SetItems(users?.Select(r => new CheckableItem<User, string>(r) { Key = r.Id }) ?? Enumerable.Empty<CheckableItem<User, string>>(), true);
                }
            }
            catch (SecurityException)
            {
                // Navigate to Login page
                await ViewModelHelper.NavigateToLoginAsync(true);
                // A SecurityException goes to login without setting an error status.
                return;
            }
            catch (System.Exception ex)
            {
                // Set Error status of page
                if (!ct.IsCancellationRequested) ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                // We can set IsLoading to false now, but only if this task is not cancelled since
                // another (newer task) would be running!
                if (!ct.IsCancellationRequested) IsLoading = false;
            }
        }
        private void OnCancel()
        {
            if (!TrySetIsBusy()) return;

            try
            {
                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Requires a checked user; without one an error message is shown and the load state is
        /// kept.
        /// </summary>
        private async Task OnImpersonateAsync()
        {
            // Get the current selected item from list box
            var item = Items.FirstOrDefault(i => i.IsChecked);
            if (item == null)
            {
                ErrorMessage = AppResources.label_error_impersonate_nouser;
                SetStatus(false, Status.IsLoaded);
                return;
            }

            // Set IsBusy to true
            if (!TrySetIsBusy()) return;

            // Run Callback method
            bool result = _Callback == null;
            // With no callback the page just closes; a callback returning false keeps the page
            // open and clears busy so the user can try again.
            if (!result) result = await _Callback(item?.Item);

            // Navigate away?
            if (result) NavigationService.Instance.Pop(this);
            else IsBusy = false;
        }
        #endregion

        #region Delegates
        public delegate Task<bool> CallbackDelegate(User result);
        #endregion
    }
}
