namespace Api.MISADEX.Sdk.Models.Kpi
{
    // Elements of the KPI series; no client returns a KPI model and no caller reads a member, so they carry none yet.

    /// <summary>Percentage of one month in a series.</summary>
    public class OneQdtMetric { }

    /// <summary>Totals of one month: on time, late and forecast late.</summary>
    public class OneQdtMetricTotal { }

    /// <summary>Totals of the whole period: on time, late and forecast late.</summary>
    public class OneQdtMetricTotals { }

    /// <summary>Percentage for one combination of four dimensions.</summary>
    public class OneMetricByFourDimPercentage { }

    /// <summary>Totals for one combination of four dimensions.</summary>
    public class OneMetricByFourDimTotal { }

    /// <summary>Percentage for one combination of three dimensions.</summary>
    public class OneMetricByThreeDimPercentage { }

    /// <summary>Totals for one combination of three dimensions.</summary>
    public class OneMetricByThreeDimTotal { }

    /// <summary>Totals by two dimensions (collected, available for pickup).</summary>
    public class OneMetricByTwoDimTotals { }

    /// <summary>Percentage for one value of one dimension (e.g. a location code).</summary>
    public class OneMetricByOneDimPercentage { }

    /// <summary>Totals for one value of one dimension (e.g. a location code).</summary>
    public class OneMetricByOneDimTotal { }
}
