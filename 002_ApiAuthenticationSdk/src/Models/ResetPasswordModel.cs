/*
 * Password-reset payload: a required token plus a password that data-annotation validation limits
 * to 6 to 256 characters.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Api.Authentication.Sdk.Models
{
	public class ResetPasswordModel
	{
		[JsonProperty("token")]
        [Required]
        public string Token { get; set; }

        [JsonProperty("password")]
        [StringLength(256, MinimumLength = 6)]
        public string Password { get; set; }
	}
}
