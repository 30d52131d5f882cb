/*
 * Builds a compiled XAML page whose bindings read from the shipment timeline view model passed to
 * its constructor.
 */
namespace TalmeLix.View
{
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.Xaml;
    using ViewModel;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailTimelinePage : ContentPage
    {
        public ShipmentDetailTimelinePage(ShipmentDetailTimelineViewModel viewModel)
        {
            // The binding context is set before the XAML loads, so each binding resolves against
            // the view model as it is created.
            BindingContext = viewModel;
            InitializeComponent();
        }
    }
}
