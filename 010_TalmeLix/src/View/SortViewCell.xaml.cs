/*
 * A custom-selection list cell whose layout comes from compiled XAML; its runtime path only loads
 * the XAML, binding no named elements to fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SortViewCell : Xam.Controls.CustomSelectionViewCell
    {
        public SortViewCell()
        {
            InitializeComponent();
        }

        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SortViewCell));
        }
    }
}
