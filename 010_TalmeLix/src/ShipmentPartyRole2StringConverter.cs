/*
 * Maps a shipment PartyRole to its localized label for a string target, or reports whether a role
 * is present for a bool target. Convert picks the branch by target type, and ConvertToString holds
 * the role-to-resource mapping. Any other target type throws.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	[Preserve(AllMembers = true)]
	public class ShipmentPartyRole2StringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType == typeof(bool))
			{
				// True only for a boxed PartyRole; null or a value of any other type gives false.
				return value is PartyRole;
			}

			if (targetType == typeof(string))
			{
				// The as-cast turns null or a non-PartyRole value into an empty nullable, which
				// ConvertToString renders as an empty string.
				return ConvertToString(value as PartyRole?);
			}

			throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		private string ConvertToString(PartyRole? value)
		{
			if (!value.HasValue)
				return string.Empty;

			switch (value.Value)
			{
				case PartyRole.Agent:
					return AppResources.shipment_partyrole_agent;
				case PartyRole.Carrier:
					return AppResources.shipment_partyrole_carrier;
				case PartyRole.SoldTo:
					return AppResources.shipment_partyrole_soldto;
				case PartyRole.ShipFrom:
					return AppResources.shipment_partyrole_shipfrom;
				case PartyRole.NotifyParty:
					return AppResources.shipment_partyrole_notifyparty;
				case PartyRole.OtherParty:
					return AppResources.shipment_partyrole_otherparty;
				case PartyRole.ServiceProvider:
					return AppResources.shipment_partyrole_serviceprovider;
				case PartyRole.SoldBy:
					return AppResources.shipment_partyrole_soldby;
				case PartyRole.ShipTo:
					return AppResources.shipment_partyrole_shipto;
				case PartyRole.ServiceCustomer:
					return AppResources.shipment_partyrole_servicecustomer;
			}

			// Any role value not listed above also produces an empty string instead of throwing.
			return string.Empty;
		}
	}
}
