/*
 * Emission unit codes that reuse MeasurementUnit integer values.
 */
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Models
{
	public enum EmissionUnitCode
	{
		/// <summary>
		/// The value -1 has no MeasurementUnit counterpart.
		/// </summary>
		[EnumMember(Value = "notAvailable")]
		NotAvailable = -1,
		[EnumMember(Value = "tne")]
		TNE = (int)MeasurementUnit.TNE,
		[EnumMember(Value = "ltn")]
		LTN = (int)MeasurementUnit.LTN,
		[EnumMember(Value = "mj")]
		MJ = (int)MeasurementUnit.MJ,
		[EnumMember(Value = "kwh")]
		KWH = (int)MeasurementUnit.KWH,
		[EnumMember(Value = "dieselequivalent")]
		Dieselequivalent = (int)MeasurementUnit.Dieselequivalent,
		/// <summary>
		/// This maps to MeasurementUnit.Kilogram, whose serialized name is "kilogram", and not to
		/// MeasurementUnit.KGM.
		/// </summary>
		[EnumMember(Value = "kgm")]
		KGM = (int)MeasurementUnit.Kilogram,
	}
}
