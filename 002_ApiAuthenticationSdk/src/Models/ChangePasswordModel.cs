/*
 * Password-change payload where each password is wrapped in a Password object, serializing as
 * {"value": ...} under oldPassword and newPassword.
 */
using Newtonsoft.Json;

namespace Api.Authentication.Sdk.Models
{
	public class ChangePasswordModel
	{
		[JsonProperty("oldPassword")]
        public Password OldPassword { get; set; }

        [JsonProperty("newPassword")]
		public Password NewPassword { get; set; }
	}
  
	public class Password
	{
		public Password(string plain)
		{
			this.Value = plain;
		}

		public Password()
		{
		}

		[JsonProperty("value")]
		public string Value { get; set; }
	}
}
