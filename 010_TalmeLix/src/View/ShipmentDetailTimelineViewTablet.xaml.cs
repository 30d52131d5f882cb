/*
 * Code-behind for a tablet content view whose layout is compiled from its paired XAML at build
 * time, with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalmeLix.ViewModel;
using Xam.MVVM;
using Xam.Controls;
using Xamarin.Forms.GoogleMaps;
using FFImageLoading.Forms.Args;

namespace TalmeLix.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentDetailTimelineViewTablet : ContentView {
        public ShipmentDetailTimelineViewTablet() {
            // Builds the controls declared in the XAML, so any named elements stay null until this
            // call has run.
            InitializeComponent();
        }
    }
}
