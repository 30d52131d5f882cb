using System.Collections.Generic;


namespace Api.MISADEX.Sdk.Models.Kpi {
    /// <summary>
    /// Provides an overview of the percentage of shipments which were either collected or available for pickup On Time  
    /// </summary>
    public class OnTimeCollectionMetric {
        /// <summary>
        /// Describes a line which represents the percentage of available collections out of total number of available collections for shipment leg final destination location (Port, Cfs, TerminalCustomerHouseCfsCy, TerminalCustomerHouseRamp, TerminalCustomerHouseSiding, TerminalCustomerHouseWarehouse or TerminalCustomerHouse, whos status = not in draft, cancelled or null
        /// </summary>
        public IEnumerable<OneMetricByThreeDimPercentage> CargoAvailableCollectionQtdPercentage { get; set; }

        /// <summary>
        /// Describes the total number of packages shipped per month This is broken down by number of packages Colleted and Available for Pickup
        /// </summary>
        public IEnumerable<OneMetricByThreeDimTotal> CargoAvailableCollectionQtdTotals { get; set; }

        /// <summary>
        /// Describes total number of packages Colleted and Available for Pickup
        /// </summary>
        public OneMetricByTwoDimTotals CargoAvailableCollectionTotals { get; set; }
    }

}
