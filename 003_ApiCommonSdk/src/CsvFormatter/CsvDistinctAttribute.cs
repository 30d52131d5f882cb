/*
 * Attribute that marks a property with an equality comparer type. The type is stored unchecked,
 * the attribute is allowed once per property, and it is inherited.
 */
using System;

namespace Api.Common.Sdk.CsvFormatter
{
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public class CsvDistinctAttribute : Attribute
	{
		public CsvDistinctAttribute(Type equalityComparerType)
		{
			this.EqualityComparerType = equalityComparerType;
		}

		public Type EqualityComparerType { get; }
	}
}
