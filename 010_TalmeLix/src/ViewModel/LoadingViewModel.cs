/*
 * Backs a loading indicator page that shows an optional message. Its PageAppearing command sets
 * the status bar color and marks the page loaded, and any exception is stored in the page status
 * rather than thrown.
 */
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class LoadingViewModel : BaseViewModel
    {
        string _Message;

        public LoadingViewModel(string message = null)
        {
            Message = message;
            PageAppearing = new Command(OnPageAppearing);
        }

        public string Message { get => _Message; set => SetProperty(ref _Message, value); }

        public ICommand PageAppearing { get; private set; }

		protected override string PageName => "loading-indicator";

		void OnPageAppearing()
		{
            // If setup threw on an earlier appearance, the status is not loaded yet, so setup is
            // tried again.
            if (Status.IsLoaded)
            {
                return;
            }

			try
			{
				DependencyService.Get<IStatusBar>()?.SetColor("#ffffff");
				SetStatus(true);
			}
			catch (System.Exception ex)
			{
				ViewModelHelper.SetExceptionStatus(Status, ex);
			}
		}
    }
}
