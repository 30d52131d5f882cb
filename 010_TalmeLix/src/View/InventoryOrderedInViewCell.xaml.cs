/*
 * Defines a list cell whose layout comes from compiled XAML and which derives from
 * CustomSelectionViewCell.
 */
using Xam.Controls;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryOrderedInViewCell : CustomSelectionViewCell
    {
        public InventoryOrderedInViewCell()
        {
            // Builds the controls declared in the paired XAML, so it must run before any named
            // element is touched.
            InitializeComponent();
        }
    }
}
