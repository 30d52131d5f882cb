/*
 * Request body holding only a username, marked Required for data-annotations validation.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Api.Users.Sdk.Models.Users
{
    public class UsernameModel
    {
        [Required]
        [JsonProperty("username")]
        public string Username { get; set; }
    }
}
