/*
 * Cell deriving from ExpandableViewCell, with its layout defined in compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceDetailViewCell : Xam.Controls.ExpandableViewCell
    {
        public InvoiceDetailViewCell()
        {
            // Builds the views declared in XAML; without this call the cell shows nothing.
            this.InitializeComponent();
        }
    }
}
