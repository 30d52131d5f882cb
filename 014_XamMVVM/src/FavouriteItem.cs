using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// A list item that can be marked as favourite through the supplied function.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FavouriteItem<TItem> : ObservableObject
    {
        readonly Func<TItem, bool, Task<bool>> _ToggleFavouriteFunc;
        bool _IsFavourite;

        public FavouriteItem(TItem item, Func<TItem, bool, Task<bool>> toggleFavouriteFunc)
        {
            Item = item;
            _ToggleFavouriteFunc = toggleFavouriteFunc ?? throw new ArgumentNullException(nameof(toggleFavouriteFunc));
            ToggleFavourite = new Command(async () => await OnToggleFavouriteAsync());
        }

        public TItem Item { get; }

        public bool IsFavourite
        {
            get { return _IsFavourite; }
            set { SetProperty(ref _IsFavourite, value); }
        }

        public ICommand ToggleFavourite { get; }

        /// <summary>
        /// The flag flips at once and flips back if the function reports failure.
        /// </summary>
        async Task OnToggleFavouriteAsync()
        {
            IsFavourite = !IsFavourite;
            if (!await _ToggleFavouriteFunc(Item, IsFavourite))
                IsFavourite = !IsFavourite;
        }
    }
}
