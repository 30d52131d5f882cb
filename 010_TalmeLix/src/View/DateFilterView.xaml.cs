/*
 * Code-behind for a content view whose XAML is compiled at build time and loaded by its
 * constructor.
 */
using TalmeLix.Resources;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateFilterView
        : Xamarin.Forms.ContentView
    {
        public DateFilterView()
        {
            // Builds the controls declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
