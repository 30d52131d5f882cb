using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Each value is serialised by its EnumMember text, for example WTW becomes "wtw". Zero means
    /// not available, which is also the default of an unset field.
    /// </summary>
    public enum EmissionCalculation
    {
        /// <summary>
        /// Not Available
        /// </summary>
        [EnumMember(Value = "notAvailable")]
        NotAvailable = 0,
        /// <summary>
        /// Well To Wheel
        /// </summary>
        [EnumMember(Value = "wtw")]
        WTW = 1,
        /// <summary>
        /// Tank To Wheel
        /// </summary>
        [EnumMember(Value = "ttw")]
        TTW = 2,
        /// <summary>
        /// Well To Tank
        /// </summary>
        [EnumMember(Value = "wtt")]
        WTT = 3,
    }

    /// <summary>
    /// Direction
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// From
        /// </summary>
        [EnumMember(Value = "from")]
        From = 0,
        /// <summary>
        /// To
        /// </summary>
        [EnumMember(Value = "to")]
        To = 1,
    }
}
