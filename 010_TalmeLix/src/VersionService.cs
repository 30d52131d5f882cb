/*
 * Reads a shared "mobileVersion" record from the API, takes the Android or iOS entry, compares it
 * with the installed app version and prompts the user to update. The public CheckForUpdates first
 * calls LoadVersion, which stores the result in the Version property. The private overload then
 * picks one of four outcomes: a forced update when the app is below the minimum version, a prompt
 * at every check, a prompt once per version tracked in Settings.LatestUpdateShown, or nothing.
 * OpenAppStore chooses the store page or a download link. Exceptions raised while loading or
 * checking are caught and passed to AnalyticsService.
 */
#region Using Directives

using System;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using static Api.Common.Sdk.BaseClient;
using Api.Common.Sdk.Helpers;
using TalmeLix.Models;
using TalmeLix.Resources;
using Version = System.Version;
using VersionModel = TalmeLix.Models.Version;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

#endregion

namespace TalmeLix
{
    /// <summary>
    /// Represents a <see cref="VersionService"/> to check for new app versions.
    /// </summary>
    [Preserve( AllMembers = true )]
    public class VersionService
    {
        #region Constants

        /// <summary>
        /// Key of the shared state record that LoadVersion reads under the "talmelix" name.
        /// </summary>
        private const string SharedName = "mobileVersion";

        #endregion

        #region Public Static Methods

        /// <summary>
        /// A safe way to compare one version to another
        /// </summary>
        /// <param name="version1">The version to be checked</param>
        /// <param name="version2">The version to be checked against</param>
        /// <returns>The value of 0 meaning that the versions are equal, -1 meaning that the version1 is lesser than version2, 1 meaning that the version1 is greater than version2</returns>
        public static int CompareVersions( string version1, string version2 )
        {
            // Commas become dots so "1,2,3" parses like "1.2.3". A null argument fails at Replace,
            // and a string that System.Version cannot parse throws, so callers must pass
            // well-formed version strings.
            var value1 = new Version( version1.Replace( ",", "." ) );
            var value2 = new Version( version2.Replace( ",", "." ) );

            // Parts are compared numerically, so "2.10" against "2.9" gives a positive result. A
            // part missing from a string counts as lower than zero, so "1.2" is less than "1.2.0".
            return value1.CompareTo( value2 );
        }

        #endregion

        #region Singleton

