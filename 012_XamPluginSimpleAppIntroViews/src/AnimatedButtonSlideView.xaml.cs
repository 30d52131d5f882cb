/*
 * Whenever its size changes, the slide puts mainStack, mainGrid and each child of mainGrid into a
 * "Landscape" or "Portrait" visual state, so that state setters can rearrange the layout for the
 * current orientation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xam.Plugin.SimpleAppIntro.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnimatedButtonSlideView : ContentView

    {
        public AnimatedButtonSlideView()
        {
            InitializeComponent();
            this.SizeChanged += (sender, args) =>
            {
                // A square size, or equal unset sizes, counts as Portrait.
                var state = this.Width > this.Height ? "Landscape" : "Portrait";

                VisualStateManager.GoToState(this.mainStack, state);

                VisualStateManager.GoToState(this.mainGrid, state);
                // GoToState changes only the element it is given, so each grid child needs its own
                // call.
                foreach (var child in this.mainGrid.Children)
                {
                    VisualStateManager.GoToState(child, state);
                }
            };
        }
    }
}
