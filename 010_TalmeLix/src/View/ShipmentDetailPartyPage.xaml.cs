/*
 * Xamarin.Forms page whose compiled XAML binds to a view model handed in by the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailPartyPage : ContentPage
    {
        public ShipmentDetailPartyPage(ViewModel.ShipmentDetailPartyViewModel viewmodel)
        {
            // Assigned before InitializeComponent so bindings find their source as the XAML loads.
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
