/*
 * Compiled-XAML content view whose constructor only builds its markup-defined layout.
 */
namespace TalmeLix.View {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentView : ContentView {
        public AttachmentView() {
            // Creates the children declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
