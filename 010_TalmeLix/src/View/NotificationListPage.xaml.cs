/*
 * Code-behind for a XAML content page whose markup is compiled at build time; the constructor only
 * builds the declared layout.
 */
using System.CodeDom.Compiler;
using TalmeLix.Resources;
using TalmeLix.ViewModel;
using Xam.Controls;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage {

        public NotificationsPage() {
            // Without this call the controls declared in the XAML are never created, so the page
            // would show empty.
            this.InitializeComponent();
        }
    }
}
