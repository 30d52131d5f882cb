/*
 * Code-behind for a Xamarin.Forms content view whose layout lives in its paired, precompiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Xam.Controls;

using TalmeLix.ViewModel;

using TalmeLix.Helpers;

using TalmeLix.Controls;
using Xam.MVVM;
using TalmeLix.Resources;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationListView : ContentView
	{
		public NotificationListView ()
		{
			// Builds the XAML-declared child elements, so this must run before any of them are
			// used.
			InitializeComponent ();
		}
	}
}
