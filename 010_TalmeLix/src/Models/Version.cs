/*
 * JSON model for version info per platform. The ios and android fields each hold an OS object with
 * a minimum version string and a latest version that carries its notification type.
 */
using System;
using Newtonsoft.Json;

namespace TalmeLix.Models
{
    public class Version
    {
        [JsonProperty("ios")]
        public OS iOS { get; set; }
        
        [JsonProperty("android")]
        public OS Android { get; set; }
    }

    public class OS
    {
        [JsonProperty("minimumVersion")]
        public string MinimumVersion { get; set; }
        
        [JsonProperty("latestVersion")]
        public Latestversion LatestVersion { get; set; }
    }

    public class Latestversion
    {
        [JsonProperty("version")]
        public string Version { get; set; }
        
        [JsonProperty("notificationType")]
        public NotificationType NotificationType { get; set; }
    }
}
