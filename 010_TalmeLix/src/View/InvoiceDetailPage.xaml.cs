/*
 * Code-behind for a compiled XAML page that uses the supplied invoice detail view model as its
 * binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using Xam.MVVM;

using TalmeLix.ViewModel;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InvoiceDetailPage : ContentPage
	{
        public InvoiceDetailPage (InvoiceDetailViewModel viewmodel)
		{
            // The view model is set before InitializeComponent, so the XAML bindings already have
            // it when the layout is built.
            BindingContext = viewmodel;
            InitializeComponent();
        }
	}
}
