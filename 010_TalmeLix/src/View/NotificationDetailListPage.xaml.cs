/*
 * Xamarin.Forms page whose constructor takes its view model and makes it the binding context
 * before loading the compiled XAML.
 */
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class NotificationDetailListPage : ContentPage
	{
		public NotificationDetailListPage( NotificationDetailListViewModel viewmodel )
		{

			BindingContext = viewmodel;
			InitializeComponent();
		}
	}
}
