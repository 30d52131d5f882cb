using TalmeLix.ViewModel;
using Xamarin.Forms;

namespace TalmeLix.View
{
    /// <summary>
    /// The map page shown modally, with a close button that runs the view model's Cancel.
    /// </summary>
    public class ShipmentDetailMapModal : ShipmentDetailMapPage
    {
        public ShipmentDetailMapModal(ShipmentDetailMapViewModel viewmodel) : base(viewmodel)
        {
            var close = new ToolbarItem { IconImageSource = "navigation_close.png", Order = ToolbarItemOrder.Primary };
            close.SetBinding(MenuItem.CommandProperty, nameof(ShipmentDetailMapViewModel.Cancel));
            ToolbarItems.Add(close);
        }
    }
}
