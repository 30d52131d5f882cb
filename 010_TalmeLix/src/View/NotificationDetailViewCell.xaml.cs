/*
 * Xamarin.Forms list cell whose layout is compiled from XAML at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailViewCell : ViewCell
    {
		public NotificationDetailViewCell()
		{
			// Creates the views declared in XAML.
			InitializeComponent ();
		}
	}
}
