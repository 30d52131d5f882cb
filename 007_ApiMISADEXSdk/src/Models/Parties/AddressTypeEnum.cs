/*
 * Declares an address type enum whose only member is Pickup, valued 0.
 */
namespace Api.MISADEX.Sdk.Models.Parties
{
    public enum AddressTypeEnum
    {
        Pickup,
    }
}
