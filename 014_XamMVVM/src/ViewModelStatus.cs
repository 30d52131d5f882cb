using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Load state of a page: loading (success, not loaded), loaded, no data, or error (not success).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ViewModelStatus : ObservableObject
    {
        bool _IsSuccess = true;
        bool _IsLoaded;
        bool _HasNoData;
        string _ErrorMessage;

        public ViewModelStatus(string pageName)
        {
            PageName = pageName;
        }

        public string PageName { get; }

        public bool IsSuccess
        {
            get { return _IsSuccess; }
            set { SetProperty(ref _IsSuccess, value); }
        }

        public bool IsLoaded
        {
            get { return _IsLoaded; }
            set { SetProperty(ref _IsLoaded, value); }
        }

        public bool HasNoData
        {
            get { return _HasNoData; }
            set { SetProperty(ref _HasNoData, value); }
        }

        /// <summary>
        /// Setting a message marks the status as failed.
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { SetProperty(ref _ErrorMessage, value, () => { if (!string.IsNullOrEmpty(value)) IsSuccess = false; }); }
        }
    }
}
