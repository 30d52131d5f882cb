/*
 * Content view whose layout is loaded from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InventoryStockLotsView : ContentView
	{
		public InventoryStockLotsView()
		{
			// Builds the XAML-declared controls before any of them are used.
			InitializeComponent();
		}
	}
}
