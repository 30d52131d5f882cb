/*
 * Tablet list cell with custom selection whose layout comes from compiled XAML; a runtime path
 * instead loads the XAML and binds four named elements to fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Controls;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentViewCellTablet : CustomSelectionViewCell
    {
        public ShipmentViewCellTablet()
        {
            InitializeComponent();
        }

        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ShipmentViewCellTablet));
            // Lookups follow LoadFromXaml because the names exist only after loading.
            Reference1 = this.FindByName<StackLayout>("Reference1");
            Reference2 = this.FindByName<StackLayout>("Reference2");
        	Separator = this.FindByName<Xam.Controls.SeparatorLine>("Separator");
            Favourite = this.FindByName<StackLayout>("Favourite");
        }
    }
}
