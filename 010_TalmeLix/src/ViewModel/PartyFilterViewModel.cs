/*
 * Feeds a grouped, multi-select list of checkable party entries to a filter page, along with a
 * bindable title, subtitle and search placeholder. Items given to SetItems are grouped by the
 * first character of each entry's value after RemoveDiacritics. Group keys are compared ordinally,
 * and the regrouping is posted to the main thread.
 */
using System;
using System.Collections.Generic;
using Api.Inventories.Sdk.Models;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class PartyFilterViewModel : MultiSelectGroupedListViewModel<string, CheckableItem<PartyInfo, string>, PartyInfo, string>
    {
        private string _Title;
        private string _Subtitle;
        private string _SearchBarPlaceholder;

        public PartyFilterViewModel(string title, string subtitle, string searchbarPlaceholder, IEnumerable<CheckableItem<PartyInfo, string>> items, CallbackDelegate callback)
            : base(items, callback, true)
        {
            Title = title;
            Subtitle = subtitle;
            SearchBarPlaceholder = searchbarPlaceholder;
        }

        protected override string PageName => "party-filter";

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

        public string SearchBarPlaceholder
        {
            get => _SearchBarPlaceholder;
            set => SetProperty(ref _SearchBarPlaceholder, value);
        }

        protected override void SetItems(IEnumerable<CheckableItem<PartyInfo, string>> items)
        {
            // The call is queued, so SetItems returns before the base list holds the new items.
            Device.BeginInvokeOnMainThread(() =>
            {
                base.SetItems((IEnumerable<string>)null, items, i => GetGroupKey(i), (x, y) => string.Equals(x, y, StringComparison.Ordinal), true);
            });
        }

        private string GetGroupKey(CheckableItem<PartyInfo, string> item)
        {
            // Entries with a null or empty value all share the empty-string group instead of
            // failing on the index below.
            if (string.IsNullOrEmpty(item.Value))
            {
                return string.Empty;
            }

            // Only one character is kept and keys are compared ordinally, so "alpha" goes under
            // 'a' and "Alpha" under 'A', giving two separate groups.
            return Extensions.RemoveDiacritics(item.Value)[0].ToString();
        }
    }
}
