/*
 * Code-behind for a page whose layout comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentFilterPage : ContentPage
    {
        public ShipmentFilterPage()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
