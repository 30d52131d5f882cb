/*
 * Shows a compiled-XAML content page whose binding context is the InventoryDetailViewModel passed
 * in by the caller.
 */
using TalmeLix.Controls;
using TalmeLix.Resources;
using TalmeLix.ViewModel;
using Xam.Controls;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class InventoryDetailPage : ContentPage
	{
		public InventoryDetailPage(InventoryDetailViewModel viewmodel)
        {
            // This is set before InitializeComponent, so the elements it builds inherit the view
            // model as they are added to the page.
            this.BindingContext = viewmodel;
			InitializeComponent();
        }
	}
}
