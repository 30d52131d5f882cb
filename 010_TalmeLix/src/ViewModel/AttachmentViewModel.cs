/*
 * Shows one document attachment: when the page appears it downloads the content by ticket, saves
 * it to a local file and exposes the file path through Uri. Only PDF, JPEG, JPG and PNG extensions
 * are downloaded for display; other types just set the loaded status. Download, delete and share
 * all use the same local name, which is a fixed temp name on Android and the ticket elsewhere.
 * Leaving the page deletes that file and clears Uri, so the next appearance downloads again.
 * Sharing downloads on demand when Uri is empty, then moves the file under FileName and hands it
 * to the platform share service.
 */
using static Api.Common.Sdk.BaseClient;
using Api.Common.Sdk;
using System;
using System.Net;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TalmeLix.Helpers;
using TalmeLix.Resources;
using TalmeLix.Services;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class AttachmentViewModel : BaseViewModel
    {
        #region Constants

        /// <summary>
        /// File name for the local copy on Android; other platforms name the copy after the ticket.
        /// </summary>
        public const string _TempFilename = "temp";

        #endregion

        #region Fields

        private IEnumerable<string> _References;
        private string _Uri;
        private string _Ticket;
        private string _FileName;
        private string _FileExtension;
        private string _DocumentType;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the document details and wires the page commands; references defaults to null
        /// when not given. The view is tracked under PageName as soon as the model is created.
        /// </summary>
        public AttachmentViewModel(
            string fileName,
            string fileExtension,
            string documentType,
            string ticket,
            IEnumerable<string> references = null)
        {
            _References = references;
            _Ticket = ticket;
            _DocumentType = documentType;
            _FileExtension = fileExtension;
            _FileName = fileName;

            PageAppearing = new Command(async () => await OnPageAppearingAsync());
            PageDisAppearing = new Command(async () => await OnPageDisAppearingAsync());
            Share = new Command(async () => await OnShareAsync());

            AnalyticsService.Instance?.TrackView(PageName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Path of the saved local copy, or null when nothing is stored. While it is set and the
        /// page is loaded, OnPageAppearingAsync skips downloading.
        /// </summary>
        public string Uri
        {
            get => _Uri;
            set => SetProperty(ref _Uri, value, 
                null, nameof(Uri));
        }

        public string FileName
        {
            get => _FileName;
            set => SetProperty(ref _FileName, value,
                null, nameof(FileName));
        }

        public string FileExtension
        {
            get => _FileExtension;
            set => SetProperty(ref _FileExtension, value,
                null, nameof(FileExtension));
        }

        public string DocumentType
        {
            get => _DocumentType;
            set => SetProperty(ref _DocumentType, value,
                null, nameof(DocumentType));
        }

        public string Ticket
        {
            get => _Ticket;
            set => SetProperty(ref _Ticket, value,
                null, nameof(Ticket));
        }

        public IEnumerable<string> References
        {
            get => _References;
            private set => SetProperty(ref _References, value,
                null, nameof(References));
        }

        public ICommand PageAppearing { get; private set; }

        public ICommand PageDisAppearing { get; private set; }

        public ICommand Share { get; private set; }

        protected override string PageName => "attachment";

        #endregion

        #region Methods

        /// <summary>
        /// Removes the local copy when the page goes away and clears Uri, so the next appearance
        /// downloads again. Without storage permission nothing is deleted and Uri keeps its value.
        /// </summary>
        private async Task OnPageDisAppearingAsync()
        {
            try
            {
                if (!await PermissionsService.CheckForStoragePermissionsAsync())
                {
                    return;
                }

                // Must use the same name DownloadStreamAsync saved under, or the copy would be
                // left on disk.
                await FileService.DeleteFileAsync(Device.RuntimePlatform == Device.Android ? _TempFilename : Ticket);
                Uri = null;
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
        }

        /// <summary>
        /// Downloads the document for display unless it is already loaded or another command holds
        /// the busy flag.
        /// </summary>
        private async Task OnPageAppearingAsync()
        {
            // Appearing can fire again when returning to the page, so a document still held
            // locally is not downloaded a second time.
            if (Status.IsLoaded && !string.IsNullOrEmpty(Uri))
            {
                return;
            }

            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                // && binds tighter than ||, so this is true for an empty extension or one ending
                // in none of the four types. For example, "docx" skips the download, while
                // "report.PDF" proceeds because the test ignores case.
                if (string.IsNullOrEmpty(FileExtension) ||
                    !FileExtension.EndsWith("pdf", StringComparison.OrdinalIgnoreCase) && 
                    !FileExtension.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase) && 
                    !FileExtension.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) &&
                    !FileExtension.EndsWith("png", StringComparison.OrdinalIgnoreCase))
                {
                    SetStatus(true, true, true);
                    return;
                }

                await DownloadStreamAsync();
                // The third status flag is true when no local file was produced, as when storage
                // permission was refused.
                SetStatus(true, true, string.IsNullOrEmpty(Uri));
            }
            catch (SecurityException ex)
            {
                // A message equal to this text, ignoring case, only marks the page loaded with
                // nothing to show; any other security failure sends the user to login.
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                }
                else
                {
                    await ViewModelHelper.NavigateToLoginAsync();
                }
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the document content by Ticket and saves it under the platform's local name,
        /// storing the returned path in Uri. Without storage permission it returns and leaves Uri
        /// unchanged. Null content raises a not-found ProcessException, which lands in the callers'
        /// catch blocks.
        /// </summary>
        private async Task DownloadStreamAsync()
        {
            if (!await PermissionsService.CheckForStoragePermissionsAsync())
            {
                return;
            }

            byte[] bytes = await ApiClient.Documents.GetDocumentContentAsync(ApiClient.WithBearerTokenAsync, new CancellationTokenSource().Token, Ticket);
            if (bytes == null)
            {
                throw new ProcessException("Not found", HttpStatusCode.NotFound);
            }

            string result = await FileService.SaveDataAsync(bytes, Device.RuntimePlatform == Device.Android ? _TempFilename : Ticket);
            Uri = result;
        }

        /// <summary>
        /// Shares the document, downloading it first when no local copy exists.
        /// </summary>
        private async Task OnShareAsync()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(Uri))
                {
                    // If the download ends without a path, Uri stays empty and the share below is
                    // skipped.
                    await Task.Run(async () => await DownloadStreamAsync());
                }

                if (!string.IsNullOrEmpty(Uri))
                {
                    // Image types need photo permission before sharing; PDFs and other types go
                    // straight to sharing.
                    bool isDenied = FileExtension.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase) ||
                                    FileExtension.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) ||
                                    FileExtension.EndsWith("png", StringComparison.OrdinalIgnoreCase);

                    if (isDenied)
                    {
                        isDenied = !await PermissionsService.CheckForPhotoPermissionsAsync();
                    }

                    if (isDenied)
                    {
                        // Shows the permission message with an action that opens the app settings;
                        // the finally block still clears IsBusy.
                        ViewModelHelper.NotifyActionInformation(AppResources.permissions_photo, () => DependencyService.Get<IAppSettings>().OpenAppSettings(), AppResources.label_settings);
                        return;
                    }

                    // Moves the local copy, found by the same platform-dependent name, to a
                    // sharing location named FileName. An empty path means nothing is shared.
                    string path = await FileService.MoveFileForSharingAsync(Device.RuntimePlatform == Device.Android ? _TempFilename : Ticket, FileName);

                    if (!string.IsNullOrEmpty(path))
                    {
                        IShare share = DependencyService.Get<IShare>();
                        if (share != null)
                        {
                            await share.Show(AppResources.title_share, DocumentType, path);
                        }
                    }
                }
            }
            catch (SecurityException ex)
            {
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                }
                else
                {
                    await ViewModelHelper.NavigateToLoginAsync();
                }
            }
            catch (Exception ex)
            {
                // Unlike page loading, share failures are reported as a notification rather than
                // through Status.
                ViewModelHelper.NotifyException(ex, AppResources.label_error_attachment);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
