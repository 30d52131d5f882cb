/*
 * Code-behind for a Xamarin.Forms page; its constructor only builds the compiled XAML layout.
 */
using System.Reactive.Linq;
using TalmeLix.ViewModel;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalmeLix.Resources;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPage : ContentPage
    {
        public WebPage()
        {
            // Creates the elements declared in XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
