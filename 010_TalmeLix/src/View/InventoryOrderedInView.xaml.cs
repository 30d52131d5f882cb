/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryOrderedInView : ContentView
    {
        public InventoryOrderedInView()
        {
            // Builds the elements declared in the XAML; they are not available before this call.
            InitializeComponent();
        }
    }
}
