using System;
using System.Globalization;

using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class MetricSystemConverterBase
    {
        /// <summary>
        /// Reads the measurement system of the culture's region; false when the culture names no
        /// region (invariant or neutral cultures).
        /// </summary>
        protected bool TryGetIsMetric(CultureInfo culture, out bool isMetric)
        {
            isMetric = false;
            try
            {
                isMetric = new RegionInfo(culture.Name).IsMetric;
                return true;
            }
            catch (ArgumentException) { return false; }
        }
    }
}
