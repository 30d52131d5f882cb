/*
 * User profile fields with camelCase keys and Required.Default, so any key may be missing from the
 * JSON. Assigning phone number, region or language through its setter also raises the matching
 * Specified flag, and reading a key that is present does the same, even when its value is null,
 * under default null handling.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Api.Common.Sdk.Helpers;

namespace Api.Users.Sdk.Models.Users
{
    public enum UserType {

        [Display(Name="I")]
        [EnumMember(Value= "I")]
        Internal,

        [EnumMember(Value= "E")]
        [Display(Name="E")]
        External,

        [EnumMember(Value= "N")]
        [Display(Name="N")]
        Null
    }

    public class Profile
    {
        /// <summary>
        /// Json.NET's default contract resolver treats these public bool fields as Specified
        /// members of the same-named properties. PhoneNumber, Region and Language are written only
        /// when their flag is true, so an assigned null is sent as null while a field never
        /// assigned is left out.
        /// </summary>
        [JsonIgnore]
        public bool PhoneNumberSpecified;
        [JsonIgnore]
        public bool RegionSpecified; 
        [JsonIgnore]
        public bool LanguageSpecified;

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("firstName", Required = Required.Default)]
        public string FirstName { get; set; }

        [JsonProperty("lastName", Required = Required.Default)]
        public string LastName { get; set; }

        [JsonProperty("emailAddress", Required = Required.Default)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// With no string converter here, a missing userType leaves Internal (0), and unless the
        /// settings add one the value travels as a number, not I, E or N.
        /// </summary>
        [JsonProperty("userType", Required = Required.Default)]
        public UserType UserType { get; set; }

        private string _phoneNumber;
        /// <summary>
        /// StringLength is checked only by data-annotations validation; JSON reading and writing do
        /// not enforce it.
        /// </summary>
        [StringLength(40)]
        [JsonProperty("phoneNumber", Required = Required.Default)]
        public string PhoneNumber {
            // Any assignment, null included, marks the phone number as specified.
            get => _phoneNumber; set
            {
                _phoneNumber = value;
                this.PhoneNumberSpecified = true;
            }
        }

        /// <summary>
        /// Nullable, so an absent or null value stays distinct from false.
        /// </summary>
        [JsonProperty("termsOfUseAccepted", Required = Required.Default)]
        public bool? TermsOfUseAccepted { get; set; }

        string _Region;
        [JsonProperty("region", Required = Required.Default)]
        [StringLength(5)]
        public string Region
        {
            get => _Region; set
            {
                _Region = value;
                RegionSpecified = true;
            }
        }

        string _language;
        [JsonProperty("language", Required = Required.Default)]
        [StringLength(2)]
        public string Language
        {
            get => _language; set
            {
                _language = value;
                LanguageSpecified = true;
            }
        }

        [JsonProperty("features")]
        public string[] Features { get; set; }
    }
}
