/*
 * Content view whose XAML is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebView : ContentView
    {
        public WebView()
        {
            // Without this call, none of the XAML-declared children are created.
            InitializeComponent();
        }
    }
}
