/*
 * Code-behind for the main page, a CustomBottomTabbedPage whose layout comes from its compiled
 * XAML.
 */
using TalmeLix.Controls;
using TalmeLix.ViewModel;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage
        : CustomBottomTabbedPage
    {
        #region Constructors

        public MainPage()
        {
            // Loads the XAML-defined content; named elements exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
