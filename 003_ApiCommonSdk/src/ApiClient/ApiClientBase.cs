/*
 * Base class for API clients that holds an AccessToken and refreshes it when asked. CheckUserToken
 * acts only when that token is a Credentials whose TokenExpiry has passed. It posts a password
 * grant to OktaDomain through the caller's HttpClient, parses the reply as Oauth2Token, and
 * updates Token and TokenExpiry in place on the same object. The call blocks the caller until the
 * request completes.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Api.Common.Sdk.ApiClient
{
	public abstract class ApiClientBase
	{
		#region Protected
		protected void CheckUserToken(HttpClient client)
		{
			if (AccessToken != null)
			{
				var credential = AccessToken as Credentials;
				// TokenExpiry starts at DateTime.MinValue, so a fresh Credentials refreshes on its
				// first check, while the default plain AccessToken never refreshes.
				if (credential != null && credential.TokenExpiry < DateTime.UtcNow)
				{
					Task.Run(async () =>
					{
						try
						{
							using (var req = new HttpRequestMessage())
							{
								req.Method = HttpMethod.Post;
								req.RequestUri = new Uri(credential.OktaDomain);
								req.Content = new FormUrlEncodedContent(
									new Dictionary<string, string>
									{
										["grant_type"] = "password",
										["client_id"] = credential.ClientID,
										["client_secret"] = credential.ClientSecret,
										["username"] = credential.Username,
										["password"] = credential.Password,
										["scope"] = credential.Scope
									});
								using (var res = await client.SendAsync(req))
								{
									var response = await res.Content.ReadAsStringAsync();
									var token = JsonConvert.DeserializeObject<Oauth2Token>(response);
									credential.Token = token.AccessToken;
									// expires_in must be an integer number of seconds: "3600" sets
									// expiry one hour from now, and missing or non-numeric text
									// throws into the catch.
									credential.TokenExpiry = DateTime.UtcNow.AddSeconds(int.Parse(token.ExpiresIn));
								}
							}
						}
						catch (Exception e)
						{
							// A failure is only printed. Expiry is set last, so it stays in the
							// past and the next check tries again.
							Console.WriteLine(e.Message);
						}
					}).GetAwaiter().GetResult();
				}
			}
		}

		#endregion
		#region Properies
		public AccessToken AccessToken { get; set; } = new AccessToken();
		#endregion
	}
}
