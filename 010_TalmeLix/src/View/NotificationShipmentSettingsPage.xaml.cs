/*
 * Code-behind for a compiled XAML content page that only loads its markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xam.MVVM;
using TalmeLix.Resources;
using TalmeLix.ViewModel;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationShipmentSettingsPage : ContentPage
    {
        public NotificationShipmentSettingsPage()
        {
            // Any setup added here must follow this call, since named elements are null before it.
            InitializeComponent();
        }
    }
}
