/*
 * Code-behind for a XAML-defined cell deriving from Xam.Controls.CustomSelectionViewCell, with its
 * markup compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentTimelineViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public ShipmentTimelineViewCell()
        {
            // Loads the cell's XAML layout; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
