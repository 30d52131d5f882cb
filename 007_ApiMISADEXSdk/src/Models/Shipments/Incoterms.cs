using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Incoterm enum
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum Incoterms {
        /// <summary>
        /// &quot;Ex-Works&quot; To be noted: When the goods are made available at seller&apos;s premises
        /// </summary>
        EXW = 1,
        /// <summary>
        /// &quot;Free Alongside Ship&quot;
        /// </summary>
        FAS = 2,
        /// <summary>
        /// &quot;Free Carrier&quot;
        /// </summary>
        FCA = 3,
        /// <summary>
        /// &quot;Free Carrier at a named place: The seller is deemed to have fulfilled his obligations to deliver when he has handed over the goods, cleared for export, into the charge of the carrier named by the buyer at the named place or point
        /// </summary>
        FCA2 = 4,
        /// <summary>
        /// &quot;Free On Board&quot; is one of the international commercial terms or Incoterms
        /// </summary>
        FOB = 5,
        /// <summary>
        /// &quot;Cost and Freight&quot; is a trade term and shipping quotation requiring the seller to arrange and pay for the costs and freight necessary to bring goods to the named port of destination
        /// </summary>
        CFR = 6,
        /// <summary>
        /// &quot;Cost, Insurance, and Freight&quot;
        /// </summary>
        CIF = 7,
        /// <summary>
        /// &quot;Carriage and Insurance Paid to&quot;
        /// </summary>
        CIP = 8,
        /// <summary>
        /// &quot;Delivered At Place&quot;
        /// </summary>
        DAP = 9,
        /// <summary>
        /// &quot;Delivered At Place Unloaded&quot;
        /// </summary>
        DPU = 10,
        /// <summary>
        /// &quot;Delivered Duty Paid&quot;
        /// </summary>
        DDP = 11,
    }
}
