/*
 * Xamarin.Forms page that loads its XAML layout and shows a caller-supplied title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCountryPage : ContentPage
    {

        public SelectCountryPage(string title)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which assigns the XAML-named titleView field.
            titleView.Title = title;
        }
    }
}
