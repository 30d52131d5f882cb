/*
 * Enumerates measurement categories and a flat list of units with descriptions and serialized
 * names.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Models
{
	#region Attributes
	public enum MeasurementUnitType
	{
		[Description("Volume")]
		[EnumMember(Value = "v")] V,
		[Description("Temperature")]
		[EnumMember(Value = "t")] T,
		[Description("Weight")]
		[EnumMember(Value = "w")] W,
		[Description("Emmision")]
		[EnumMember(Value = "e")] E,
		[Description("Speed")]
		[EnumMember(Value = "s")] S,
		[Description("Distance")]
		[EnumMember(Value = "d")] D
	}

	/// <summary>
	/// Values are implicit from 0 in declaration order. Other unit enums cast from these members,
	/// so inserting or reordering members here shifts their values too.
	/// </summary>
	public enum MeasurementUnit
	{
		[Description("Kilogram")]
		[EnumMember(Value = "kgm")] KGM,
		[Description("Pound-mass")]
		[EnumMember(Value = "lbs")] LBR,
		[Description("Kelvin")]
		[EnumMember(Value = "kel")] KEL,
		[Description("Tonne")]
		[EnumMember(Value = "tonne")] TNE,
		[EnumMember(Value = "megajoule")] MJ,
		[EnumMember(Value = "kilowatthours")] KWH,
		[EnumMember(Value = "dieselequivalent")] Dieselequivalent,
		/// <summary>
		/// This member is separate from KGM, with a different value and serialized name;
		/// EmissionUnitCode.KGM points here.
		/// </summary>
		[EnumMember(Value = "kilogram")] Kilogram,
		[Description("Ton")]
		[EnumMember(Value = "Ton")] LTN,
		[Description("Knot")]
		[EnumMember(Value = "knot")] KNT,
		[Description("Celcius")]
		[EnumMember(Value = "cel")] CEL,
		[Description("Fahrenheit")]
		[EnumMember(Value = "fah")] FAH,
		[Description("Kilometers")]
		[EnumMember(Value = "kilometer")] KMT,
		[Description("Miles")]
		[EnumMember(Value = "mile")] SMI,
		[Description("Cubic meter")]
		[EnumMember(Value = "cbm")] CBM
	}
	#endregion
}
