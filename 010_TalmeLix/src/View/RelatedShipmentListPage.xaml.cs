/*
 * Xamarin.Forms page code-behind that receives its view model through the constructor and binds it
 * before building the XAML layout.
 */
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedShipmentListPage : ContentPage
    {
        public RelatedShipmentListPage(RelatedShipmentListViewModel viewmodel)
        {
            // Set before InitializeComponent so XAML bindings find the view model as they are
            // created.
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
