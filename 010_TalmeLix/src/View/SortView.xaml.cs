/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortView: ContentView {
        public SortView() {
            // Builds the XAML-declared controls; they don't exist before this call.
            InitializeComponent();
        }
    }
}
