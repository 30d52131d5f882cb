/*
 * A Xamarin.Forms page for shipment attachments, compiled from XAML and bound to a caller-supplied
 * view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using TalmeLix.ViewModel;


namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShipmentDetailAttachmentsPage : ContentPage
	{
		public ShipmentDetailAttachmentsPage(ShipmentDetailAttachmentsViewModel viewmodel)
		{
            // Set before InitializeComponent, so XAML bindings find the view model as they are
            // created.
            this.BindingContext = viewmodel;
            this.InitializeComponent();
		}
	}
}
