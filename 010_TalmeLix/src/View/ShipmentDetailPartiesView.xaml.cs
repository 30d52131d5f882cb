/*
 * Xamarin.Forms content view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailPartiesView : ContentView
    {
        public ShipmentDetailPartiesView()
        {
            // Builds the XAML-declared content; without it the view stays empty.
            InitializeComponent();
        }
    }
}
