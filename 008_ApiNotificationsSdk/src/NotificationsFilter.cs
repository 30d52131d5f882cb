/*
 * Builds long-valued filters named lastUpdateAfter or lastUpdateBefore, each pairing its value and
 * optional description with the ToQueryParameters converter that FilterConverters supplies.
 */
using Api.Common.Sdk;

namespace Api.Notifications.Sdk
{
    public class NotificationsFilter : FilterConverters
    {
        /// <summary>
        /// These strings are the filter names passed into each FilterT.
        /// </summary>
        public const string LastUpdateAfter = "lastUpdateAfter";
        public const string LastUpdateBefore = "lastUpdateBefore";

        public static IFilterT<long> ForLastUpdateAfter(long value, string description = null)
        {
            return new FilterT<long>(LastUpdateAfter, value, ToQueryParameters, description);
        }
        public static IFilterT<long> ForLastUpdateBefore(long value, string description = null)
        {
            return new FilterT<long>(LastUpdateBefore, value, ToQueryParameters, description);
        }
    }
}
