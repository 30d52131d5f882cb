/*
 * Caches the signed-in user's profile in a lazily created singleton, loading it once through
 * ApiClient and dropping it when ApiClient sends an "ImpersonateChanged" message. Concurrent loads
 * are serialized by a static AutoResetEvent, so only one request runs at a time and later callers
 * reuse the stored result. Each update method first writes its new values into the cached profile,
 * if there is one. It then sends just those fields to the server when connected.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using static Api.Common.Sdk.BaseClient;
using Api.Users.Sdk.Models.Users;
using Xamarin.Forms;

namespace TalmeLix
{
    public class ProfileService
    {
        /// <summary>
        /// Starts signaled so the first caller passes at once; each successful wait consumes the
        /// signal until the finally block sets it again.
        /// </summary>
        private static readonly AutoResetEvent _Event = new AutoResetEvent(true);

        private static ProfileService? _Instance;

        private Profile? _Profile;

        private ProfileService()
        {
            MessagingCenter.Subscribe<ApiClient>(this, "ImpersonateChanged", (source) => ClearCache());
        }

        public static ProfileService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // If two threads race here, only the first instance stored is kept and
                    // returned to both.
                    Interlocked.CompareExchange(ref _Instance, new ProfileService(), null);
                }
                return _Instance;
            }
        }

        public Profile? CachedProfile => _Profile;

        public async Task<Profile?> GetProfileAsync(CancellationToken ct = default)
        {
            // The blocking wait runs on a pool thread so the caller is not blocked; after 20
            // seconds without the signal the load is skipped and the current cache, possibly null,
            // is returned.
            if (await Task.Run(() => _Event.WaitOne(TimeSpan.FromMilliseconds(20000))))
            {
                try
                {
                    if (_Profile == null)
                    {
                        _Profile = await ApiClient.User.GetProfileAsync(ApiClient.WithBearerTokenAsync, ct);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are reported rather than thrown, leaving the profile null so the
                    // next call tries again.
                    AnalyticsService.Instance?.TrackException(ex, null);
                }
                finally
                {
                    _Event.Set();
                }
            }

            return _Profile;
        }

        public void ClearCache()
        {
            _Profile = null;
        }

        public async Task<bool> UpdatePhoneNumberAsync(string phoneNumber, CancellationToken ct = default)
        {
            if (_Profile != null)
            {
                _Profile.PhoneNumber = phoneNumber;
            }

            // When offline the local change is kept but nothing is sent, and false is returned.
            if (!await ViewModelHelper.IsConnectedAsync()) return false;

            return await ApiClient.User.UpdateProfileAsync(ApiClient.WithBearerTokenAsync, ct, new { phoneNumber });
        }

        public async Task<bool> UpdateLanguageAndRegionAsync(string language, string region, CancellationToken ct = default)
        {
            if (_Profile != null)
            {
                _Profile.Language = language;
                _Profile.Region = region;
            }

            if (!await ViewModelHelper.IsConnectedAsync()) return false;

            return await ApiClient.User.UpdateProfileAsync(ApiClient.WithBearerTokenAsync, ct, new { language, region });
        }

        public async Task<bool> UpdateTermsOfUseAcceptedAsync(bool accepted, CancellationToken ct = default)
        {
            if (_Profile != null)
            {
                _Profile.TermsOfUseAccepted = accepted;
            }

            if (!await ViewModelHelper.IsConnectedAsync()) return false;

            return await ApiClient.User.UpdateProfileAsync(ApiClient.WithBearerTokenAsync, ct, new { termsOfUseAccepted = accepted });
        }
    }
}
