/*
 * Code-behind for a compiled XAML content view whose constructor only loads its markup.
 */
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegInfoView : ContentView
    {
#region Lifecycle
        public LegInfoView()
        {
            // Builds the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
#endregion
    }
}
