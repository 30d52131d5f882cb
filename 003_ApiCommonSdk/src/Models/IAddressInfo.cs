/*
 * Settable string fields of a postal address: three lines, a postal code, and code–name pairs for
 * country, subdivision and town.
 */
using System;

namespace Api.Common.Sdk.Models
{
	public interface IAddressInfo
	{
		String AddressLine1 { get; set; }
		String AddressLine2 { get; set; }
		String AddressLine3 { get; set; }
		String CountryCode { get; set; }
		String CountryName { get; set; }
		String CountrySubEntityCode { get; set; }
		String CountrySubEntityName { get; set; }
		String PostalCode { get; set; }
		String TownCode { get; set; }
		String TownName { get; set; }
	}
}
