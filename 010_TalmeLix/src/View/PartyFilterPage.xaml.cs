/*
 * Shows a compiled XAML page whose bindings resolve against a party filter view model supplied by
 * the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalmeLix.ViewModel;

using System.Reactive.Linq;

using Xam;
using Xam.MVVM;
using FFImageLoading.Forms;
using Lottie.Forms;
using Rg.Plugins.Popup.Pages;




namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PartyFilterPage : ContentPage
	{
		public PartyFilterPage (PartyFilterViewModel viewmodel)
		{
			// Setting the context before loading the XAML lets bindings resolve against the view
			// model as they are created.
			BindingContext = viewmodel;
			InitializeComponent ();
		}
	}
}
