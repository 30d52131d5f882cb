using System.Collections.Generic;

namespace Api.MISADEX.Sdk.Models.Kpi {
    /// <summary>
    /// The Container Terminal Throughput tells your customer how much cargo your terminal has received for a given period of time and how that compares to their chosen forecast
    /// </summary>
    public class Throughput {
        /// <summary>
        /// Percentage series over time, with Totals giving the matching package counts.
        /// </summary>
        public IEnumerable<OneQdtMetric> OnTimePercentage { get; set; }

        public IEnumerable<OneQdtMetricTotal> Totals { get; set; }
        /// <summary>
        /// Totals for the whole period.
        /// </summary>
        public OneQdtMetricTotals TotalByPeriod { get; set; }

        /// <summary>
        /// Percentages per location code, with the totals below keyed the same way.
        /// </summary>
        public IEnumerable<OneMetricByOneDimPercentage> OtpByLocationCode { get; set; }

        public IEnumerable<OneMetricByOneDimTotal> OtpTotalsByLocationCode { get; set; }
    }
}
