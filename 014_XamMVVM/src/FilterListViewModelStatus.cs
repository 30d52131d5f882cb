using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Status of a filtered list; HasFilters tells an empty result of a filter from an empty list.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FilterListViewModelStatus : ViewModelStatus
    {
        bool _HasFilters;

        public FilterListViewModelStatus(string pageName) : base(pageName) { }

        public bool HasFilters
        {
            get { return _HasFilters; }
            set { SetProperty(ref _HasFilters, value); }
        }
    }
}
