/*
 * Code-behind that only loads this view's compiled XAML layout and adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailTimelineViewPhone : ContentView
    {
        public ShipmentDetailTimelineViewPhone()
        {
            InitializeComponent();
        }
    }
}
