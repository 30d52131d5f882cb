using System;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Api.Common.Sdk.ApiClient
{
	/// <summary>
	/// Password-grant login data. These values are sent as form fields to OktaDomain whenever the
	/// token is refreshed.
	/// </summary>
	public class Credentials : AccessToken
	{
		public Credentials()
		{
		}

		#region properties
		/// <summary>
		/// Your username
		/// </summary>
		public String Username { get; set; }
		/// <summary>
		/// Your password
		/// </summary>
		public String Password { get; set; }
		/// <summary>
		/// Your client ID defined in the Okta Admin panel
		/// </summary>
		public String ClientID { get; set; }
		/// <summary>
		/// Your client secret defined in the Okta Admin panel
		/// </summary>
		public String ClientSecret { get; set; }

		/// <summary>
		/// Full Url of your custom OKTA domain/Issuer
		/// </summary>
		public String OktaDomain { get; set; } = "https://login.tenant.example/oauth2/AUTH_SERVER_ID/v1/token";

		/// <summary>
		/// Scope for which you obtain the authorisation token
		/// </summary>
		public String Scope { get; set; } = "offline_access";
		/// <summary>
		/// A UTC time, compared against DateTime.UtcNow. Left unset, it forces a refresh on the
		/// first check.
		/// </summary>
		public DateTime TokenExpiry { get; set; }
		#endregion
	}

}
