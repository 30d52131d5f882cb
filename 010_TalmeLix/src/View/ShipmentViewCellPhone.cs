namespace TalmeLix.View
{
    /// <summary>
    /// The phone list shows the same shipment cell as the tablet list.
    /// </summary>
    public class ShipmentViewCellPhone : ShipmentViewCellTablet
    {
    }
}
