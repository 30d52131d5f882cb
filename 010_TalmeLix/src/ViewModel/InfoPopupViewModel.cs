/*
 * Backs a simple information popup that shows a title and a templated message and can be closed or
 * follow a link embedded in the message. Callers either pass a full InfoPopupConfig or just a
 * title and message, in which case the remaining options keep their defaults.
 */
using System.Windows.Input;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class InfoPopupViewModel : BaseViewModel
    {
        #region Constructors

        public InfoPopupViewModel(InfoPopupConfig config)
        {
            Config = config;
            Close = new Command(OnClose);
            OpenLink = new Command(OnOpenLink);
        }

        public InfoPopupViewModel(string title, MustacheText message)
        {
            // Built this way the popup closes on a background tap and uses the localized OK label.
            Config = new InfoPopupConfig
            {
                Title = title,
                Message = message
            };

            Close = new Command(OnClose);
            OpenLink = new Command(OnOpenLink);
        }

        #endregion

        #region Properties

        public InfoPopupConfig Config { get; private set; }

        public ICommand Close { get; private set; }

        public ICommand OpenLink { get; private set; }

        protected override string PageName => "info";

        #endregion

        #region Control Events

        private void OnClose()
        {
            // The busy guard stops repeated taps from popping the page more than once.
            if (!TrySetIsBusy()) return;
            try
            {
                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnOpenLink()
        {
            // Link taps are acted on here only on iOS; on other platforms this command does
            // nothing.
            if (Device.RuntimePlatform != Device.iOS) return;

            if (Config?.Message?.LinkCommand == null) return;

            // The message's own command decides whether the link is currently usable, and receives
            // the message's parameter.
            if (Config.Message.LinkCommand.CanExecute(Config.Message.LinkCommandParameter))
            {
                Config.Message.LinkCommand.Execute(Config.Message.LinkCommandParameter);
            }
        }

        #endregion
    }

    public class InfoPopupConfig
    {
        public string Title { get; set; }
        public MustacheText Message { get; set; }
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        /// <summary>
        /// The default label is read from the localized resources when each config is created.
        /// </summary>
        public string OkText { get; set; } = AppResources.button_ok;
    }
}
