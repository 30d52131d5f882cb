/*
 * Switches the slide between "Landscape" and "Portrait" visual states on each size change,
 * applying the state to the stack, the grid and the grid's children.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xam.Plugin.SimpleAppIntro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckboxSlideView : ContentView
    {
        public CheckboxSlideView()
        {
            InitializeComponent();
            SizeChanged += (sender, args) => 
            {
                // A square view, where Width equals Height, counts as Portrait.
                var state = (Width > Height) ? "Landscape" : "Portrait";
                VisualStateManager.GoToState(mainStack, state);
                VisualStateManager.GoToState(mainGrid, state);
                // Only the grid's direct children get the state; nested elements keep theirs.
                foreach (var child in mainGrid.Children)
                {
                    VisualStateManager.GoToState(child, state);
                }
            };
        }
    }
}
