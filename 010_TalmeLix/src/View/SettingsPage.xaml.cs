/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage {
        public SettingsPage() {
            // Builds the XAML-defined controls; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
