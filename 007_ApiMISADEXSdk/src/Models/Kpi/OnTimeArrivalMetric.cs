using System.Collections.Generic;
using System.Linq;


namespace Api.MISADEX.Sdk.Models.Kpi {

    /// <summary>
    /// Models the number of packages planned for loading onto transport units (containers) that were successfully within the agreed upon loading windows within a stated time period
    /// Provides an overview of the overall percentage of shipments Loaded On Time 
    /// </summary>
    public class OnTimeArrivalMetric {

        /// <summary>
        /// Describes a line which represents the percentage of shipments whos status = Shipment Loaded that were correctly loaded on time and in full. Where a subsection did not ship on time and/or not in full, the entire cargo is excluded from the percentage. The calculation includes packages for shipments that are in the state of Shipment Loaded or beyond, including other states such as Departed,In Transit, Arrived, Ready For Collection, Collected and Available For Pickup.
        /// </summary>
        public IEnumerable<OneQdtMetric> CargoLoadedOverTime { get; set; }

        /// <summary>
        /// Describes the total number of packages shipped per month This is broken down by On-Time, Late and Forecasted Late
        /// </summary>
        public IEnumerable<OneQdtMetricTotal> CargoLoadedTotalsOverTime { get; set; }

        /// <summary>
        /// Totals of packages loaded for the whole period, alongside the per-month series above.
        /// </summary>
        public OneQdtMetricTotals CargoLoadedTotals { get; set; }

        /// <summary>
        /// Percentages of cargo loaded, broken down by four dimensions.
        /// </summary>
        public IEnumerable<OneMetricByFourDimPercentage> CargoLoadedAetByFourDim { get; set; }

        /// <summary>
        /// Package totals for the same four-dimension breakdown as the percentages above.
        /// </summary>
        public IEnumerable<OneMetricByFourDimTotal> CargoLoadedAetTotalsByFourDim { get; set; }

    }

}
