/*
 * Wraps an item with bindable check state, value and caption, plus a key. ToggleChecked either
 * flips IsChecked or, when a callback is supplied, hands the wrapped item to that callback
 * instead.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// A checkable item
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CheckableItem<TItem, TKey> : ObservableObject
    {
        private readonly TItem _Item;
        private bool _IsChecked;
        private string _Value;
        private string _Caption;

        public CheckableItem(TItem item)
        {
            _Item = item;
            ToggleChecked = new Command(() => OnToggleChecked());
        }

        /// <summary>
        /// With this constructor, ToggleChecked never changes IsChecked itself; the callback must
        /// update it if the check state should follow.
        /// </summary>
        public CheckableItem(TItem item, Action<TItem> execute)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            _Item = item;
            ToggleChecked = new Command(() => execute(_Item));
        }

        public TItem Item { get { return _Item; } }
        public ICommand ToggleChecked { get; private set; }
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { SetProperty(ref _IsChecked, value); }
        }
        /// <summary>
        /// Plain auto-property: unlike Value and Caption, setting Key raises no change
        /// notification.
        /// </summary>
        public TKey Key { get; set; }
        public string Value
        {
            get { return _Value; }
            set { SetProperty(ref _Value, value); }
        }
        public string Caption
        {
            get { return _Caption; }
            set { SetProperty(ref _Caption, value); }
        }
        private void OnToggleChecked()
        {
            this.IsChecked = !IsChecked;
        }
    }

}
