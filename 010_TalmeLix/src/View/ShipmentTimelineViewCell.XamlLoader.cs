/*
 * Builds this cell's visual tree at runtime from its XAML markup.
 */
using Xam.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    public partial class ShipmentTimelineViewCell : CustomSelectionViewCell
    {
        void __InitComponentRuntime()
        {
            // The type argument picks which XAML resource gets applied to this instance.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ShipmentTimelineViewCell));
        }
    }
}
