/*
 * Gives the app one shared analytics sink behind the IAnalytics interface, created lazily on first
 * use and backed by App Center. The string constants supply the event names, property keys and
 * property values that callers pass in, so the same labels are logged everywhere. Events go to App
 * Center Analytics, exceptions go to App Center Crashes as handled errors, and page views become
 * events whose names start with "View ".
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// AllMembers keeps the Xamarin linker from stripping any member here, including the constants
    /// and the private constructor.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AnalyticsService
    {
        public const string EventMessageSignIn = "SignIn";
        public const string EventMessageResetPassword = "ResetPassword";
        public const string EventMessageChangePassword = "ChangePassword";
        public const string EventMessageSignupAccount = "SignupAccount";
        public const string EventMessageForgotPassword = "ForgotPassword";
        public const string EventMessageSignOut = "SignOut";
        public const string EventMessageFingerprintUsage = "Fingerprint Usage";
        public const string EventMessageChangeLanguageAndRegion = "Change language and region";

        public const string EventPropertyNameLanguage = "Language";
        public const string EventPropertyNameRegion = "Region";
        public const string EventPropertyNameLanguageRegion = "Language-Region";
        public const string EventPropertyNameCategory = "Category";
        public const string EventPropertyNameUsage = "Usage";

        public const string EventPropertyValueSuccess = "Success";
        public const string EventPropertyValueFailed = "Failed";
        public const string EventPropertyValueCancelled = "Cancelled";
        public const string EventPropertyValueYes = "Yes";
        public const string EventPropertyValueNo = "No";
        public const string EventPropertyValueNotSupported = "Not supported";

        /// <summary>
        /// The class is never instantiated; it only holds constants and the static Instance
        /// accessor.
        /// </summary>
        private AnalyticsService()
        {
        }

        public static IAnalytics Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // If two threads both see null, each builds an AppCenterAnalytics, but
                    // CompareExchange stores only the first one; the other is dropped, so every
                    // caller gets the same object.
                    Interlocked.CompareExchange(ref _Instance, new AppCenterAnalytics(), null);
                }

                return _Instance;
            }
        }

        private static IAnalytics _Instance;

    }

    [Preserve(AllMembers = true)]
    public class AppCenterAnalytics : IAnalytics
    {

        #region IAnalytics implementation

        public void TrackEvent(string eventName, IDictionary<string, string> properties = null)
        {
            Analytics.TrackEvent(eventName, properties);
        }

        public void TrackException(Exception ex, IDictionary<string, string> properties = null)
        {
            // Reported as a handled error to App Center Crashes rather than as an analytics event,
            // with the same optional property bag.
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, properties);
        }

        public void TrackView(string pageName)
        {
            // A page named "Login" is logged as the event "View Login", with no properties
            // attached.
            Analytics.TrackEvent(string.Concat("View ", pageName));
        }

        #endregion
    }
}
