/*
 * Converts a decimal between two MeasurementUnits using a fixed table of unit type, decimal places
 * and SI factor. Checks run in order: null inputs, identical units, table lookup, the
 * Fahrenheit–Celsius special cases, type and factor checks, and finally scaling with rounding.
 * Every failed check returns (null, null) rather than throwing.
 */
using System;
using System.Collections.Generic;
using Api.Common.Sdk.Models;

namespace Api.Common.Sdk.Helpers
{
    public static class ConversionHelper
    {
        /// <summary>
        /// SiFactor is the amount of the base unit that one unit equals. FAH has none, so it
        /// converts only through the Celsius special cases.
        /// </summary>
        private static readonly Dictionary<MeasurementUnit, Measurement> units = new Dictionary<MeasurementUnit, Measurement>
        {
            { MeasurementUnit.KGM, new Measurement { Unit = MeasurementUnit.KGM, Type = MeasurementUnitType.W, NumberOfDecimals = 2, SiFactor = 1.0000M } },
            { MeasurementUnit.LBR, new Measurement { Unit = MeasurementUnit.LBR, Type = MeasurementUnitType.W, NumberOfDecimals = 2, SiFactor = 0.45359237M } },
            { MeasurementUnit.CEL, new Measurement { Unit = MeasurementUnit.CEL, Type = MeasurementUnitType.T, NumberOfDecimals = 4, SiFactor = 1.0000M } },
            { MeasurementUnit.FAH, new Measurement { Unit = MeasurementUnit.FAH, Type = MeasurementUnitType.T, NumberOfDecimals = 4 } },
            { MeasurementUnit.TNE, new Measurement { Unit = MeasurementUnit.TNE, Type = MeasurementUnitType.E, NumberOfDecimals = 4, SiFactor = 1M } },
            { MeasurementUnit.LTN, new Measurement { Unit = MeasurementUnit.LTN, Type = MeasurementUnitType.E, NumberOfDecimals = 4, SiFactor = 1.0160469088M } },
            { MeasurementUnit.KNT, new Measurement { Unit = MeasurementUnit.KNT, Type = MeasurementUnitType.S, NumberOfDecimals = 2, SiFactor = 1M } },
            { MeasurementUnit.KMT, new Measurement { Unit = MeasurementUnit.KMT, Type = MeasurementUnitType.D, NumberOfDecimals = 2, SiFactor = 1M } },
            { MeasurementUnit.SMI, new Measurement { Unit = MeasurementUnit.SMI, Type = MeasurementUnitType.D, NumberOfDecimals = 2, SiFactor = 1.609344M } }
        };

        public static (MeasurementUnit? fromUnit, decimal? toValue) Convert(MeasurementUnit? from, MeasurementUnit? to, decimal? value)
        {
            if (value == null || from == null || to == null)
            {
                return (null, null);
            }

            // Returns before the table lookup, so equal units pass through unrounded, even units
            // missing from the table.
            if (from == to)
            {
                return (to, value);
            }

            if (!units.TryGetValue(from.Value, out Measurement fromUnit))
            {
                return (null, null);
            }

            if (!units.TryGetValue(to.Value, out Measurement toUnit))
            {
                return (null, null);
            }

            // These paths skip Math.Round. Example: 212 FAH gives (212 − 32) / 1.8 = 100 CEL.
            if (fromUnit.Unit == MeasurementUnit.FAH && toUnit.Unit == MeasurementUnit.CEL)
            {
                return (MeasurementUnit.CEL, (value.Value - 32) / 1.8M);
            }
            else if (fromUnit.Unit == MeasurementUnit.CEL && toUnit.Unit == MeasurementUnit.FAH)
            {
                return (MeasurementUnit.FAH, (value.Value * 1.8M) + 32);
            }

            // Blocks conversions across types, for example weight to distance. It also blocks FAH
            // paired with any non-Celsius unit, because FAH has no factor.
            if (fromUnit.Type != toUnit.Type ||
                fromUnit.SiFactor == null || toUnit.SiFactor == null)
            {
                return (null, null);
            }

            // Math.Round on a decimal rounds midpoints to even, so 2.345 rounds to 2.34 at two
            // decimals.
            return (toUnit.Unit, Math.Round(value.Value * (fromUnit.SiFactor.Value / toUnit.SiFactor.Value), toUnit.NumberOfDecimals));
        }

        public class Measurement
        {
            public MeasurementUnit Unit { get; set; }

            public MeasurementUnitType Type { get; set; }

            public int NumberOfDecimals { get; set; }

            public decimal? SiFactor { get; set; }
        }
    }
}
