/*
 * Code-behind that loads the view's compiled XAML, then sets the item template for the invoice
 * line list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InvoiceDetailView : ContentView
	{
		public InvoiceDetailView()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the assignment acts on the view already loaded
			// from XAML.
			InvoiceLines.ItemTemplate = InvoiceLineTemplate;
		}
	}
}
