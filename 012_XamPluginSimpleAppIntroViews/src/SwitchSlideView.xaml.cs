/*
 * Switches the view between "Landscape" and "Portrait" visual states on every size change,
 * applying the state to mainStack, mainGrid and each direct child of mainGrid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xam.Plugin.SimpleAppIntro.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchSlideView : ContentView{
        public SwitchSlideView() {
            InitializeComponent();

            this.SizeChanged += (sender, args) => {
                // A square size counts as Portrait, so 400 by 400 gives "Portrait".
                var state = this.Width > this.Height
                    ? "Landscape"
                    : "Portrait";

                VisualStateManager.GoToState(mainStack, state);
                VisualStateManager.GoToState(mainGrid, state);
                foreach (var child in mainGrid.Children) {
                    VisualStateManager.GoToState(child, state);
                }
            };
        }
    }
}
