using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Defines a period in which a trainer will be running an event.
    /// </summary>
    public struct Period : IEquatable<Period>
    {
        /// <summary>
        /// Gets the zero (0) time period.
        /// </summary>
        public static readonly Period Empty = default;

        ///<summary>
        ///Gets or sets the date and time for the period's beginning, expressed as the local time.
        ///</summary>
        public DateTime? Start { get; set; }

        ///<summary>
        ///Gets or sets the date and time for the period's ending, expressed as the local time.
        ///</summary>
        public DateTime? End { get; set; }

        /// <summary>
        /// Gets a value indicating if the current period is zero (0).
        /// </summary>
        public bool IsEmpty => !Start.HasValue && !End.HasValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="Period"/> struct.
        /// </summary>
        /// <param name="start">The description of the period start, if any.</param>
        /// <param name="end">The description of the period end, if any.</param>
        public Period(DateTime? start, DateTime? end)
        {
            // No ordering is enforced, so End may be earlier than Start.
            Start = start;
            End = end;
        }
        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="p1">The first object to compare.</param>
        /// <param name="p2">The second object to compare.</param>
        /// <returns><see langword="true" /> if the current object is equal to the <paramref name="p1" /> and <paramref name="p2" /> parameters; otherwise, <see langword="false" />.</returns>
        public static bool Equals(Period p1, Period p2)
        {
            // Compare start
            if (p1.Start.HasValue != p2.Start.HasValue)
            {
                // A set value never equals an unset one, so a period with only a Start differs
                // from one with both Start and End.
                return false;
            }
            // DateTime.Equals compares ticks only, so the same clock time with different Kind
            // values still counts as equal.
            if (p1.Start.HasValue && p2.Start.HasValue && !DateTime.Equals(p1.Start.Value, p2.Start.Value))
            {
                return false;
            }

            // Compare end
            if (p1.End.HasValue != p2.End.HasValue)
            {
                return false;
            }
            if (p1.End.HasValue && p2.End.HasValue && !DateTime.Equals(p1.End.Value, p2.End.Value))
            {
                return false;
            }

            // If code is here it means everything was equal
            return true;
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">Another object to compare to.</param>
        /// <returns><see langword="true" /> if <paramref name="obj" /> and this instance are the same type and represent the same value; otherwise, <see langword="false" />.</returns>
        public override bool Equals(object obj)
        {
            // Boxed values of any other type, including null, are never equal to a Period.
            return obj is Period other && Equals(this, other);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode() => (Start.HasValue ? Start.Value.GetHashCode() : 0) ^
                                             (End.HasValue ? End.Value.GetHashCode() : 0);

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns><see langword="true" /> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <see langword="false" />.</returns>
        public bool Equals(Period other) => Equals(this, other);
        #endregion
    }
}
