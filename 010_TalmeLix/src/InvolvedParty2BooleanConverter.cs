/*
 * Produces a boolean telling whether a shipment party is SelreVel, optionally inverted by the
 * Inverse flag fixed at construction.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class InvolvedParty2BooleanConverter : IValueConverter
    {
        public InvolvedParty2BooleanConverter()
        {
        }

        public InvolvedParty2BooleanConverter(bool inverse)
        {
            Inverse = inverse;
        }

        public bool Inverse { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }
            if (value is HandledBy handledBy)
            {
                // Comparing with Inverse acts as an exclusive or: SelreVel with Inverse true gives
                // false.
                return (handledBy == HandledBy.SelreVel) != Inverse;
            }

            // A null or non-party value counts as not handled, so the result equals Inverse.
            return (false) != Inverse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
