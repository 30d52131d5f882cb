/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceFilterView : ContentView
    {
        public InvoiceFilterView()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
