using Newtonsoft.Json;

namespace Api.Authentication.Sdk.Models
{
	/// <summary>
	/// Body of the OAuth2 token endpoint's answer (password, refresh and impersonation grants).
	/// </summary>
	public class TokenResponseModel
	{
		[JsonProperty("access_token")]
		public string AccessToken { get; set; }

		[JsonProperty("refresh_token")]
		public string RefreshToken { get; set; }
	}
}
