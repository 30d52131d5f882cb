/*
 * Code-behind for a compiled XAML content view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationDetailListView : ContentView
	{
		public NotificationDetailListView ()
		{
			// Without this call, none of the XAML-declared content appears.
			InitializeComponent ();
		}
	}
}
