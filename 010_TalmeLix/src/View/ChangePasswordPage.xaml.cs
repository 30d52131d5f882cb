/*
 * Code-behind for the change-password page; the constructor only builds the XAML-compiled layout
 * and adds no logic of its own.
 */
using Xam.MVVM;
using TalmeLix.Resources;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            InitializeComponent();
        }
    }
}
