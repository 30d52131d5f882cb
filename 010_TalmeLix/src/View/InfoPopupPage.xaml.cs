/*
 * A popup page whose content is declared in XAML compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPopupPage : PopupPage
    {
        public InfoPopupPage()
        {
            // Loads the controls declared in the page's XAML.
            InitializeComponent ();
        }
    }
}
