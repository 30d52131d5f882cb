/*
 * Xamarin.Forms page whose compiled XAML binds to the view model handed in by the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xam.MVVM;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryStockLotsPage : ContentPage
    {
        public InventoryStockLotsPage(ViewModel.InventoryStockLotsViewModel viewmodel)
        {
            // Set before InitializeComponent so the XAML bindings find the view model as soon as
            // they are created.
            this.BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
