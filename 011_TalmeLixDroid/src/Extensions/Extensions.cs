using Android.App;
using Android.Content.Res;
using Java.Util;

namespace TalmeLix.Droid.Extensions
{
    static class Extensions
    {
        public static void SetLocale(this Activity activity, Java.Util.Locale locale)
        {
            // Changes the JVM-wide default locale as well as the activity configuration.
            Locale.Default = locale;

            Configuration config = activity.Resources.Configuration;
            config.Locale = locale;

            // The context returned here is discarded; the change takes effect through the mutated
            // Configuration object.
            activity.CreateConfigurationContext(config);
        }
    }
}
