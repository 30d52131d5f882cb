/*
 * Code-behind for a Xamarin.Forms content view whose layout is compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePhoneNumberView : ContentView
    {
        public ChangePhoneNumberView()
        {
            // Builds the XAML-defined elements, which must exist before anything uses them.
            InitializeComponent();
        }
    }
}
