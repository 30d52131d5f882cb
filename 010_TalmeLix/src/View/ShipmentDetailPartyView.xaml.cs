/*
 * A reusable Xamarin.Forms view whose layout is defined in compiled XAML and built when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailPartyView : ContentView
    {
        public ShipmentDetailPartyView()
        {
            // Creates the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
