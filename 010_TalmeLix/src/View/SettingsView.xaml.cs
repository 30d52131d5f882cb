/*
 * Code-behind for a Xamarin.Forms ContentView whose XAML layout is compiled at build time.
 */
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView
    {
        public SettingsView()
        {
            // Builds the XAML-defined elements, so none exist before this call.
            InitializeComponent();
        }
    }
}
