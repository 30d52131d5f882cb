/*
 * Code-behind for a list cell whose layout is declared in its XAML and compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryStockLotsViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public InventoryStockLotsViewCell()
        {
            // Builds the cell's XAML-declared content, so without this call the cell would show
            // nothing.
            InitializeComponent();
        }
    }
}
