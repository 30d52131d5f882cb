/*
 * Code-behind for a reusable Xamarin.Forms view whose layout is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentFilterView : ContentView {

        public ShipmentFilterView() {
            // Without this call the elements declared in XAML are never created.
            this.InitializeComponent();
        }
    }
}
