using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceFilterPage : Xamarin.Forms.ContentPage
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvoiceFilterPage"/> class.
        /// </summary>
        public InvoiceFilterPage()
        {
            // Builds the compiled XAML; its bindings such as PageAppearing and Cancel use a
            // BindingContext not set here.
            InitializeComponent();
        }

        #endregion
    }
}
