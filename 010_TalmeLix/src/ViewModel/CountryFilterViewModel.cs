/*
 * Shows a multi-select country list with a title and subtitle, grouped by the first letter of each
 * item's value after RemoveDiacritics. Item handling and the selection callback come from
 * MultiSelectGroupedListViewModel. This override supplies only the grouping and moves the list
 * update onto the main thread.
 */
using Api.MISADEX.Sdk.Models.Shipments;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class CountryFilterViewModel : MultiSelectGroupedListViewModel<string, CheckableItem<CountrySummary, string>, CountrySummary, string>
    {
        private string _Title;
        private string _Subtitle;

        public CountryFilterViewModel(string title, string subtitle, System.Collections.Generic.IEnumerable<CheckableItem<CountrySummary, string>> items, CallbackDelegate callback)
            : base(items, callback, true)
        {
            Title = title;
            Subtitle = subtitle;
        }

        protected override string PageName => "country-filter";

        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        public string Subtitle
        {
            get => _Subtitle;
            set => SetProperty(ref _Subtitle, value);
        }

        protected override void SetItems(System.Collections.Generic.IEnumerable<CheckableItem<CountrySummary, string>> items)
        {
            // The update is posted to the main thread, so the list fills after SetItems has
            // returned. Group keys are compared ordinally, so "a" and "A" form separate groups.
            Device.BeginInvokeOnMainThread(() => base.SetItems(null, items, i => GetGroupKey(i), (x, y) => string.Equals(x, y, System.StringComparison.Ordinal), true));
        }

        /// <summary>
        /// A null or empty value goes into the group with the empty key; any other value groups
        /// under the first character of its RemoveDiacritics result, so "Spain" gives "S".
        /// </summary>
        private string GetGroupKey(CheckableItem<CountrySummary, string> item)
        {
            if (string.IsNullOrEmpty(item.Value))
                return string.Empty;
            return item.Value.RemoveDiacritics()[0].ToString();
        }
    }
}
