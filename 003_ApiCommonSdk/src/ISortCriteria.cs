/*
 * Sort contract with a key, an order, a description and query pairs. SortOrder adds Undefined
 * besides the two directions.
 */
using System.Collections.Generic;

namespace Api.Common.Sdk
{
	public interface ISortCriteria
	{
		string Key { get; }

		SortOrder Order { get; set; }

		string Description { get; set; }

		IEnumerable<KeyValuePair<string, string>> QueryParameters { get; }
	}

	public enum SortOrder
	{
		Ascending,
		Descending,
		Undefined
	}
}
