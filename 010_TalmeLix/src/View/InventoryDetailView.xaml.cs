/*
 * Code-behind for a XAML-defined Xamarin.Forms content view, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryDetailView : ContentView
    {
        public InventoryDetailView()
        {
            // Builds the XAML layout; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
