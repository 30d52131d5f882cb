/*
 * Code-behind for a XAML-defined Xamarin.Forms content view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    public partial class MoreView : ContentView
    {
        public MoreView()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
