// Stand-in for Xamarin.Android.Support (v4 MenuItemCompat, Design BottomNavigationView) as TalmeLix.Droid calls it.
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    public static class MenuItemCompat
    {
        public interface IOnActionExpandListener
        {
            bool OnMenuItemActionCollapse(IMenuItem item);
            bool OnMenuItemActionExpand(IMenuItem item);
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>The bottom tab bar: its first child is the menu view holding one item view per tab.</summary>
    public class BottomNavigationView : Android.Widget.FrameLayout
    {
        public BottomNavigationView(Context context) : base(context) { AddView(new Internal.BottomNavigationMenuView(context)); }
    }
}

namespace Android.Support.Design.Internal
{
    public class BottomNavigationMenuView : ViewGroup
    {
        public BottomNavigationMenuView(Context context) : base(context) { }
    }

    public class BottomNavigationItemView : Android.Widget.FrameLayout
    {
        public BottomNavigationItemView(Context context) : base(context) { }
    }
}
