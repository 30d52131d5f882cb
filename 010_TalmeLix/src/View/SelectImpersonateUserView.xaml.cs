/*
 * Code-behind for a XAML view that only builds its compiled markup.
 */
using System.Reactive.Linq;
using Xam.Controls;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectImpersonateUserView : ContentView
    {
        public SelectImpersonateUserView ()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent ();
		}
    }
}
