/*
 * Code-behind for a plain content page; the constructor loads its compiled XAML layout.
 */
using TalmeLix.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePage
        : ContentPage
    {
        public MorePage()
        {
            InitializeComponent();
        }
    }
}
