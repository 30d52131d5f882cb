/*
 * Password reset body: Token is marked Required, and Password must be 6 to 256 characters when
 * present. Both checks run only under data-annotations validation, and a null password passes
 * StringLength.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Api.Users.Sdk.Models.Users
{
    public class ResetPasswordModel
    {
        [Required]
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("password")]
        [StringLength(256, MinimumLength = 6)]
        public string Password { get; set; }
    }
}
