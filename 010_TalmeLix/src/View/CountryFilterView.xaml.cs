/*
 * Code-behind for a reusable content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryFilterView : ContentView
    {
        public CountryFilterView()
        {
            // Builds the view's controls from that markup.
            InitializeComponent();
        }
    }
}
