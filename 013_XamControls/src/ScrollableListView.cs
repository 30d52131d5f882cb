/*
 * Extends ListView with a bindable item to scroll to, so setting a property brings that item into
 * view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
    [Preserve(AllMembers = true)]
    public class ScrollableListView : ListView
    {
        /// <summary>
        /// The callback fires only when the value changes, so setting the same item again does not
        /// scroll again; null is ignored.
        /// </summary>
        public static readonly BindableProperty ScrollToItemProperty = BindableProperty.Create(
            nameof(ScrollToItem),
            typeof(object),
            typeof(ScrollableListView),
            default(object),
            propertyChanged: OnScrollToItemChanged);

        /// <summary>
        /// Read at the moment ScrollToItem changes, so it must be set before the item to affect
        /// that scroll.
        /// </summary>
        public static readonly BindableProperty ScrollToAnimatedProperty = BindableProperty.Create(
            nameof(ScrollToAnimated),
            typeof(bool),
            typeof(ScrollableListView),
            false);

        public ScrollableListView()
        {
        }

        public ScrollableListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }

        public object ScrollToItem
        {
            get => GetValue(ScrollToItemProperty);
            set => SetValue(ScrollToItemProperty, value);
        }

        public bool ScrollToAnimated
        {
            get => (bool)GetValue(ScrollToAnimatedProperty);
            set => SetValue(ScrollToAnimatedProperty, value);
        }

        /// <summary>
        /// MakeVisible moves the list only as far as needed to show the item.
        /// </summary>
        static void OnScrollToItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ScrollableListView view)
            {
                if (newValue != null)
                    view.ScrollTo(newValue, ScrollToPosition.MakeVisible, view.ScrollToAnimated);
            }
        }
    }
}
