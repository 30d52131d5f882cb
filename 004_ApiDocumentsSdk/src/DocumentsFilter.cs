/*
 * Factory methods for the filters accepted by the documents listing. Each one pairs a
 * query-parameter name constant with the caller's value and the ToQueryParameters converter
 * inherited from FilterConverters. DocumentsClient.GetDocumentsAsync then expands those filters
 * into query parameters. A null value stays null instead of becoming a sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Api.Common.Sdk;

namespace Api.Documents.Sdk
{
	/// <summary>
	/// Provides a set of static properties and methods for creating Api Filters for GET of Documents.
	/// </summary>
	public class DocumentsFilter : FilterConverters
	{
		/// <summary>
		/// These are the parameter names sent to the API. Both ForReferences overloads use
		/// DocumentTypeCode.
		/// </summary>
		public const string ReferenceType = "referenceType";
		public const string ReferenceValue = "referenceValue";
		public const string DocumentTypeCode = "documentTypeCode";
		public const string QuoteReferences = "quoteReferences";
		public const string ShipmentIds = "shipmentIds";
		public const string ServiceIds = "serviceIds";
		public const string InvoiceIds = "invoiceIds";

		public static IFilterT<string> ForReferenceType(string value, string description = null)
		{
			return new FilterT<string>(ReferenceType, value, ToQueryParameters, description);
		}

		public static IFilterT<string> ForReferenceValue(string value, string description = null)
		{
			return new FilterT<string>(ReferenceValue, value, ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForReferences(string value, string description = null)
		{
			// A single string is wrapped as a one-element sequence so it goes through the same
			// sequence converter as the list overloads. The ?. operator keeps null from becoming a
			// sequence that holds null.
			return new FilterT<IEnumerable<string>>(DocumentTypeCode, value?.ToEnumerable(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForReferences(IEnumerable<string> value, string description = null)
		{
			// ToArray copies the caller's sequence when the filter is made, so later changes to
			// that sequence, or a lazy query running again, cannot alter the filter.
			return new FilterT<IEnumerable<string>>(DocumentTypeCode, value?.ToArray(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForQuoteReferences(IEnumerable<string> value, string description = null)
		{
			return new FilterT<IEnumerable<string>>(QuoteReferences, value?.ToArray(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForShipmentIds(IEnumerable<string> value, string description = null)
		{
			return new FilterT<IEnumerable<string>>(ShipmentIds, value?.ToArray(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForServiceIds(IEnumerable<string> value, string description = null)
		{
			return new FilterT<IEnumerable<string>>(ServiceIds, value?.ToArray(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForInvoiceIds(IEnumerable<string> value, string description = null)
		{
			return new FilterT<IEnumerable<string>>(InvoiceIds, value?.ToArray(), ToQueryParameters, description);
		}
	}
}
