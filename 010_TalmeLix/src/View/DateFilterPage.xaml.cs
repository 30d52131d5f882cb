/*
 * Code-behind for a compiled XAML page whose bindings read from the DateFilterViewModel passed to
 * its constructor.
 */
using Xam.MVVM;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateFilterPage : Xamarin.Forms.ContentPage
    {
        public DateFilterPage(DateFilterViewModel viewmodel)
        {

            // Set before InitializeComponent, so XAML bindings find the view model as they are
            // created.
            BindingContext = viewmodel;
            InitializeComponent();
        }
    }
}
