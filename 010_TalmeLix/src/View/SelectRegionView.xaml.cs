/*
 * Code-behind for a content view whose XAML is compiled at build time; its constructor only loads
 * that markup.
 */
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectRegionView : ContentView
    {
        public SelectRegionView()
        {
            // Builds the XAML-declared controls; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
