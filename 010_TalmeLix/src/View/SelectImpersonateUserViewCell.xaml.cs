/*
 * Code-behind for a list cell compiled from XAML, deriving from CustomSelectionViewCell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectImpersonateUserViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public SelectImpersonateUserViewCell()
        {
            // Loads the XAML-declared layout, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
