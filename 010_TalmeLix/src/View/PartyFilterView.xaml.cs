/*
 * Code-behind for a XAML-defined content view whose constructor loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartyFilterView : ContentView
    {
        public PartyFilterView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
