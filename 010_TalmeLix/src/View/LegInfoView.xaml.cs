/*
 * Code-behind for a Xamarin.Forms view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegInfoView : ContentView
    {
        /// <summary>
        /// Builds the content declared in the XAML.
        /// </summary>
        public LegInfoView() => InitializeComponent();
    }
}
