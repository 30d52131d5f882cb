/*
 * Shows a CO2 emission figure calculated well-to-wheel as localized text. For boolean targets it
 * reports whether such a figure is present; emissions of other types or calculations yield null or
 * false.
 */
using Api.Common.Sdk.Models;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class EmissionInfo2StringConverter : IValueConverter
    {
        protected string Format { get; private set; } = "N2";

        public EmissionInfo2StringConverter()
        { }

        public EmissionInfo2StringConverter(string format)
        {
            Format = format;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An object target also gets the text, for bindings whose target property is typed as
            // object.
            if (targetType == typeof(string) ||
                targetType == typeof(object))
            {
                return Convert2String(value as EmissionInfo);
            }
            if (targetType == typeof(bool))
            {
                return Convert2Boolean(value as EmissionInfo);
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string Convert2String(EmissionInfo value)
        {
            // Only CO2 measured well-to-wheel is shown; any other combination returns null, so the
            // element stays empty.
            if (value == null ||
                value.Type != EmissionType.CO2 ||
                value.Calculation != EmissionCalculation.WTW)
            {
                return null;
            }
            // The resource pattern gets the amount as argument 0, the unit label as 1 and the
            // calculation enum as 2. These are formatted with the app culture rather than the
            // binding culture.
            return string.Format(CultureService.Instance.CurrentCulture,
                InvariantResources.format_co2_emission,
                value.Value,
                ConvertEmissionUnit(value.Unit),
                value.Calculation);
        }

        private bool Convert2Boolean(EmissionInfo value)
        {
            // Mirrors the string conditions, so a bound visibility flag is true exactly when text
            // is produced.
            return value != null &&
                   value.Type == EmissionType.CO2 &&
                   value.Calculation == EmissionCalculation.WTW;
        }

        /// <summary>
        /// Maps a unit code to its invariant label. Codes without a case return null, which
        /// string.Format renders as empty.
        /// </summary>
        private string ConvertEmissionUnit(EmissionUnitCode unit)
        {
            switch (unit)
            {
                case EmissionUnitCode.KGM:
                    return InvariantResources.emission_kilogram;
                case EmissionUnitCode.KWH:
                    return InvariantResources.emission_kilowatthour;
                case EmissionUnitCode.Dieselequivalent:
                    return InvariantResources.emission_diesel;
                case EmissionUnitCode.MJ:
                    return InvariantResources.emission_megajoule;
                // Both tonne units share one label, so a long ton is labelled the same as a
                // metric tonne.
                case EmissionUnitCode.TNE:
                case EmissionUnitCode.LTN:
                    return InvariantResources.emission_tonnes;
            }

            return null;
        }
    }
}
