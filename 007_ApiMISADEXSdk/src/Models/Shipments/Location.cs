using System.Net.Http;
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// movement location model
    /// </summary>
    public class Location : LocationAbstract {

    }
}
