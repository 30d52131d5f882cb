/*
 * Code-behind for a compiled XAML content page whose constructor only loads its markup.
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
    public partial class NotificationSettingsPage : ContentPage
    {
        public NotificationSettingsPage()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
