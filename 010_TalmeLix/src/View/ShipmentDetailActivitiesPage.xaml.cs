/*
 * Shows a compiled XAML page bound to the shipment activities view model it is given.
 */
namespace TalmeLix.View
{
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ShipmentDetailActivitiesPage : global::Xamarin.Forms.ContentPage
	{
		public ShipmentDetailActivitiesPage(TalmeLix.ViewModel.ShipmentDetailActivitiesViewModel viewmodel)
		{
			// Assigned before InitializeComponent, so elements inherit it as XAML builds them.
			this.BindingContext = viewmodel;
			InitializeComponent();
		}
	}
}
