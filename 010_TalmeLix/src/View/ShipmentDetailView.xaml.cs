/*
 * Code-behind for a XAML-compiled content view; its constructor only loads the markup-defined
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailView : ContentView
    {
        public ShipmentDetailView()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
