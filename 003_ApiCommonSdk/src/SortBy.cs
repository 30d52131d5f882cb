using System.Collections.Generic;

namespace Api.Common.Sdk
{
	/// <summary>
	/// Sort criterion on one field, sent as sortBy=&lt;ascending or descending token&gt;; several criteria repeat sortBy in order of precedence.
	/// </summary>
	public class SortBy : ISortCriteria
	{
		private const string QueryParameterName = "sortBy";

		private readonly string _AscendingToken;

		private readonly string _DescendingToken;

		public SortBy(string key, SortOrder order, string ascendingToken, string descendingToken, string description = null)
		{
			Key = key;
			Order = order;
			_AscendingToken = ascendingToken;
			_DescendingToken = descendingToken;
			Description = description;
		}

		public string Key { get; }

		public SortOrder Order { get; set; }

		public string Description { get; set; }

		public IEnumerable<KeyValuePair<string, string>> QueryParameters =>
			new KeyValuePair<string, string>(QueryParameterName, Order == SortOrder.Descending ? _DescendingToken : _AscendingToken).ToEnumerable();
	}
}