        private static VersionService _Instance;
        private VersionService()
        {
        }

        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        public static VersionService Instance
        {
            get
            {
                if ( _Instance == null )
                {
                    // Stores the new instance only if _Instance is still null, so threads racing
                    // on first access all get the same object, and any extra instance is
                    // discarded.
                    Interlocked.CompareExchange( ref _Instance, new VersionService(), null );
                }

                return _Instance;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the latest app version.
        /// </summary>
        public VersionModel Version { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks the latest version for updates.
        /// </summary>
        public async Task CheckForUpdates( CancellationToken ct = default( CancellationToken ) )
        {
            try
            {
                // LoadVersion catches its own errors. Version may therefore be null, or still hold
                // an earlier value, when the device is offline or the request fails.
                await LoadVersion( ct ).ConfigureAwait( false );

                if ( Version != null )
                {
                    // Every platform other than Android uses the iOS entry.
                    var os = Device.RuntimePlatform == Device.Android ? Version?.Android : Version?.iOS;

                    if ( os != null )
                    {
                        await CheckForUpdates( os, ct ).ConfigureAwait( false );
                    }
                }
            }
            catch ( Exception e )
            {
                AnalyticsService.Instance?.TrackException( e );
            }
        }

        /// <summary>
        /// Opens the app store.
        /// </summary>
        public async Task OpenAppStore()
        {
            string uri;

            // Only the exact platform string "iOS" takes the App Store link. Every other platform
            // gets the Play Store link.
            if ( Device.RuntimePlatform == "iOS" )
            {
                uri = "itms-apps://itunes.apple.com/app/idAPP_STORE_ID";
            }
            else 
            {
                uri = "https://play.google.com/store/apps/details?id=APP_PACKAGE_ID";

                // When no IPackageManager is registered, the Play Store link is kept.
                var pm = DependencyService.Get<IPackageManager>();

                // if the app is downloaded from somewhere else, we open the url
                if ( pm != null && !pm.InstalledViaPlayStore() )
                {
                    uri = "https://files.example/android/app.apk";
                }
            }

            await ViewModelHelper.OpenUriAsync( uri, BrowserLaunchMode.External ).ConfigureAwait( false );
        }

        /// <summary>
        /// Loads the latest app version.
        /// </summary>
        public async Task LoadVersion( CancellationToken ct = default( CancellationToken ) )
        {
            try
            {
                // When offline, nothing is requested and Version is left unchanged.
                if ( await ViewModelHelper.IsConnectedAsync( false ).ConfigureAwait( false ) )
                {
                    var version = await ApiClient.Application.GetSharedState<VersionModel>( ApiClient.WithBasicClientAsync, ct, "talmelix", SharedName ).ConfigureAwait( false );
                    // A null response clears Version.
                    Version = version?.Value;
                }
            }
            catch ( Exception e )
            {
                AnalyticsService.Instance?.TrackException( e );
            }
        }

        #endregion

        #region Private Methods

        private async Task CheckForUpdates( OS target, CancellationToken ct = default( CancellationToken ) )
        {
            // Version number shown in the dialogs: the latest version when one is set, otherwise
            // the minimum.
            var text = target.LatestVersion?.Version ?? target.MinimumVersion;
            // Installed "1.4" against minimum "1.5" gives a negative result, so the blocking alert
            // appears, the store opens, and the app is closed if an ICloseApplication is
            // registered. The message shows the latest version, for example "1.7", when one
            // exists.
            if ( CompareVersions( AppInfo.VersionString, target.MinimumVersion ) < 0 )
            {
                await UserDialogs.Instance.AlertAsync( string.Format( AppResources.dialog_version_message_breaking, text ), AppResources.dialog_version_title_breaking, AppResources.button_update_now, ct ).ConfigureAwait( false );
                await OpenAppStore().ConfigureAwait( false );
                DependencyService.Get<ICloseApplication>()?.Close();
            }
            else if ( target.LatestVersion != null && CompareVersions( AppInfo.VersionString, target.LatestVersion.Version ) < 0 )
            {
                // With None, no prompt is shown even though the installed app is older than the
                // latest version.
                if ( target.LatestVersion.NotificationType == NotificationType.None )
                {
                    return;
                }

                // With Always, the user is asked at every check, and declining is not recorded.
                if ( target.LatestVersion.NotificationType == NotificationType.Always )
                {
                    var alertMessage = AppResources.ResourceManager.GetMustacheString( "dialog_version_message_feature", ("version", text) );
                    var confirmed = await UserDialogs.Instance.ConfirmAsync( alertMessage, AppResources.dialog_version_title, AppResources.button_update, AppResources.button_not_now, ct ).ConfigureAwait( false );
                    if ( confirmed )
                    {
                        await OpenAppStore().ConfigureAwait( false );
                    }
                }
                else if ( Settings.LatestUpdateShown != target.LatestVersion.Version )
                {
                    // Any other notification type prompts only while LatestUpdateShown differs
                    // from the latest version string.
                    var alertMessage = AppResources.ResourceManager.GetMustacheString( "dialog_version_message", ("version", text) );
                    var confirmed = await UserDialogs.Instance.ConfirmAsync( alertMessage, AppResources.dialog_version_title, AppResources.button_update, AppResources.button_skip_version, ct ).ConfigureAwait( false );
                    if ( confirmed )
                    {
                        await OpenAppStore().ConfigureAwait( false );
                    }

                    // Recorded whether the user confirmed or skipped, so this version is not
                    // offered again until a newer latest version arrives.
                    Settings.LatestUpdateShown = target.LatestVersion.Version;
                }
            }
        }

        #endregion
    }
}
