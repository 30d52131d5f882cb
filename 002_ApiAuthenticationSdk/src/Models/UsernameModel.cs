/*
 * Payload carrying a username, relay state and factor type, all marked required, with the factor
 * type defaulting to EMAIL.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Api.Authentication.Sdk.Models
{
	public class UsernameModel
	{
		[Required]
		[JsonProperty("username")]
		public string Username { get; set; }

		[Required]
		[JsonProperty("relayState")]
		public string RelayState { get; set; }
  
		[Required]
		[JsonProperty("factorType")]
		public string FactorType { get; set; } = "EMAIL";
	}
}
