/*
 * Code-behind for a reusable view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectCountryView : ContentView
	{
		public SelectCountryView()
		{
			// Builds the XAML-defined children before any are used.
			InitializeComponent();
		}
	}
}
