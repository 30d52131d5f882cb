/*
 * Code-behind for a Xamarin.Forms page with no logic of its own, whose XAML is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalmeLix.View;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePhoneNumberPage : ContentPage
    {
        public ChangePhoneNumberPage()
        {
            // Creates the XAML-declared controls; their generated fields stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
