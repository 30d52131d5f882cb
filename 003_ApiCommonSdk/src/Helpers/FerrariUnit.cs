/*
 * Declares ICanDoConversion, which exposes a settable ConversionBase, and OutputUnit, which lists
 * metric and two imperial systems with their serialized names.
 */
using Api.Common.Sdk.Models;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Api.Common.Sdk.Helpers
{
	public interface ICanDoConversion
	{
		ConversionBase Conversion { get; set; }
	}

	public enum OutputUnit
	{
		[Description("Metric system")]
		[EnumMember(Value = "metric")]
		Metric,
		[Description("Imperial (British)")]
		[EnumMember(Value = "imperialUK")]
		ImperialUK,
		[Description("Imperial (American)")]
		[EnumMember(Value = "imperial")]
		Imperial
	}
}
