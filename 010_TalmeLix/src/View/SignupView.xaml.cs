/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xam.Controls;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupView : ContentView
    {
        public SignupView()
        {
            // Builds the elements declared in XAML; named children stay null until this runs.
            InitializeComponent();
        }
    }
}
