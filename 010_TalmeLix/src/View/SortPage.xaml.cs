/*
 * Builds a compiled XAML page and shows the caption given to its constructor in its title view.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortPage : ContentPage
    {
        #region Constructors
        public SortPage(string title)
        {
            InitializeComponent();
            // titleView only exists once InitializeComponent has loaded the XAML.
            titleView.Title = title;
        }
        #endregion
    }
}
