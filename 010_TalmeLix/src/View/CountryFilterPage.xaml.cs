/*
 * Compiled-XAML page that uses the supplied country filter view model as its binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryFilterPage : ContentPage
    {
        public CountryFilterPage(TalmeLix.ViewModel.CountryFilterViewModel viewmodel)
        {
            // Set before InitializeComponent, so elements built from the XAML inherit the view
            // model.
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
