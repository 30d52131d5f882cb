/*
 * Displays a XAML-defined page bound to the view model its caller supplies.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryOrderedOutPage : ContentPage {
        public InventoryOrderedOutPage(ViewModel.InventoryOrderedOutViewModel viewmodel) {
            // Set before InitializeComponent, so XAML-built child elements inherit this context as
            // they are added.
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
