/*
 * Code-behind for a view cell whose layout is declared in XAML compiled at build time.
 */
using Xam.Controls;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentActivitiesCommentViewCell : CustomSelectionViewCell
    {
        public ShipmentActivitiesCommentViewCell()
        {
            // Builds the controls declared in the matching XAML; without this call the cell has no
            // content.
            InitializeComponent();
        }
    }
}
