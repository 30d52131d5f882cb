/*
 * Parses date strings without throwing, and clamps nullable DateTimes to the first or last
 * millisecond of their calendar day.
 */
using System;

namespace Api.Common.Sdk.Helpers
{
    public static class DateTimeHelper
    {
        public static DateTime? ParseOrNull(string dateTimeString = null)
        {
            if (dateTimeString == null)
            {
                return null;
            }
            // TryParse uses the current culture, so the same string can parse differently or fail
            // on another machine.
            if (!DateTime.TryParse(dateTimeString, out DateTime dateTime))
            {
                return null;
            }

            return dateTime;
        }

        public static DateTime? StartOfDay(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }

            // The seven-argument constructor produces DateTimeKind.Unspecified, so any Utc or
            // Local kind is lost.
            return new DateTime(dateTime.Value.Year, dateTime.Value.Month, dateTime.Value.Day, 0, 0, 0, 0);
        }

        public static DateTime? EndOfDay(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }

            // The end is 23:59:59.999, so a time in the last sub-millisecond ticks, such as
            // 23:59:59.9995, falls after it.
            return new DateTime(dateTime.Value.Year, dateTime.Value.Month, dateTime.Value.Day, 23, 59, 59, 999);
        }
    }
}
