/*
 * Three shipment states numbered 1 to 3; its wire string delivered is also used by
 * LocationStatus.ConfirmedArrived, so the string alone does not tell the two types apart.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum ShipmentStatusCode
    {
        [EnumMember(Value = "notShipped")]
        NotShipped = 1,
        [EnumMember(Value = "shipped")]
        Shipped = 2,
        [EnumMember(Value = "delivered")]
        Delivered = 3,
    }
}
