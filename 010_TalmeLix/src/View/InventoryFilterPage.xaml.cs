/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InventoryFilterPage : ContentPage
	{
		public InventoryFilterPage()
		{
			// Builds the controls declared in this page's XAML.
			InitializeComponent();
		}
	}
}
