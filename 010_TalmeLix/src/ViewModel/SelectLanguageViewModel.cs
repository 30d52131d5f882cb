/*
 * Lets the user choose a display language from checkable CultureInfo items. The choice is applied
 * through a callback only when it differs from the language checked at construction.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class SelectLanguageViewModel : SelectListViewModel<CultureInfo, string>
    {
        private readonly string _CurrentLanguage;
        private readonly CallbackDelegate _Callback;

        public SelectLanguageViewModel(System.Collections.Generic.IEnumerable<CheckableItem<CultureInfo, string>> items, CallbackDelegate callback) : base(items, false)
        {
            _Callback = callback;
            // Key of the item checked on arrival, or null if none is; used to skip the callback
            // when the user keeps the same language.
            _CurrentLanguage = items?.Where(i => i.IsChecked).Select(i => i.Key).FirstOrDefault();

            ChangeLanguage = new Command(async () => await OnChangeLanguageAsync());
        }
        #region Delegates
        public delegate Task<bool> CallbackDelegate(CultureInfo result);
        #endregion
        #region Commands
        public ICommand ChangeLanguage { get; set; }
        #endregion
        #region Overrides
        protected override string PageName => "select-language";
        /// <summary>
        /// Tapping only moves the check mark; nothing is applied until ChangeLanguage runs.
        /// </summary>
        protected override void OnListViewItemTapped(CheckableItem<CultureInfo, string> item)
        {
            // Set all items to IsChecked = false apart from the item the USer has selected
            Items.ForEach(i => i.IsChecked = i.Key == item.Key);
        }
        #endregion
        #region Methods
        private async Task OnChangeLanguageAsync()
        {
            // Get the current selected item from list box
            var item = Items.FirstOrDefault(i => i.IsChecked);
            // With nothing checked the command does nothing.
            if (item == null) return;

            // Set IsBusy to true
            if (!TrySetIsBusy()) return;

            // Same language key?
            if (string.Equals(item.Key, _CurrentLanguage, StringComparison.Ordinal))
            {
                // Navigate away?
                NavigationService.Instance.Pop(this);
            }
            else
            {
                // Run Callback method
                bool result = _Callback == null;
                // A missing callback counts as success; a false result keeps the page open and
                // clears IsBusy so the user can try again.
                if (!result) result = await _Callback(item?.Item);

                // Navigate away?
                if (result) NavigationService.Instance.Pop(this);
                else IsBusy = false;
            }
        }
        #endregion
    }
}
