/*
 * Xamarin.Forms page for shipment parties, whose XAML bindings read from a view model the caller
 * supplies.
 */
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShipmentDetailPartiesPage : ContentPage
	{
		public ShipmentDetailPartiesPage(ShipmentDetailPartiesViewModel viewmodel)
		{
			// Set before InitializeComponent, so bindings find their source as soon as the XAML
			// creates them.
			BindingContext = viewmodel;
			InitializeComponent();
		}
	}
}
