/*
 * Maps a type name to a JSON-schema style pair: ToDataType returns the broad kind and
 * ToDataTypeFormat returns an optional format, so "long" gives Integer with Int64 and "float"
 * gives Number with Float. Both methods lower-case the input first, so matching ignores case, and
 * a null name throws NullReferenceException at ToLower.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.Events.Helpers
{
	public static class JsonDataType
	{
		public static DataType ToDataType(string commontype)
		{
			switch (commontype.ToLower())
			{
				case "integer":
					return DataType.Integer;
				case "long":
					return DataType.Integer;
				case "float":
					return DataType.Number;
				case "double":
					return DataType.Number;
				case "string":
					return DataType.String;
				case "boolean":
					return DataType.Boolean;
				case "date":
					return DataType.String;
				case "dateTime":
					return DataType.String;
			}
			// Unknown names such as "decimal" fall back to String, so any non-null input gets a
			// type.
			return DataType.String;
		}

		public static DataTypeFormat? ToDataTypeFormat(string commontype)
		{
			switch (commontype.ToLower())
			{
				case "integer":
					return DataTypeFormat.Int32;
				case "long":
					return DataTypeFormat.Int64;
				case "float":
					return DataTypeFormat.Float;
				case "double":
					return DataTypeFormat.Double;
				case "date":
					return DataTypeFormat.Date;
				case "datetime":
					return DataTypeFormat.Datetime;
			}
			// Names with no format, such as "string", "boolean" or unknown ones, give null.
			return null;
		}

		public enum DataType
		{
			[EnumMember(Value = "string")]
			[Description("String")]
			String = 0,
			[EnumMember(Value = "number")]
			[Description("Number")]
			Number = 1,
			[EnumMember(Value = "integer")]
			[Description("Integer")]
			Integer = 2,
			[EnumMember(Value = "boolean")]
			[Description("Boolean")]
			Boolean = 3
		}

		public enum DataTypeFormat
		{
			[EnumMember(Value = "int32")]
			[Description("Int32")]
			Int32 = 0,
			[EnumMember(Value = "int64")]
			[Description("Int64")]
			Int64 = 1,
			[EnumMember(Value = "float")]
			[Description("Float")]
			Float = 2,
			[EnumMember(Value = "double")]
			[Description("Double")]
			Double = 3,
			[EnumMember(Value = "date")]
			[Description("Date")]
			Date = 4,
			/// <summary>
			/// The JSON value carries a hyphen, "date-time", unlike the member name.
			/// </summary>
			[EnumMember(Value = "date-time")]
			[Description("Date-Time")]
			Datetime = 5
		}
	}
}
