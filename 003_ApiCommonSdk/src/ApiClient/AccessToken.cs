/*
 * Holds a settable bearer token string, null until assigned; Credentials extends it.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace Api.Common.Sdk.ApiClient
{
	public class AccessToken
	{
		public AccessToken()
		{
		}

		public  string Token { get; set; }
	}
}
