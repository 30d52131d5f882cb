/*
 * Declares a list cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Controls;
using Xam.MVVM;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InvoiceListViewCell : CustomSelectionViewCell {

		public InvoiceListViewCell() {
			// Builds the views declared in the XAML, which named elements need before use.
			InitializeComponent();
		}
	}
}
