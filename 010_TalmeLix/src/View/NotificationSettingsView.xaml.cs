/*
 * Code-behind for a Xamarin.Forms content view whose layout is compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationSettingsSwitchView : ContentView
    {
        public NotificationSettingsSwitchView()
        {
            // Builds the child elements declared in the paired XAML; without this call the view
            // stays empty.
            InitializeComponent();
        }
    }
}
