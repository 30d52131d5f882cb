/*
 * Wraps a list item with a ShowMore flag that views bind to for showing its details. The
 * ToggleShowMore command flips the flag through the property setter, so each toggle raises
 * PropertyChanged.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// A list item whose details can be shown or hidden.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ShowMoreItem<TItem> : ObservableObject
    {
        bool _ShowMore;

        public ShowMoreItem(TItem item)
        {
            Item = item;
            ToggleShowMore = new Command(() => ShowMore = !ShowMore);
        }

        public TItem Item { get; }

        public bool ShowMore
        {
            get { return _ShowMore; }
            set { SetProperty(ref _ShowMore, value); }
        }

        public ICommand ToggleShowMore { get; }
    }
}
