/*
 * Request body holding the old and new password under oldPassword and newPassword.
 */
using Newtonsoft.Json;

namespace Api.Users.Sdk.Models.Users
{
    public class ChangePasswordModel
    {
        [JsonProperty("oldPassword")]
        public string OldPassword { get; set; }

        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }
    }
}
