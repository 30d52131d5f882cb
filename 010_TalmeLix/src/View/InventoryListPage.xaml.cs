using Xamarin.Forms;

namespace TalmeLix.View
{
    public partial class InventoryListPage : ContentPage
    {
        public InventoryListPage()
        {
            // Builds the XAML tree, which also creates the page's InventoryListViewModel binding
            // context.
            InitializeComponent();
        }
    }
}
