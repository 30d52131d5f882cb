/*
 * Code-behind for a Xamarin.Forms content view defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLanguageView : ContentView
    {
        public SelectLanguageView()
        {
            // Builds the XAML-declared controls; named elements are null before this.
            InitializeComponent();
        }
    }
}
