/*
 * Hosts pages as bottom tabs and keeps a badge state for each tab, keyed by the Id of the page
 * placed in Children. AddPage creates the badge entries. SetPageBadge and RemovePageBadge update
 * an entry by tab position and raise PageBadgeChanged. Removing a child drops its entry. PageBadge
 * stays null until the first AddPage, so the badge methods do nothing before then. On iOS each
 * page is wrapped in a NavigationPage and this page's own bar is hidden; on Android the selected
 * child's title view is copied up whenever the current page changes.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix.Controls {
    [Preserve(AllMembers = true)]
    public class BottomTabbedPage : TabbedPage
    {
        public static readonly BindableProperty DefaultItemProperty = BindableProperty.Create(nameof(DefaultItem), typeof(int), typeof(BottomTabbedPage), 0, BindingMode.OneWay, propertyChanged: OnDefaultItemChanged);

        public BottomTabbedPage()
        {
            // Subscribed on every platform so PageBadge never keeps entries for pages that have
            // left Children.
            ChildRemoved += OnChildRemoved;

            #region iOS
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            #endregion

            #region Android
            else if (Device.RuntimePlatform == Device.Android)
            {
                CurrentPageChanged += OnCurrentPageChanged;
            }
            #endregion
        }

        public event EventHandler<PageBadgeChangedEventArgs> PageBadgeChanged;

        /// <summary>
        /// Keys are the Ids of the pages actually in Children, so on iOS they are the wrapping
        /// NavigationPage's Id, not the page passed to AddPage.
        /// </summary>
        public Dictionary<Guid, (bool ShowBadge, int BadgeCount, bool WillAutoHideWhenSelection)> PageBadge { get; private set; }

        public int DefaultItem
        {
            get => (int)GetValue(DefaultItemProperty);
            set => SetValue(DefaultItemProperty, value);
        }

        /// <summary>
        /// On a platform that is neither Android nor iOS, the page is not added to Children but
        /// still gets a badge entry.
        /// </summary>
        public void AddPage(Page page, string text, string icon, bool showBadge = false, int badgeCount = 0, bool autoHideWhenSelection = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            #region Android
            if (Device.RuntimePlatform == Device.Android)
            {
                page.Title = text;
                page.IconImageSource = icon;

                Children.Add(page);
            }
            #endregion

            #region iOS
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // Reassigning page makes the badge key below use the wrapper's Id, which is what
                // Children[position].Id returns later.
                page = new NavigationPage(page)
                {
                    Title = text,
                    IconImageSource = icon
                };

                Children.Add(page);
            }
            #endregion

            if (PageBadge == null)
            {
                PageBadge = new Dictionary<Guid, (bool, int, bool)>();
            }

            // The indexer overwrites any entry already stored for the same page.
            PageBadge[page.Id] = (showBadge, badgeCount, autoHideWhenSelection);
        }

        /// <summary>
        /// ShowBadge is always set to true here, even for a count of 0.
        /// </summary>
        public void SetPageBadge(int position, int badgeCount, bool autoHideWhenSelection = true)
        {
            // Positions outside Children are ignored.
            if (position < 0 || position >= Children.Count || PageBadge == null)
            {
                return;
            }

            PageBadge[Children[position].Id] = (true, badgeCount, autoHideWhenSelection);
            PageBadgeChanged?.Invoke(this, new PageBadgeChangedEventArgs(position, badgeCount, autoHideWhenSelection));
        }

        public void RemovePageBadge(int position)
        {
            // Only the lower bound is checked; a position at or past Children.Count reaches the
            // Children indexer and throws.
            if (position < 0 || PageBadge == null)
            {
                return;
            }

            // Resets to hidden, zero, auto-hide on, and raises PageBadgeChanged like
            // SetPageBadge.
            PageBadge[Children[position].Id] = (false, 0, true);
            PageBadgeChanged?.Invoke(this, new PageBadgeChangedEventArgs(position, 0, true));
        }

        private void OnChildRemoved(object sender, ElementEventArgs e)
        {
            if (e.Element is Page page)
            {
                // Null-conditional because no dictionary exists before the first AddPage; removing
                // an unknown Id is a no-op.
                PageBadge?.Remove(page.Id);
            }
        }

        /// <summary>
        /// Android only: if the newly selected child has no title view, the one copied earlier
        /// stays on this page.
        /// </summary>
        private void OnCurrentPageChanged(object sender, EventArgs e)
        {
            if (CurrentPage == null)
            {
                return;
            }

            var titleView = NavigationPage.GetTitleView(CurrentPage);
            if (titleView != null)
            {
                NavigationPage.SetTitleView(this, titleView);
            }
        }

        /// <summary>
        /// An index at or past Children.Count is ignored and is not applied later. For example,
        /// DefaultItem = 2 with two tabs fails 2 &lt; 2 and leaves the selection as it is.
        /// </summary>
        private static void OnDefaultItemChanged(BindableObject bindable, object o, object n)
        {
            if (!(n is int index))
            {
                return;
            }

            if (bindable is BottomTabbedPage page && page.Children.Count > index)
            {
                // Children holds the tabs whether they came from AddPage or from ItemsSource; a
                // negative index throws.
                page.CurrentPage = page.Children[index];
            }
        }

        /// <summary>
        /// The event carries no ShowBadge flag, so RemovePageBadge(p) and SetPageBadge(p, 0, true)
        /// raise identical arguments.
        /// </summary>
        public class PageBadgeChangedEventArgs : EventArgs
        {
            public PageBadgeChangedEventArgs(int position, int badgeCount, bool autoHideWhenSelection)
            {
                Position = position;
                BadgeCount = badgeCount;
                AutoHideWhenSelection = autoHideWhenSelection;
            }

            public int Position { get; private set; }

            public int BadgeCount { get; private set; }

            public bool AutoHideWhenSelection { get; private set; }
        }
    }
}
