using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class BaseFilterPagedListViewModel<TItem, TFilter> : BasePagedListViewModel<TItem>, IFilterPagedListViewModel
    {
        string _FilterReference;
        /// <summary>
        /// The search text; it takes effect when Search runs.
        /// </summary>
        public string FilterReference
        {
            get { return _FilterReference; }
            set { SetProperty(ref _FilterReference, value); }
        }

        public ObservableRangeCollection<TFilter> Filters { get; } = new ObservableRangeCollection<TFilter>();

        /// <summary>
        /// True while the loaded list is filtered by FilterReference.
        /// </summary>
        protected bool UseReferenceFilter { get; set; }

        public ICommand Search { get; }

        public ICommand ClearFilterReference { get; }

        protected override ViewModelStatus GetStatus => new FilterListViewModelStatus(PageName);

        protected BaseFilterPagedListViewModel()
        {
            Filters.CollectionChanged += (s, e) => OnFiltersChanged();
            Search = new Command(async () => await OnSearchAsync());
            ClearFilterReference = new Command(async () => await OnClearFilterReferenceAsync());
        }

        protected virtual void OnFiltersChanged()
        {
            if (Status is FilterListViewModelStatus status) status.HasFilters = Filters.Count > 0;
        }

        /// <summary>
        /// Clears the search text; the list is searched again only if it was filtered by it.
        /// </summary>
        async Task OnClearFilterReferenceAsync()
        {
            FilterReference = null;
            if (UseReferenceFilter) await OnSearchAsync();
        }
    }
}
