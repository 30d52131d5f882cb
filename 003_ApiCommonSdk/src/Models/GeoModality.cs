/*
 * Transport modes with serialized names. Numbering starts at 1, so default(GeoModality), which is
 * zero, matches no named member.
 */
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Models
{
	public enum GeoModality
	{
		[EnumMember(Value = "maritime")]
		Maritime = 1,
		[EnumMember(Value = "train")]
		Train,
		[EnumMember(Value = "truck")]
		Truck,
		[EnumMember(Value = "air")]
		Air,
		[EnumMember(Value = "mail")]
		Mail,
		[EnumMember(Value = "multimodal")]
		Multimodal,
		[EnumMember(Value = "fixedTransport")]
		FixedTransport,
		[EnumMember(Value = "inlandWater")]
		InlandWater
	}
}
