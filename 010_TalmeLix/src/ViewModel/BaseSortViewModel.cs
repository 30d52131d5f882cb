/*
 * Base for sort pages. The subclass supplies the available criteria through SetItems, which builds
 * one checkable item per criterion, and the user picks one criterion and a sort order. The
 * selection lives in ActiveCriteria, whose setter re-checks the items so that only those with the
 * matching key stay checked. Clear returns to the default criterion and order. Apply writes the
 * chosen order into the active criterion, pops the page and passes the criterion to the callback,
 * while Cancel only pops.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public abstract class BaseSortViewModel : BaseViewModel
    {
        #region Nested Types

        public delegate Task CallbackDelegate(ISortCriteria criteria);

        #endregion

        #region Fields

        private readonly CallbackDelegate _Callback;
        private readonly ISortCriteria _DefaultCriteria;
        private ISortCriteria _ActiveCriteria;
        private SortOrder _SortOrder;

        #endregion

        #region Constructors

        protected BaseSortViewModel(ISortCriteria defaultCriteria, ISortCriteria currentCriteria, CallbackDelegate callback)
        {
            _Callback = callback;

            // Criteria is created before ActiveCriteria is assigned because the setter's change
            // callback walks Criteria.
            Criteria = new ObservableRangeCollection<CheckableItem<ISortCriteria, string>>();

            _DefaultCriteria = defaultCriteria;
            ActiveCriteria = currentCriteria;
            // With no current criterion the order starts as Ascending.
            SortOrder = currentCriteria?.Order ?? SortOrder.Ascending;

            SetAscending = new Command(() => SortOrder = SortOrder.Ascending);
            SetDescending = new Command(() => SortOrder = SortOrder.Descending);
            Apply = new Command(async () => await OnApplyAsync());
            Cancel = new Command(OnCancel);
            Clear = new Command(OnClear);
        }

        #endregion

        #region Properties

        public ICommand SetAscending { get; private set; }

        public ICommand SetDescending { get; private set; }

        public ICommand Clear { get; private set; }

        public ICommand Apply { get; private set; }

        public ICommand Cancel { get; private set; }

        public ObservableRangeCollection<CheckableItem<ISortCriteria, string>> Criteria { get; private set; }

        protected ISortCriteria ActiveCriteria
        {
            get => _ActiveCriteria;
            set => SetProperty(ref _ActiveCriteria, value, () => OnActiveCriteriaChanged(), nameof(ActiveCriteria));
        }

        public SortOrder SortOrder
        {
            get => _SortOrder;
            set => SetProperty(ref _SortOrder, value, null, nameof(SortOrder));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces all items, checking each one whose key equals the active criterion's key; with
        /// a null ActiveCriteria none is checked. The third status flag is true when the list is
        /// empty. A null list throws ArgumentNullException.
        /// </summary>
        protected void SetItems(System.Collections.Generic.IEnumerable<ISortCriteria> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            Criteria.ReplaceRange(items.Select(i =>
                new CheckableItem<ISortCriteria, string>(i, OnSelectCriteria)
                {
                    Key = i.Key,
                    Value = i.Description,
                    IsChecked = string.Equals(i.Key, ActiveCriteria?.Key)
                }));

            SetStatus(true, true, !Criteria.Any());
        }

        /// <summary>
        /// Picks the item from Criteria whose key matches the default, so ActiveCriteria refers to
        /// a listed instance; if no item has that key, ActiveCriteria becomes null. The order
        /// resets to the default's order. With no default, nothing changes.
        /// </summary>
        protected virtual void OnClear()
        {
            if (_DefaultCriteria != null)
            {
                ActiveCriteria = Criteria.Where(c => string.Equals(c.Key, _DefaultCriteria.Key)).Select(c => c.Item).FirstOrDefault();
                SortOrder = _DefaultCriteria?.Order ?? SortOrder.Ascending;
            }
        }

        private async Task OnApplyAsync()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                if (ActiveCriteria != null)
                {
                    // The order is written into the criterion object itself. For example, choosing
                    // a date criterion and then Descending hands the callback that criterion with
                    // Order set to Descending.
                    ActiveCriteria.Order = SortOrder;
                }

                NavigationService.Instance.Pop(this);

                if (_Callback != null)
                {
                    await _Callback(ActiveCriteria);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnCancel()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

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
        /// Called by a checkable item when the user selects it.
        /// </summary>
        private void OnSelectCriteria(ISortCriteria item)
        {
            ActiveCriteria = item;
        }

        /// <summary>
        /// Every item whose key equals the active key is checked and all others are cleared, so
        /// picking a new criterion unchecks the previous one.
        /// </summary>
        private void OnActiveCriteriaChanged()
        {
            Criteria.ForEach(i => i.IsChecked = string.Equals(i.Key, ActiveCriteria?.Key));
        }

        #endregion
    }
}
