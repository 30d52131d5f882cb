/*
 * Code-behind for a list cell that inherits from CustomSelectionViewCell and only loads its
 * compiled XAML.
 */
using TalmeLix.Controls;
using Xam.Controls;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentActivitiesDefaultViewCell : CustomSelectionViewCell
    {
        public ShipmentActivitiesDefaultViewCell()
        {
            // Builds the cell's XAML content; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
