/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time and loaded on
 * construction.
 */
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailActivitiesView : ContentView
    {
        public ShipmentDetailActivitiesView()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
