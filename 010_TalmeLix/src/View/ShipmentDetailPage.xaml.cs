/*
 * Compiled XAML page that takes its view model from the caller and uses it as its binding context.
 */
using TalmeLix.ViewModel;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailPage
    {
        public ShipmentDetailPage(ShipmentDetailViewModel viewmodel)
        {
            // Assigned before InitializeComponent so XAML bindings see the view model while the
            // page loads.
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
