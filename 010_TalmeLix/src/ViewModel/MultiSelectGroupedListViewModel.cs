/*
 * Base for grouped pick lists where several items can be checked. The constructor fills the
 * displayed items from AllItems and marks the page loaded. Apply gathers the underlying items of
 * every checked wrapper, passes them to the caller's callback and pops the page. Clear empties the
 * search and unchecks everything. The static CheckableItems helper builds the checkable wrappers
 * from a full list and the current selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public abstract class MultiSelectGroupedListViewModel<TGroup, TGroupItem, TItem, TKey> : SelectGroupedListViewModel<TGroup, TGroupItem, TItem, TKey> where TGroupItem : CheckableItem<TItem, TKey>
    {
        #region Delegates

        public delegate void CallbackDelegate(IEnumerable<TItem> result);

        #endregion

        #region Fields

        private readonly CallbackDelegate _Callback;

        #endregion

        #region Constructors

        protected MultiSelectGroupedListViewModel(IEnumerable<TGroupItem> items,
                                                  CallbackDelegate callback,
                                                  bool showSearchBar) : base(items,
                                                                             showSearchBar)
        {
            // The callback may be null; InvokeCallback then does nothing and Apply only pops the
            // page.
            _Callback = callback;

            Apply = new Command(OnApply);

            Clear = new Command(OnClear);

            SetItems(AllItems);

            SetStatus(true, true);
        }

        #endregion

        #region Properties

        public ICommand Apply { get; private set; }
        public ICommand Clear { get; private set; }

        #endregion

        #region Helpers

        /// <summary>
        /// Wraps each item of all and checks it when any selected item has an equal key under
        /// equal. For selected {B} and all {A, B, C}, only B is checked. Items in all that share a
        /// matching key are all checked. Select is deferred, so the delegates run, and selected is
        /// scanned once per item, only when the result is enumerated.
        /// </summary>
        public static IEnumerable<CheckableItem<TItem, TKey>> CheckableItems(IEnumerable<TItem> selected,
                                                                             IEnumerable<TItem> all,
                                                                             Func<TItem, TKey> key,
                                                                             Func<TItem, string> value,
                                                                             Func<TKey, TKey, bool> equal,
                                                                             Func<TItem, string> caption = null)
        {
            selected = selected ?? throw new ArgumentNullException(nameof(selected));
            all = all ?? throw new ArgumentNullException(nameof(all));
            key = key ?? throw new ArgumentNullException(nameof(key));
            value = value ?? throw new ArgumentNullException(nameof(value)); ;
            equal = equal ?? throw new ArgumentNullException(nameof(equal));

            return all.Select((i) => new CheckableItem<TItem, TKey>(i)
            {
                Key = key(i),
                Value = value(i),
                Caption = caption?.Invoke(i),
                IsChecked = selected?.Any((s) => equal(key(s), key(i))) == true
            });
        }

        private void InvokeCallback(IEnumerable<TItem> value)
        {
            _Callback?.Invoke(value);
        }

        #endregion

        #region Event Handlers

        private void OnApply()
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                // ToArray takes the selection before the page is popped. It reads AllItems, so the
                // result covers every checked item, whatever the current SearchText is.
                InvokeCallback(AllItems.Where((i) => i.IsChecked).Select((i) => i.Item).ToArray());

                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnClear()
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                // SearchText is emptied before SetItems(AllItems), so the full list is shown again
                // with nothing checked.
                SearchText = string.Empty;

                AllItems.ForEach((i) =>
                {
                    i.IsChecked = false;
                });

                SetItems(AllItems);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
