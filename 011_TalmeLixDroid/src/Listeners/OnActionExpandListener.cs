/*
 * Bridges Android's menu item expand and collapse callbacks to .NET events. Each callback builds a
 * MenuItemEventArgs and raises the matching event. It then returns the subscribers' Handled value
 * to Android, which uses that value to decide whether the expand or collapse goes ahead.
 */
using Android.Support.V4.View;
using Android.Views;
using System;

namespace TalmeLix.Droid.Listeners
{
    public class OnActionExpandListener : Java.Lang.Object, MenuItemCompat.IOnActionExpandListener
    {
        //================================================================================
        // Event Handlers
        //================================================================================
        public event EventHandler<MenuItemEventArgs> MenuItemCollaspe;
        public event EventHandler<MenuItemEventArgs> MenuItemActionExpand;


        //================================================================================
        // Functions
        //================================================================================
        public bool OnMenuItemActionCollapse(IMenuItem item)
        {
            if (MenuItemCollaspe != null)
            {
                var args = new MenuItemEventArgs() { MenuItem = item };
                MenuItemCollaspe(this, args);
                // Handled starts false, so a subscriber that leaves it unset makes this return
                // false, which suppresses the collapse. With no subscriber, the method returns
                // true and the collapse proceeds.
                return args.Handled;
            }
            return true;
        }

        public bool OnMenuItemActionExpand(IMenuItem item)
        {
            if (MenuItemActionExpand != null)
            {
                var args = new MenuItemEventArgs() { MenuItem = item };
                MenuItemActionExpand(this, args);
                // The same rule applies here: Handled must be set true for the item to expand.
                return args.Handled;
            }
            return true;
        }

        public class MenuItemEventArgs : EventArgs
        {
            public IMenuItem MenuItem { get; set; }
            public bool Handled { get; set; }
            public MenuItemEventArgs()
            {
                Handled = false;
            }
        }
    }
}
