/*
 * Decides whether parts of a shipment party's contact block are visible. It returns a bool for a
 * Contact according to a ConversionType name passed as the converter parameter.
 * TryGetConversionType checks the parameter, and an unrecognized parameter, a non-Contact value or
 * empty fields yield false. Any target other than bool throws.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Contacts;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	[Preserve(AllMembers = true)]
	public class ShipmentParty2IsVisibleConverter : IValueConverter
	{
		public enum ConversionType
		{
			ContactPerson,
			ContactName,
			ContactEmail
		}

		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(bool))
				throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));

			if (value is Contact contact && TryGetConversionType(parameter, out var result))
			{
				switch (result)
				{
					case ConversionType.ContactPerson:
						// True if any one of name, email or telephone has non-whitespace text.
						return !string.IsNullOrWhiteSpace(contact.Name) || !string.IsNullOrWhiteSpace(contact.Email) || !string.IsNullOrWhiteSpace(contact.TelephoneNumber);
					case ConversionType.ContactName:
						// The name needs at least one other detail beside it, so a contact with
						// only a Name gives false here but true for ContactPerson.
						return !string.IsNullOrWhiteSpace(contact.Name) && (!string.IsNullOrWhiteSpace(contact.Email) || !string.IsNullOrWhiteSpace(contact.TelephoneNumber));
					case ConversionType.ContactEmail:
						// Requires both email and telephone; whitespace-only values count as
						// absent.
						return !string.IsNullOrWhiteSpace(contact.Email) && !string.IsNullOrWhiteSpace(contact.TelephoneNumber);
				}
			}

			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		private bool TryGetConversionType(object parameter, out ConversionType result)
		{
			result = default;

			// The name must match a ConversionType member exactly and case-sensitively, so numeric
			// strings are rejected before TryParse sees them.
			if (parameter is string value && Enum.IsDefined(typeof(ConversionType), parameter))
				return Enum.TryParse(value, out result);

			return false;
		}
	}
}
