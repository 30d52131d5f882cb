/*
 * Backs a confirmation popup with confirm, cancel and link commands. Confirm and Cancel report
 * true or false through the ConfirmPopupConfig's Confirmed event and then pop the popup, so a
 * caller learns the answer by subscribing to that event. The config holds the title, the
 * mustache-formatted message and the button texts; it is either built from a title and message or
 * passed in whole.
 */
using System.Windows.Input;
using TalmeLix.Resources;
using Xamarin.Forms;
using System;

namespace TalmeLix.ViewModel
{
    public class ConfirmPopupViewModel : Xam.MVVM.BaseViewModel
    {
        /// <summary>
        /// Wraps the plain message in MustacheText; the button texts keep the config's default OK
        /// and Cancel texts.
        /// </summary>
        public ConfirmPopupViewModel(string title, string message)
        {
            Config = new ConfirmPopupConfig
            {
                Title = title,
                Message = new MustacheText(message)
            };

            Cancel = new Command(OnCancel);
            Confirm = new Command(OnConfirm);
            OpenLink = new Command(OnOpenLink);
        }

        public ConfirmPopupViewModel(ConfirmPopupConfig config)
        {
            Config = config;
            Cancel = new Command(OnCancel);
            Confirm = new Command(OnConfirm);
            OpenLink = new Command(OnOpenLink);
        }

        public ICommand Cancel { get; private set; }

        public ICommand Confirm { get; private set; }

        public ICommand OpenLink { get; private set; }

        protected override string PageName => "confirm";

        public ConfirmPopupConfig Config { get; }

        private void OnCancel()
        {
            // The result is raised before closing, so subscribers get it even when the busy gate
            // makes CloseDialog return without popping.
            Config.SetResult(false);
            CloseDialog();
        }

        private void OnConfirm()
        {
            Config.SetResult(true);
            CloseDialog();
        }

        /// <summary>
        /// Opens the url on IOS and handles ot not on Android
        /// </summary>
        private void OnOpenLink()
        {
            // Acts only on iOS and only when the message has a link command; in every other case
            // the tap does nothing.
            if (Device.RuntimePlatform != Device.iOS || Config?.Message?.LinkCommand == null)
            {
                return; 
            }

            // CanExecute and Execute get the same parameter that the message carries.
            if (Config.Message.LinkCommand.CanExecute(Config.Message.LinkCommandParameter))
            {
                Config.Message.LinkCommand.Execute(Config.Message.LinkCommandParameter);
            }
        }

        private void CloseDialog()
        {
            // Busy gate so that a second tap while the pop is running does not pop again.
            if (!TrySetIsBusy())
                return;
            try
            {
                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Custom confirm actions to be handled for each message (requested, declined, answered questions...)
    /// </summary>
    public class ConfirmPopupConfig
    {
        public string Title { get; set; }


        public MustacheText Message { get; set; }

        /// <summary>
        /// Default button texts come from the resources and can be set for each popup.
        /// </summary>
        public string ConfirmText { get; set; } = AppResources.button_ok;

        public string CancelText { get; set; } = AppResources.button_cancel;

        public event EventHandler<bool> Confirmed;

        public bool CloseWhenBackgroundIsClicked { get; set; }

        public void SetResult(bool result)
        {
            // With no subscribers nothing happens; each call raises the event once with the given
            // result.
            Confirmed?.Invoke(this, result);
        }
    }
}
