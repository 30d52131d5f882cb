/*
 * Code-behind for a list cell whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentActivitiesDocumentViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public ShipmentActivitiesDocumentViewCell()
        {
            // Builds the XAML-defined layout, so named elements are not set until this call
            // returns.
            InitializeComponent();
        }
    }
}
