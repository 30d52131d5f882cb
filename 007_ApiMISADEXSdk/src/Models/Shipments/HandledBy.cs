/*
 * A two-valued choice, SelreVel or Other, numbered from 1, so a default 0 matches neither member.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum HandledBy
    {
        [EnumMember(Value = "selreVel")]
        SelreVel = 1,
        [EnumMember(Value = "other")]
        Other = 2,
    }
}
