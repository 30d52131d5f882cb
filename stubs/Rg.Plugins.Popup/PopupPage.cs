// Stand-in for Rg.Plugins.Popup: PopupPage, a page shown above the current page on the popup stack.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>False lets the back button close the popup; true keeps it open.</summary>
        protected override bool OnBackButtonPressed() => false;
    }
}
