/*
 * Adds a bindable ActivityBadge count that, whenever it changes to zero or more, is shown as the
 * badge on the tab at position 2.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix.Controls {
    [Preserve(AllMembers = true)]
    public class CustomBottomTabbedPage : BottomTabbedPage {
        /// <summary>
        /// The default of -1 means "no count"; negative values are ignored rather than clearing the
        /// badge.
        /// </summary>
        public static readonly BindableProperty ActivityBadgeProperty = BindableProperty.Create(nameof(ActivityBadge), typeof(int), typeof(BottomTabbedPage), -1, BindingMode.TwoWay, propertyChanged: OnActivityBadgeChanged);

        public int ActivityBadge {
            get => (int)GetValue(ActivityBadgeProperty);
            set => SetValue(ActivityBadgeProperty, value);
        }

        private static void OnActivityBadgeChanged(BindableObject bindable, object oldValue, object newValue) {
            if (!(newValue is int count)) {
                return;
            }

            if (bindable is CustomBottomTabbedPage page && count >= 0) {
                // Position 2 is the third tab; with fewer than three tabs, SetPageBadge returns
                // without effect.
                page.SetPageBadge(2, count, true);
            }
        }
    }
}
