/*
 * Code-behind for a compiled-XAML content view; construction only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Controls;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegInfoView : ContentView
    {
        public LegInfoView()
        {
            // Builds the view's elements from its XAML; named children stay null until this runs.
            InitializeComponent();
        }
    }
}
