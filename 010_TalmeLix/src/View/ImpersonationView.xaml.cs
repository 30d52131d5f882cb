/*
 * Compiled XAML content view that builds its declared controls, then takes
 * `ImpersonationViewModel.Instance` as the binding context for its bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImpersonationView : ContentView
	{
		#region Constructors

		public ImpersonationView()
		{
			InitializeComponent();

			BindingContext = ViewModel.ImpersonationViewModel.Instance;
		}

		#endregion

	}
}
