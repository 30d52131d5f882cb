using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TalmeLix
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    [SuppressMessage("ReSharper", "AsyncVoidLambda")]
    public static class Settings
    {
        private static bool? _EnableFingerprint;

        /// <summary>
        /// Gets or sets a value indicating whether to enable the fingerprint or not.
        /// </summary>
        public static bool EnableFingerprint
        {
            get
            {
                // The first read loads the value from secure storage by blocking on the async
                // call. Any later read uses the cached field.
                if (_EnableFingerprint == null) GetEnableFingerprint().GetAwaiter().GetResult();
                // False is returned when nothing is stored, when the stored text isn't a bool, or
                // when storage throws.
                return _EnableFingerprint ?? false;
            }
            set
            {
                // Writes are skipped only when a cached value exists and matches. Before the first
                // load, every set writes through to storage.
                if (_EnableFingerprint.HasValue && value == _EnableFingerprint.Value) return;

                SetEnableFingerprint(value).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the welcome screen or not.
        /// </summary>
        public static bool ShowWelcomeScreen
        {
            // This defaults to true, so the welcome screen shows until it is explicitly turned
            // off.
            get => Preferences.Get(nameof(ShowWelcomeScreen), true);
            set => Preferences.Set(nameof(ShowWelcomeScreen), value);
        }

        /// <summary>
        /// Gets or sets a value indicating the last updated shown to the current user.
        /// </summary>
        public static string LatestUpdateShown
        {
            get => Preferences.Get(nameof(LatestUpdateShown), string.Empty);
            set => Preferences.Set(nameof(LatestUpdateShown), value);
        }

        /// <summary>
        /// Gets or sets a value indicating the current selected language.
        /// </summary>
        public static string CurrentLanguage
        {
            // An empty string means no language has been chosen yet.
            get => Preferences.Get(nameof(CurrentLanguage), string.Empty);
            set => Preferences.Set(nameof(CurrentLanguage), value);
        }

        /// <summary>
        /// Gets or sets a value indicating the current selected region.
        /// </summary>
        public static string CurrentRegion
        {
            get => Preferences.Get(nameof(CurrentRegion), string.Empty);
            set => Preferences.Set(nameof(CurrentRegion), value);
        }

        /// <summary>
        /// Gets or sets the address of the login server.
        /// </summary>
        public static string LoginServerAddress
        {
            get => Preferences.Get(nameof(LoginServerAddress), "https://login.freight-portal.example");
            set => Preferences.Set(nameof(LoginServerAddress), value);
        }

        /// <summary>
        /// Gets or sets the address of the API server.
        /// </summary>
        public static string ApiServerAddress
        {
            get => Preferences.Get(nameof(ApiServerAddress), "https://api.freight-portal.example");
            set => Preferences.Set(nameof(ApiServerAddress), value);
        }

        /// <summary>
        /// Gets or sets the address of the geo-IP service that tells the device's country.
        /// </summary>
        public static string GeoServerAddress
        {
            get => Preferences.Get(nameof(GeoServerAddress), "https://get.geojs.io");
            set => Preferences.Set(nameof(GeoServerAddress), value);
        }

        /// <summary>
        /// Clears all user settings (so will not clear private setting like Authentication token).
        /// The fingerprint settings will be default to false (hence disable).
        /// </summary>
        public static void Clear()
        {
            // Only LatestUpdateShown and the fingerprint flag are cleared. The welcome-screen,
            // language and region preferences are kept.
            Preferences.Remove(nameof(LatestUpdateShown));

            try
            {
                // Removing the key makes the next load fall back to false. The cached field is
                // reset too, so the next read loads from storage again.
                SecureStorage.Remove(nameof(EnableFingerprint));
                _EnableFingerprint = null;
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
            }
        }

        /// <summary>
        /// Gets the enable fingerprint settings.
        /// </summary>
        private static async Task GetEnableFingerprint()
        {
            try
            {
                var enableFingerprint = await SecureStorage.GetAsync(nameof(EnableFingerprint));
                // An empty or missing entry leaves the cache null, so the next read queries
                // storage again.
                if (!string.IsNullOrEmpty(enableFingerprint))
                {
                    if (bool.TryParse(enableFingerprint, out var boolEnableFingerprint))
                    {
                        _EnableFingerprint = boolEnableFingerprint;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
            }
        }

        /// <summary>
        /// Sets the enable fingerprint settings.
        /// </summary>
        /// <param name="value">The new enable fingerprint value.</param>
        private static async Task SetEnableFingerprint(bool value)
        {
            try
            {
                // The cache is updated before the write, so the in-memory value changes even when
                // saving to secure storage fails.
                _EnableFingerprint = value;
                await SecureStorage.SetAsync(nameof(EnableFingerprint), value.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
            }
        }
    }
}
