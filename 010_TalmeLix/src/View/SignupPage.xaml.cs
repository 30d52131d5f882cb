/*
 * A Xamarin.Forms content page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    using TalmeLix.ViewModel;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupPage : ContentPage
    {
        public SignupPage()
        {
            // Builds the XAML-declared controls; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
