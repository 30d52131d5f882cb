/*
 * Converts nullable measurement values into the default units of a chosen output system (metric,
 * UK imperial or imperial). Each Convert overload casts its unit enum to MeasurementUnit, passes
 * the work to ConversionHelper.Convert and casts the returned unit back. The subclasses only set
 * the default unit for each category, and GetConversion picks one from an OutputUnit. The first
 * tuple element carries the unit the helper returns: the target unit on success, or null when a
 * value or unit is missing or the units cannot be converted.
 */
using System;
using System.Text;
using Api.Common.Sdk.Models;

namespace Api.Common.Sdk.Helpers
{
    public abstract class ConversionBase
    {
        /// <summary>
        /// Each override supplies the target unit that the two-argument Convert overloads use for
        /// its category.
        /// </summary>
        public abstract WeightUnitCode DefaultUnitWeight { get; }

        public abstract TemperatureUnitCode DefaultUnitTemperature { get; }

        public abstract MeasurementUnit DefaultUnitVolume { get; }

        public abstract EmissionUnitCode DefaultUnitEmission { get; }

        public abstract DistanceUnitCode DefaultUnitDistance { get; }

        public (WeightUnitCode? fromUnit, decimal? toValue) Convert(WeightUnitCode? from, decimal? value)
        {
            return Convert(from, DefaultUnitWeight, value);
        }

        /// <summary>
        /// The enum casts go by underlying number, so the right table entry is found only where
        /// WeightUnitCode and MeasurementUnit share numbers. Example: 10 KGM to LBR gives 10 /
        /// 0.45359237, rounded to 22.05.
        /// </summary>
        public (WeightUnitCode? fromUnit, decimal? toValue) Convert(WeightUnitCode? from, WeightUnitCode to, decimal? value)
        {
            var (fromUnit, fromValue) = ConversionHelper.Convert((MeasurementUnit?)from, (MeasurementUnit)to, value);

            return ((WeightUnitCode?)fromUnit, fromValue);
        }

        public (TemperatureUnitCode? fromUnit, int? toValue) Convert(TemperatureUnitCode? from, int? value)
        {
            return Convert(from, DefaultUnitTemperature, value);
        }

        public (TemperatureUnitCode? fromUnit, int? toValue) Convert(TemperatureUnitCode? from, TemperatureUnitCode to, int? value)
        {
            // The int value widens to decimal. The explicit cast back truncates toward zero, so
            // 100 FAH to CEL gives 37.777… and ends as 37.
            var (fromUnit, fromValue) = ConversionHelper.Convert((MeasurementUnit?)from, (MeasurementUnit)to, value);

            return ((TemperatureUnitCode?)fromUnit, (int?)fromValue);
        }

        public (EmissionUnitCode? fromUnit, decimal? toValue) Convert(EmissionUnitCode? from, decimal? value)
        {
            // Example: 10 TNE to LTN gives 10 / 1.0160469088, rounded to four decimals as 9.8421.
            var (fromUnit, fromValue) = ConversionHelper.Convert((MeasurementUnit?)from, (MeasurementUnit)DefaultUnitEmission, value);

            return ((EmissionUnitCode?)fromUnit, fromValue);
        }

        public (TemperatureUnitCode? fromUnit, decimal? toValue) Convert(TemperatureUnitCode? from, decimal? value)
        {
            // Unlike the int overload, the decimal result keeps every digit, because the helper's
            // Fahrenheit–Celsius path does no rounding.
            var (fromUnit, fromValue) = ConversionHelper.Convert((MeasurementUnit?)from, (MeasurementUnit)DefaultUnitTemperature, value);

            return ((TemperatureUnitCode?)fromUnit, fromValue);
        }

        public (DistanceUnitCode? fromUnit, decimal? toValue) Convert(DistanceUnitCode? from, decimal? value)
        {
            // Example: 100 KMT to SMI gives 100 / 1.609344, rounded to two decimals as 62.14.
            var (fromUnit, fromValue) = ConversionHelper.Convert((MeasurementUnit?)from, (MeasurementUnit)DefaultUnitDistance, value);

            return ((DistanceUnitCode?)fromUnit, fromValue);
        }

        /// <summary>
        /// Any OutputUnit value not listed falls back to metric.
        /// </summary>
        public static ConversionBase GetConversion(OutputUnit outputUnit)
        {
            switch(outputUnit)
            {
                case OutputUnit.Metric:
                    return ConversionMetric.Default;
                case OutputUnit.ImperialUK:
                    return ConversionImperialUk.Default;
                case OutputUnit.Imperial:
                    return ConversionImperial.Default;
                default:
                    return ConversionMetric.Default;
            }
        }
    }

    public class ConversionMetric : ConversionBase
    {
        /// <summary>
        /// The expression body builds a new instance on each read, so callers never share one
        /// object.
        /// </summary>
        public static ConversionMetric Default => new ConversionMetric();

        public override WeightUnitCode DefaultUnitWeight => WeightUnitCode.KGM;

        public override TemperatureUnitCode DefaultUnitTemperature => TemperatureUnitCode.CEL;

        public override MeasurementUnit DefaultUnitVolume => MeasurementUnit.CBM;

        public override EmissionUnitCode DefaultUnitEmission => EmissionUnitCode.TNE;

        public override DistanceUnitCode DefaultUnitDistance => DistanceUnitCode.KMT;
    }

    /// <summary>
    /// Differs from metric only in distance, which uses SMI instead of KMT.
    /// </summary>
    public class ConversionImperialUk : ConversionBase
    {
        public static ConversionImperialUk Default => new ConversionImperialUk();

        public override WeightUnitCode DefaultUnitWeight => WeightUnitCode.KGM;

        public override TemperatureUnitCode DefaultUnitTemperature => TemperatureUnitCode.CEL;

        public override MeasurementUnit DefaultUnitVolume => MeasurementUnit.CBM;

        public override EmissionUnitCode DefaultUnitEmission => EmissionUnitCode.TNE;

        public override DistanceUnitCode DefaultUnitDistance => DistanceUnitCode.SMI;
    }

    /// <summary>
    /// Uses pounds, Fahrenheit, LTN emissions and SMI distances, and keeps CBM volume like the
    /// other two systems.
    /// </summary>
    public class ConversionImperial : ConversionBase
    {
        public static ConversionImperial Default => new ConversionImperial();

        public override WeightUnitCode DefaultUnitWeight => WeightUnitCode.LBR;

        public override TemperatureUnitCode DefaultUnitTemperature => TemperatureUnitCode.FAH;

        public override MeasurementUnit DefaultUnitVolume => MeasurementUnit.CBM;

        public override EmissionUnitCode DefaultUnitEmission => EmissionUnitCode.LTN;

        public override DistanceUnitCode DefaultUnitDistance => DistanceUnitCode.SMI;
    }
}
