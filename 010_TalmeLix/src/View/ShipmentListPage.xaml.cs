/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentListPage : ContentPage
    {
        public ShipmentListPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
