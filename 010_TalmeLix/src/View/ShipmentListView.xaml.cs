/*
 * Code-behind for a Xamarin.Forms view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentListView : ContentView
    {
        public ShipmentListView()
        {
            // Loads the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
