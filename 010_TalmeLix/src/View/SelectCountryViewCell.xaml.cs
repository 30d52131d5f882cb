/*
 * Code-behind for a list cell whose layout comes from compiled XAML, built on a custom selection
 * cell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCountryViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public SelectCountryViewCell()
        {
            // Builds the child elements declared in the paired XAML; without this call the cell
            // shows nothing.
            InitializeComponent();
        }
    }
}
