/*
 * Xamarin.Forms page whose compiled XAML layout binds to the view model handed to its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalmeLix.ViewModel;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegInfoPage : ContentPage
    {
        public LegInfoPage(LegInfoViewModel viewmodel)
        {
            // Setting this before InitializeComponent lets XAML bindings find the view model as
            // soon as they are created.
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
