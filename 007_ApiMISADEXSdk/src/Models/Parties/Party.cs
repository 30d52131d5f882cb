using Api.MISADEX.Sdk.Models.ShipmentParties;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Parties
{
    /// <summary>
    /// A party as served by v1/parties/{id}: the shipment party reference plus its address.
    /// </summary>
    public class Party : Shipments.Party
    {
        [JsonProperty("address")]
        public AddressInfo Address { get; set; }
    }

    /// <summary>
    /// Answer of v1/parties/{id}/address for the requested address types; no caller reads a member yet.
    /// </summary>
    public class AddressTypes
    {
    }
}
