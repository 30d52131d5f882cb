/*
 * Code-behind for a Xamarin.Forms content view whose layout is compiled from XAML at build time.
 */
using TalmeLix.Resources;
using TalmeLix.ViewModel;
using System.Reactive.Linq;
using Xam.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceListView : ContentView
    {

        public InvoiceListView()
        {
            // Builds the XAML-defined layout; named elements are unset until this call.
            InitializeComponent();
        }

    }
}
