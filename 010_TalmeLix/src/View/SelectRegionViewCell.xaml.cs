/*
 * Code-behind for a view cell whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectRegionViewCell
    {
        public SelectRegionViewCell ()
        {
            // Creates the controls declared in the paired XAML.
            InitializeComponent ();
        }
    }
}
