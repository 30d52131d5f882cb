/*
 * Popup page that answers its bound view model's confirmation with false when the back button is
 * pressed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmPopupPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		public ConfirmPopupPage()
		{
			InitializeComponent();
		}

		protected override bool OnBackButtonPressed()
		{
			((ViewModel.ConfirmPopupViewModel)this.BindingContext)?.Config?.SetResult(false);
			base.OnBackButtonPressed();
			return false;
		}
	}
}
