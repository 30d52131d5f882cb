using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectImpersonateUserPage : ContentPage
    {
        /// <summary>
        /// No BindingContext is set here; the close button's Cancel binding needs one.
        /// </summary>
        public SelectImpersonateUserPage()
        {
            // Named elements such as titleView stay null until this runs.
            InitializeComponent();
        }
    }
}
