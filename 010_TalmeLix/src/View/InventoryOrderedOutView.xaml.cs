/*
 * Code-behind for a XAML content view whose markup is compiled at build time and loaded by its
 * constructor.
 */
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryOrderedOutView : ContentView
    {
        public InventoryOrderedOutView()
        {
            InitializeComponent();
        }
    }
}
