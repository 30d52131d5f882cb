/*
 * Map page whose XAML binds to the given view model, which is set as BindingContext before the
 * XAML loads.
 */
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailMapPage : ContentPage
    {
        public ShipmentDetailMapPage(ShipmentDetailMapViewModel viewmodel)
        {
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
