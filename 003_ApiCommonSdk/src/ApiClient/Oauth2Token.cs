/*
 * Newtonsoft mapping of the token endpoint's JSON reply, with every field read as a string except
 * the product list array. Required.Default lets any field be absent and left null.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace Api.Common.Sdk.ApiClient
{
	public class Oauth2Token
	{
		[JsonProperty("refresh_token_expires_in", Required = Required.Default)]
		public string RefreshTokenExpiresIn { get; set; }

		[JsonProperty("JFHLocale", Required = Required.Default)]
		public string JFHLocale { get; set; }

		[JsonProperty("token_type", Required = Required.Default)]
		public string TokenType { get; set; }

		[JsonProperty("issued_at", Required = Required.Default)]
		public string IssuedAt { get; set; }

		[JsonProperty("client_id", Required = Required.Default)]
		public string ClientId { get; set; }

		[JsonProperty("JFHFullname", Required = Required.Default)]
		public string JFHFullname { get; set; }

		[JsonProperty("application_name", Required = Required.Default)]
		public string ApplicationName { get; set; }

		[JsonProperty("scope", Required = Required.Default)]
		public string Scope { get; set; }

		[JsonProperty("JFHLanguage", Required = Required.Default)]
		public string JFHLanguage { get; set; }

		[JsonProperty("refresh_token_issued_at", Required = Required.Default)]
		public string RefreshTokenIssuedAt { get; set; }

		/// <summary>
		/// CheckUserToken passes this to int.Parse. It must hold whole seconds, such as "3600";
		/// null or fractional text throws.
		/// </summary>
		[JsonProperty("expires_in", Required = Required.Default)]
		public string ExpiresIn { get; set; }

		[JsonProperty("refresh_count", Required = Required.Default)]
		public string RefreshCount { get; set; }

		[JsonProperty("refresh_token_status", Required = Required.Default)]
		public string RefreshTokenStatus { get; set; }

		[JsonProperty("api_product_list", Required = Required.Default)]
		public string ApiProductList { get; set; }

		/// <summary>
		/// This is the array form, while ApiProductList above holds the same JSON key family as a
		/// single string.
		/// </summary>
		[JsonProperty("api_product_list_json", Required = Required.Default)]
		public string[] ApiProductListJson { get; set; }

		[JsonProperty("JFHRegion", Required = Required.Default)]
		public string JFHRegion { get; set; }

		[JsonProperty("organization_name", Required = Required.Default)]
		public string OrganizationName { get; set; }

		[JsonProperty("developeremail", Required = Required.Default)]
		public string DeveloperEmail { get; set; }

		/// <summary>
		/// CheckUserToken copies this value into Credentials.Token. It is the only field besides
		/// ExpiresIn that the shown code reads.
		/// </summary>
		[JsonProperty("access_token", Required = Required.Default)]
		public string AccessToken { get; set; }

		[JsonProperty("refresh_token", Required = Required.Default)]
		public string RefreshToken { get; set; }

		[JsonProperty("JFHUserName", Required = Required.Default)]
		public string JFHUserName { get; set; }

		[JsonProperty("JFHTermsConditionsAccepted", Required = Required.Default)]
		public string JFHTermsConditionsAccepted { get; set; }

		[JsonProperty("status", Required = Required.Default)]
		public string Status { get; set; }
	}

}
