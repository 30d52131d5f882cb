/*
 * Shows a XAML-compiled page whose bindings read from the attachment view model supplied by the
 * caller.
 */
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailAttachmentPage : ContentPage
    {
        public ShipmentDetailAttachmentPage(AttachmentViewModel viewmodel)
        {
            // Set before InitializeComponent, so the bindings resolve against this view model as
            // soon as the XAML loads.
            BindingContext = viewmodel;
            
            InitializeComponent();
        }
    }
}
