/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryListPage : ContentPage
    {
        public InventoryListPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
