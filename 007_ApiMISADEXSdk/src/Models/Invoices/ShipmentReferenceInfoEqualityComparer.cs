using System.Collections;
using System.Collections.Generic;

namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// Class used to compare two instances of <see cref="ShipmentReferenceInfo"/> the same.
	/// 
	/// Two instances are considered identical when <see cref="ShipmentReferenceInfo.ShipmentReference"/> are equal.
	/// </summary>
	public class ShipmentReferenceInfoEqualityComparer : IEqualityComparer
	{
		/// <inheritdoc />
		public bool Equals(object x, object y)
		{
			// Two non-null instances are equal only when their ShipmentReference strings match
			// ordinally. Role, Id and links are ignored.
			var firstAsShipment = x as ShipmentReferenceInfo;
			if (firstAsShipment != null)
			{
				var secondAsShipment = y as ShipmentReferenceInfo;
				if (secondAsShipment != null)
				{
					return string.Equals(firstAsShipment.ShipmentReference, secondAsShipment.ShipmentReference);
				}
			}
			// Any null or non-ShipmentReferenceInfo argument returns false, even when both are
			// null.
			return false;
		}

		/// <inheritdoc />
		public int GetHashCode(object obj)
		{
			var asShipment = obj as ShipmentReferenceInfo;
			if (asShipment != null)
			{
				if (asShipment.ShipmentReference == null)
				{
					// A null reference hashes to 0, consistent with Equals treating two null
					// references as equal.
					return 0;
				}

				return asShipment.ShipmentReference.GetHashCode();
			}

			return 0;
		}
	}
}
