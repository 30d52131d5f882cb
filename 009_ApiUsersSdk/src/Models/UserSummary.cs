/*
 * A short view of a user: id, first name, last name and email address, with camelCase JSON keys.
 */
using Newtonsoft.Json;

namespace Api.Users.Sdk.Models
{
    public class UserSummary
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }
    }
}
