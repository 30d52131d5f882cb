/*
 * Data-less marker attribute allowed on fields, properties, parameters and return values.
 */
using System;

namespace Api.Common.Sdk.CsvFormatter
{
	[AttributeUsage(
		AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue
	)]
	public class CsvIgnoreAttribute : Attribute
	{
	}
}
