using System.Collections.Generic;
namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// A class to represent a currency's country
	/// </summary>
	public class Currencies : List<string>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Currencies" /> class.
		/// </summary>
		public Currencies()
		{
		}
	}
}
