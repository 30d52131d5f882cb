/*
 * Code-behind for a content view whose layout is declared in build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentFilterView : ContentView
    {
        public ShipmentFilterView()
        {
            // Builds the XAML-declared elements; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
