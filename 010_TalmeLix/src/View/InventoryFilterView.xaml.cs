/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InventoryFilterView : ContentView
	{
		public InventoryFilterView()
		{
			InitializeComponent();
		}
	}
}
