/*
 * Code-behind for a view cell whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceFilterViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public InvoiceFilterViewCell()
        {
            // Loads the paired XAML; without this call the cell has no content.
            InitializeComponent();
        }
    }
}
