/*
 * Volume unit codes; the single member shares MeasurementUnit.CBM's integer value.
 */
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Models
{
	public enum VolumeUnitCode
	{
		[EnumMember(Value = "cbm")]
		CBM = (int)MeasurementUnit.CBM
	}
}
