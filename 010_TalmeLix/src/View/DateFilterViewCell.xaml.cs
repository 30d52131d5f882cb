/*
 * Code-behind for a compiled-XAML cell based on CustomSelectionViewCell, whose layout comes from
 * its paired XAML.
 */
using Xam.Controls;

using Xamarin.Forms;          
using Xamarin.Forms.Xaml;
using Xam.MVVM;

namespace TalmeLix.View
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateFilterViewCell : CustomSelectionViewCell
    {
        public DateFilterViewCell()
        {
            // Builds the XAML-defined content; it must run before that content is used.
            InitializeComponent();
        }
    }
}
