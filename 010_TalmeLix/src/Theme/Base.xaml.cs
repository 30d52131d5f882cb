/*
 * Resource dictionary compiled from XAML, with its entries loaded at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.Theme
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class Base : ResourceDictionary
  {
    public Base()
    {
      // Loads the XAML-declared entries into this dictionary.
      InitializeComponent();
    }
  }
}
