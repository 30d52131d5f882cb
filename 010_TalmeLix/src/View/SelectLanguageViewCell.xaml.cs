/*
 * Code-behind for a compiled-XAML list cell built on CustomSelectionViewCell.
 */
using Xam.Controls;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLanguageViewCell : CustomSelectionViewCell
    {
        public SelectLanguageViewCell()
        {
            // Builds the cell's XAML content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
