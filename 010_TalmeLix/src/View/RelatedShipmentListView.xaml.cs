/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from build-time compiled XAML.
 */
namespace TalmeLix.View
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedShipmentListView : ContentView
    {
        public RelatedShipmentListView()
        {
            // Builds the XAML-declared children; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
