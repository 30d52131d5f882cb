/*
 * Temperature unit codes with the values of MeasurementUnit.CEL and FAH, returned by the Celsius
 * and Fahrenheit Unit properties.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Models
{
	public enum TemperatureUnitCode
	{
		[EnumMember(Value = "cel")]
		[Description("Celsius")]
		CEL = (int)MeasurementUnit.CEL,
		[EnumMember(Value = "fah")]
		[Description("Fahrenheit")]
		FAH = (int)MeasurementUnit.FAH
	}
}
