/*
 * Code-behind for a ContentView whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : ContentView
    {
        public ProfileView()
        {
            // Builds the XAML-declared elements; named elements can only be used after this call.
            InitializeComponent();
        }
    }
}
