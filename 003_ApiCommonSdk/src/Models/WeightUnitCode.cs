/*
 * Weight units sharing MeasurementUnit values. LBR serializes as "lbr" here, while
 * MeasurementUnit.LBR serializes as "lbs".
 */
using Api.Common.Sdk.Helpers;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Models
{
	public enum WeightUnitCode
	{
		[EnumMember(Value = "kgm")]
		[Description("Kilogram")]
		KGM = (int)MeasurementUnit.KGM,
		[EnumMember(Value = "lbr")]
		[Description("Pound-mass")]
		LBR = (int)MeasurementUnit.LBR
	}
}
