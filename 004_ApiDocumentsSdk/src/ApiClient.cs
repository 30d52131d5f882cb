/*
 * Holds one lazily created DocumentsClient for the whole process, built on a single static
 * HttpClient shared by every caller.
 */
using System.Net.Http;
using Api.Common.Sdk;
using Api.Documents.Sdk.Models;

namespace Api.Documents.Sdk
{
	public class ApiClient : BaseClient
	{
		private static readonly HttpClient httpClient = new HttpClient();

		private static DocumentsClient generatedDocumentsv2;

		public static DocumentsClient DocumentsGenerated
		{
			get
			{
				// If two threads race, CompareExchange keeps whichever client was stored first.
				if (generatedDocumentsv2 == null)
					System.Threading.Interlocked.CompareExchange(ref generatedDocumentsv2, new DocumentsClient(httpClient), null);

				return generatedDocumentsv2;
			}
		}
	}
}
