/*
 * Entity types an event can concern; EventsFilter passes the chosen members through
 * ToEnumMemberString to build the entityTypes query parameter.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.Events.Sdk.Models.Events
{
	public enum EventEntityType
	{
		[EnumMember(Value = "shipment")]
		[Description("Shipment")]
		Shipment = 1,

		[EnumMember(Value = "invoice")]
		[Description("Invoice")]
		Invoice = 2,

		[EnumMember(Value = "quote")]
		[Description("Quote")]
		Quote = 3,

		[EnumMember(Value = "emission")]
		[Description("Emission")]
		Emission = 4,

		[EnumMember(Value = "user")]
		[Description("user")]
		User = 5,

		[EnumMember(Value = "payment")]
		[Description("payment")]
		Payment = 6,

		[EnumMember(Value = "party")]
		[Description("party")]
		Party = 7,

		/// <summary>
		/// Numbers 8 and 9 are unused; explicit values keep each member's number fixed.
		/// </summary>
		[EnumMember(Value = "document")]
		[Description("document")]
		Document = 10
	}
}
