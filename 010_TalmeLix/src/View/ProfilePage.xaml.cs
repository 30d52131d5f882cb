/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfilePage : ContentPage
	{
		public ProfilePage()
		{
			// Builds the page's controls from its XAML.
			InitializeComponent();
		}
	}
}
