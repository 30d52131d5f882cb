/*
 * Code-behind for a compiled XAML content view whose constructor only builds the markup-defined
 * interface.
 */
using TalmeLix.ViewModel;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryListView : ContentView
    {
        public InventoryListView()
        {
            // Builds the view from its XAML, so named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
