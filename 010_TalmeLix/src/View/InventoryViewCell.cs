/*
 * A view cell whose XAML-defined layout is compiled at build time, built on
 * CustomSelectionViewCell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public InventoryViewCell()
        {
            // Builds the XAML-declared controls; they cannot be used before this call.
            InitializeComponent();
        }
    }
}
