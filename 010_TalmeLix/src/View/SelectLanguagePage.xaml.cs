/*
 * Builds a compiled-XAML page and shows the caller's title and subtitle strings in its titleView
 * element.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLanguagePage : ContentPage
    {
        public SelectLanguagePage(string title, string subtitle)
        {
            // This runs first because titleView stays null until the XAML loads.
            InitializeComponent();
            titleView.Title = title;
            titleView.Subtitle = subtitle;
        }
    }
}
