/*
 * Pairs a shipment reference string with a party role, and supplies a non-generic comparer that
 * counts two references as equal when their strings match, whatever their roles.
 */
using System.Collections;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// reference information
    /// </summary>
    public class ShipmentReferenceInfo {

        /// <summary>
        /// reference
        /// </summary>
        [JsonProperty("reference")]
        public string Reference { get; set; }

        /// <summary>
        /// party role
        /// </summary>
        [JsonProperty("role")]
        [CsvIgnore]
        public PartyRole Role { get; set; }
    }


    /// <summary>
    /// Named by the CsvDistinct attribute on ShipmentSummary.References.
    /// </summary>
    public class ShipmentReferenceInfoEqualityComparer : IEqualityComparer {
        public bool Equals(object x, object y) {
            var refInfoX = x as ShipmentReferenceInfo;
            if (refInfoX != null) {
                // string.Equals is ordinal and case-sensitive, so "AB" and "ab" differ, while two
                // null references are equal.
                var refInfoY = y as ShipmentReferenceInfo;
                if (refInfoY != null)
                    return( string.Equals(refInfoX.Reference, refInfoY.Reference));
            }
            // Also reached when either argument is null or of another type, so two nulls compare
            // unequal.
            return( false);
        }

        public int GetHashCode(object obj) {
            var refInfo = obj as ShipmentReferenceInfo;
            // Null objects, other types and null references all hash to 0.
            return (refInfo != null ? (refInfo.Reference == null ? 0 : refInfo.Reference.GetHashCode()) : 0);
        }
    }


}
