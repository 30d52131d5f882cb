/*
 * Distance unit codes whose integer values equal the matching MeasurementUnit members.
 */
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Models
{
	public enum DistanceUnitCode
	{
		[EnumMember(Value = "kmt")]
		KMT = (int)MeasurementUnit.KMT,
		[EnumMember(Value = "smi")]
		SMI = (int)MeasurementUnit.SMI,
	}
}
