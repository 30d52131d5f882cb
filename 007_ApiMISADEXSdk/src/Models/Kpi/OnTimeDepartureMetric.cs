using System.Collections.Generic;
using System.Linq;


namespace Api.MISADEX.Sdk.Models.Kpi {

    /// <summary>
    /// Models the number of packages planned for loading onto a transport unit (container) that were successfully departed i.e. shipped within the agreed upon loading windows within a stated time period
    /// Provides an overview of the percentage of shipments Departed On Time  
    /// </summary>
    public class OnTimeDepartureMetric {

        /// <summary>
        /// Describes a line which represents the percentage of shipments whos status = Shipment In Transit that departed on time. This means the container(s) allocated to each shipment departed in time (Departure) from their Container Load Site or Container Unload Site (whatever exists first in the sailing schedule). Where a subsection did not depart on time and/or not contain all of the shipped packages, the entire shipment is excluded from the percentage. The calculation includes packages for shipments that are in the state of Departed or beyond, which includes other states such as Arrived, Ready For Collection, Collected and Available For Pickup
        /// </summary>
        public IEnumerable<OneQdtMetric> CargoDeparturedOverTime { get; set; }

        /// <summary>
        /// Describes the total number of packages shipped per month This is broken down by number of packages departed on time, late and forecasted late 
        /// </summary>
        public IEnumerable<OneQdtMetricTotal> CargoDeparturedTotalsOverTime { get; set; }

        /// <summary>
        /// Describes the total number of packages departed on time, late and forecasted late 
        /// </summary>
        public OneQdtMetricTotals CargoDeparturedTotals { get; set; }

        /// <summary>
        /// Describes the total number of departed shipments (on time, late and forecasted late) by ShipFromStatus
        /// </summary>
        public IEnumerable<OneMetricByFourDimPercentage> CargoDeparturedAetByFourDim { get; set; }

        /// <summary>
        /// Describes the total number of departed shipments by ShipFromStatus
        /// </summary>
        public IEnumerable<OneMetricByFourDimTotal> CargoDeparturedAetTotalsByFourDim { get; set; }
    }

}
