/*
 * Code-behind for a XAML-defined cell deriving from CustomSelectionViewCell, with its XAML
 * compiled at build time.
 */
using Xam.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentPartiesViewCell : CustomSelectionViewCell
    {
        public ShipmentPartiesViewCell()
        {
            // Builds the elements declared in the companion XAML; without this call the cell shows
            // no content.
            InitializeComponent();
        }
    }
}
