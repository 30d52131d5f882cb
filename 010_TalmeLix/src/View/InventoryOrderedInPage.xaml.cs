/*
 * Code-behind for a compiled XAML page that receives its view model through the constructor and
 * binds to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryOrderedInPage : ContentPage
    {
        public InventoryOrderedInPage(ViewModel.InventoryOrderedInViewModel viewmodel)
        {
            // Set before InitializeComponent, so bindings created while the XAML loads already
            // have the view model.
            BindingContext = viewmodel;

            InitializeComponent();
        }
    }
}
