/*
 * Code-behind that only loads its compiled XAML layout; it adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationShipmentSettingsView : ContentView
    {
        public NotificationShipmentSettingsView()
        {
            InitializeComponent();
        }
    }
}
