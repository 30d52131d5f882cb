/*
 * Extends Profile with the user's id and active flag, inheriting the Specified handling for phone
 * number, region and language.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Api.Common.Sdk.Helpers;

namespace Api.Users.Sdk.Models.Users
{
    public class User : Profile
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("active")]
        public bool Active { get; set; }
    }
}
