/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceListPage : ContentPage
    {
        public InvoiceListPage()
        {
            // Builds the XAML-declared elements; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
