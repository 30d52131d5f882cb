/*
 * Code-behind for an expandable view cell whose layout comes from compiled XAML.
 */
using Xam.Controls;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentProductsViewCell : ExpandableViewCell
    {
        public ShipmentProductsViewCell()
        {
            // Builds the XAML-defined child views; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
