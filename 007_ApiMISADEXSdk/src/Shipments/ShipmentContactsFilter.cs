using System.Collections.Generic;
using System.Linq;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;

namespace Api.MISADEX.Sdk.Shipments
{
	/// <summary>
	/// Filters for use with the <see cref="IShipmentClient.GetContacts(System.Collections.Generic.IEnumerable{IFilter}, System.Threading.CancellationToken)"/>
	/// </summary>
	/// <threadsafety static="true" instance="true"/>
	public sealed class ShipmentContactsFilter : FilterConverters
	{
		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string FromRole = "role";

		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string FromUserActsFor = "userActsFor";

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<IEnumerable<PartyRole>> ForRoles(IEnumerable<PartyRole> value, string description = null)
		{
			// ToArray snapshots the roles when the filter is built, and a null argument stays
			// null. ToQueryParameters then calls Select on it, which throws for null.
			return new FilterT<IEnumerable<PartyRole>>(FromRole, value?.ToArray(), ToQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<bool> ForUserActsFor(bool value, string description = null)
		{
			// The bool is formatted by the inherited ToQueryParameters overload, because this
			// class declares none for bool.
			return new FilterT<bool>(FromUserActsFor, value, ToQueryParameters, description);
		}

		private static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, IEnumerable<PartyRole> value)
		{
			// Each role becomes its own pair under the same key, so two roles send "role" twice.
			// An empty sequence sends no parameter at all, and a duplicate role is sent twice.
			return value.Select(v => new KeyValuePair<string, string>(key, ToEnumMemberString(v)));
		}
	}
}
