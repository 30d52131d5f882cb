/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time and loaded on
 * construction.
 */
namespace TalmeLix.View {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : global::Xamarin.Forms.ContentPage {

        public ForgotPasswordPage() {

            // Builds the page from its XAML, so this call must precede any access to its named
            // elements.
            this.InitializeComponent();
        }
    }
}
