using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// One group of a grouped list: its key (shown as the header) and its items.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ObservableGroupCollection<TGroup, TItem> : ObservableRangeCollection<TItem>
    {
        public ObservableGroupCollection(TGroup key)
        {
            Key = key;
        }

        public TGroup Key { get; }
    }
}
