/*
 * Builds a compiled-XAML page whose titleView displays the title and subtitle given to the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectRegionPage : ContentPage
    {
        public SelectRegionPage(string title, string subtitle)
        {
            // The XAML must load before titleView exists, so both assignments follow this call.
            InitializeComponent();
            titleView.Title = title;
            titleView.Subtitle = subtitle;
        }
    }
}
