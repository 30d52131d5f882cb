/*
 * Filter contracts. IFilter gives a key, value type, description and query pairs, and IFilterT
 * adds a typed settable value.
 */
using System;
using System.Collections.Generic;

namespace Api.Common.Sdk
{
	public interface IFilterT<TValue> : IFilter
	{
		TValue Value { get; set; }
	}

	public interface IFilter
	{
		string Key { get; }

		Type ValueType { get; }

		string Description { get; set; }

		IEnumerable<KeyValuePair<string, string>> QueryParameters { get; }
	}
}
