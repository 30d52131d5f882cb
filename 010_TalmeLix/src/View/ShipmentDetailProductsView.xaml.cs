/*
 * Code-behind for a reusable Xamarin.Forms view whose content is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ShipmentDetailProductsView : ContentView
  {
    public ShipmentDetailProductsView()
    {
      InitializeComponent ();
    }
  }
}
