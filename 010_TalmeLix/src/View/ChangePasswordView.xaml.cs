/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordView
    {
		public ChangePasswordView()
		{
			// Builds the XAML-declared controls; named elements are null before this runs.
			InitializeComponent();
		}
	}
}
