/*
 * Code-behind for a content view whose layout is defined in XAML and compiled at build time.
 */
namespace TalmeLix.View
{
    using Xam.MVVM;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailAttachmentsView : ContentView
    {
        // Constructor
        public ShipmentDetailAttachmentsView()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
