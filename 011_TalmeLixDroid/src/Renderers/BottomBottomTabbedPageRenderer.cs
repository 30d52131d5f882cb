/*
 * Android renderer for BottomTabbedPage that draws numeric badges on the bottom navigation tabs.
 * On each element change it detaches from the old and new page and caches three things: the page,
 * the BottomNavigationView found in the renderer's view tree, and that view's menu view. It then
 * hooks PageBadgeChanged and CurrentPageChanged and draws a badge for each PageBadge entry. Badge
 * changes and tab selection both end in CreatePageBadge. The cached views must be set before any
 * badge is drawn, and Cleanup clears them together with the handlers.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.Design.Internal;
using Android.Support.Design.Widget;
using Android.Widget;
using TalmeLix.Droid.Renderers;
using TalmeLix.Droid.Extensions;
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.Android.AppCompat;
using TalmeLix.Controls;
using Android.Views;


[assembly: ExportRenderer(typeof(BottomTabbedPage), typeof(BottomBottomTabbedPageRenderer))]
namespace TalmeLix.Droid.Renderers
{
    public class BottomBottomTabbedPageRenderer : TabbedPageRenderer
    {
        //================================================================================
        // Variables
        //================================================================================
        BottomTabbedPage _bottomTabbedPage;
        BottomNavigationView _bottomNavigationView;
        BottomNavigationMenuView _bottomNavigationMenuView;


        //================================================================================
        // Functions
        //================================================================================
        public BottomBottomTabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            Cleanup(e.OldElement as BottomTabbedPage);
            // Detaching from the new element as well keeps each handler attached only once if this
            // runs again for the same page. Cleanup also empties the cached fields, so
            // SetupVariables looks everything up afresh.
            Cleanup(Element as BottomTabbedPage);
            SetupVariables(e);
            CreatePageBadges();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the handlers stops page events from reaching a disposed renderer and
                // from keeping it reachable.
                Cleanup(Element as BottomTabbedPage);
            }
            base.Dispose(disposing);
        }

        public void SetupVariables(ElementChangedEventArgs<TabbedPage> e)
        {
            // If the new element is not a BottomTabbedPage, no events are hooked and nothing is
            // cached.
            if (_bottomTabbedPage == null)
            {
                _bottomTabbedPage = e.NewElement as BottomTabbedPage;
            }
            if (_bottomTabbedPage == null)
            {
                return;
            }
            _bottomTabbedPage.PageBadgeChanged += OnPageBadgeChanged;
            _bottomTabbedPage.CurrentPageChanged += OnCurrentPageChanged;
            if (_bottomNavigationView == null)
            {
                // The navigation view is searched depth first from the renderer's own view group.
                _bottomNavigationView = ViewGroup.FindChildOfType<BottomNavigationView>();
            }
            if (_bottomNavigationView == null)
            {
                return;
            }
            if (_bottomNavigationMenuView == null)
            {
                // The menu view is expected as the navigation view's first child; the direct cast
                // throws if that child is another type.
                _bottomNavigationMenuView = (BottomNavigationMenuView)_bottomNavigationView.GetChildAt(0);
            }
        }

        private void OnCurrentPageChanged(object sender, EventArgs e)
        {
            // The tab index is the current page's position among the children.
            var index = Element.Children.IndexOf(Element.CurrentPage);
            // The badge entry is the selected page's own, by its Id; a tab without one keeps its
            // badge.
            if (_bottomTabbedPage.PageBadge != null && _bottomTabbedPage.PageBadge.TryGetValue(Element.CurrentPage.Id, out var badge) && badge.WillAutoHideWhenSelection)
            {
                // Selecting a tab whose badge is marked to hide on selection removes its badge.
                CreatePageBadge(index, false, 0);
            }
        }

        private void OnPageBadgeChanged(object sender, BottomTabbedPage.PageBadgeChangedEventArgs e)
        {
            // A positive count shows that number; a count of 0 or less removes the badge.
            CreatePageBadge(e.Position, (e.BadgeCount > 0), e.BadgeCount);
        }

        private void CreatePageBadges()
        {
            if (_bottomTabbedPage?.PageBadge == null)
            {
                return;
            }

            // The i-th value of PageBadge is drawn on tab i, so the dictionary's order is taken as
            // the tab order.
            for (int i = 0; i < _bottomTabbedPage.PageBadge.Count; i++)
            {
                var item = _bottomTabbedPage.PageBadge.Values.ElementAt(i);
                var ShowBadge = item.ShowBadge;
                var BadgeCount = item.BadgeCount;
                CreatePageBadge(i, ShowBadge, BadgeCount);
            }
        }

        private void CreatePageBadge(int index, bool ShowBadge, int BadgeCount)
        {
            var bottomNavigationItemView = (BottomNavigationItemView)_bottomNavigationMenuView.GetChildAt(index);
            // The badge is shown only when ShowBadge is true and the count is positive; otherwise
            // the badge view is removed.
            if (ShowBadge && BadgeCount > 0)
            {
                var txtBadge = bottomNavigationItemView.FindViewById<TextView>(Resource.Id.txtBadge);
                // The badge layout is inflated only once per tab, and later updates reuse its text
                // view.
                if (txtBadge == null)
                {
                    // The menu view is passed as parent only for layout parameters; with
                    // attachToRoot false, the view is added to the item view below instead.
                    var view = LayoutInflater.From(Context).Inflate(Resource.Layout.TabIcon, _bottomNavigationMenuView, false);
                    bottomNavigationItemView.AddView(view);
                    txtBadge = bottomNavigationItemView.FindViewById<TextView>(Resource.Id.txtBadge);
                }
                txtBadge.Text = BadgeCount.ToString();

                // One digit gets the circle background and more digits get the rounded one, so 7
                // shows a circle and 12 a rounded shape.
                if (txtBadge.Text.Length == 1)
                {
                    txtBadge.SetBackgroundResource(Resource.Drawable.shape_rec_circle);
                }
                else
                {
                    txtBadge.SetBackgroundResource(Resource.Drawable.shape_rec_rounded);
                }
            }
            else
            {
                // Removal goes by the frameBadge id, and a tab without one is left alone.
                var view1 = bottomNavigationItemView.FindViewById<Android.Widget.FrameLayout>(Resource.Id.frameBadge);
                if (view1 != null)
                {
                    bottomNavigationItemView.RemoveView(view1);
                }
            }
        }

        private void Cleanup(BottomTabbedPage page)
        {
            if (page == null)
            {
                return;
            }
            page.CurrentPageChanged -= OnCurrentPageChanged;
            page.PageBadgeChanged -= OnPageBadgeChanged;
            // Clearing the caches makes the next setup find the page and views again.
            _bottomTabbedPage = null;
            _bottomNavigationView = null;
            _bottomNavigationMenuView = null;
        }
    }
}
