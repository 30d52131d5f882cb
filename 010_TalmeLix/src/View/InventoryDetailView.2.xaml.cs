/*
 * Constructs a Xamarin.Forms content view whose XAML markup is compiled ahead of time and loaded
 * on construction.
 */
#pragma warning disable 108 // new keyword hiding

namespace TalmeLix.View
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class InventoryDetailView : global::Xamarin.Forms.ContentView
	{
		public InventoryDetailView ()
		{
			// Builds the children declared in the XAML; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
