using System;
using System.Threading.Tasks;

namespace TalmeLix
{
    /// <summary>
    /// The signed-in user of the app.
    /// </summary>
    public static class CurrentUser
    {
        /// <summary>
        /// True while a session is held: an access or a refresh token.
        /// </summary>
        public static bool IsLoggedIn
            => !string.IsNullOrEmpty(ApiClient.AuthService.AccessToken) || !string.IsNullOrEmpty(ApiClient.AuthService.RefreshToken);

        /// <summary>
        /// Turns the device's push off and revokes the session on the server, then forgets it here
        /// whatever the server said: the tokens, the password, the user name unless it is
        /// remembered, and the cached data.
        /// </summary>
        public static async Task LogoffAsync(bool rememberUserName = false)
        {
            var auth = ApiClient.AuthService;
            var userName = auth.UserName;
            try
            {
                // The device's push is turned off while the session may still write it.
                await PreferencesService.Instance.LogoffUserAsync();
            }
            catch (Exception e)
            {
                AnalyticsService.Instance?.TrackException(e);
            }
            try
            {
                await auth.LogoffAsync(rememberUserName);
            }
            catch (Exception e)
            {
                AnalyticsService.Instance?.TrackException(e);
            }

            auth.SetUser(rememberUserName ? userName : null, null);
            ApiClient.ClearUser(rememberUserName);
            await Cache.ClearBlobCacheAsync();
            ProfileService.Instance.ClearCache();
        }
    }
}
