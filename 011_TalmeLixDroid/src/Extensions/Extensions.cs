/*
 * Extension helpers for Android activities and views. One puts a locale into both the process
 * default and an activity's resource configuration. The other searches a view tree depth first for
 * the first view of a given type.
 */
using Android.App;
using Android.Content.Res;
using Android.Views;
using Java.Util;

namespace TalmeLix.Droid.Extensions
{
    static class Extensions
    {
        public static void SetLocale(this Activity activity, Java.Util.Locale locale)
        {
            Locale.Default = locale;

            Configuration config = activity.Resources.Configuration;
            config.Locale = locale;

            activity.CreateConfigurationContext(config);
        }

        /// <summary>
        /// The first descendant view of type T, depth first, or null.
        /// </summary>
        public static T FindChildOfType<T>(this ViewGroup parent) where T : Android.Views.View
        {
            for (var i = 0; i < parent.ChildCount; i++)
            {
                var child = parent.GetChildAt(i);
                // A match at this level returns before its subtree is searched, so for children
                // [group holding T1, T2] the result is T1.
                if (child is T found)
                    return found;
                if (child is ViewGroup group && group.FindChildOfType<T>() is T inner)
                    return inner;
            }
            return null;
        }
    }
}
