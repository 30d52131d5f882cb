/*
 * Xamarin.Forms page for shipment products that binds to the view model handed to its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.MVVM;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailProductsPage : ContentPage
    {
        public ShipmentDetailProductsPage(ViewModel.ShipmentDetailProductsViewModel viewmodel)
        {
            // Assigned before InitializeComponent, so bindings built from the XAML find this
            // context already set.
            BindingContext = viewmodel;
            
            InitializeComponent();
        }
    }
}
