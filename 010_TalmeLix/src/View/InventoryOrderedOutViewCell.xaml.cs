/*
 * Code-behind for a compiled XAML cell; constructing it just loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InventoryOrderedOutViewCell
	{
		public InventoryOrderedOutViewCell ()
		{
			// Must run first so the XAML-defined layout exists.
			InitializeComponent ();
		}
	}
}
