/*
 * Code-behind for a list cell whose layout is declared in its paired XAML and compiled at build
 * time.
 */
using Xamarin.Forms;

namespace TalmeLix.View
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ShipmentAttachmentsViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public ShipmentAttachmentsViewCell()
        {
            // Loads the XAML-declared content; without this call the cell's content is never
            // created.
            InitializeComponent();
        }
    }
}
