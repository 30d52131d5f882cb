/*
 * Sign-up request body with full name, phone number, email address, company name and country, all
 * plain strings with no validation attributes.
 */
using Newtonsoft.Json;

namespace Api.Users.Sdk.Models.Users.Payloads
{
    public class SignUpModel
    {
        [JsonProperty("fullName")]
        public string FullName { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("companyName")]
        public string CompanyName { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }
    }
}
