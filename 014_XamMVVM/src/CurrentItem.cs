/*
 * Immutable pair of an item and a current flag with value equality. Two instances are equal only
 * when both flags match and the items compare equal through the default comparer for TItem.
 */
using System;
using System.Collections.Generic;

namespace Xam.MVVM
{
    public class CurrentItem<TItem> :IEquatable<CurrentItem<TItem>>
    {
        public CurrentItem(TItem item, bool current = false)
        {
            _Item = item;
            _IsCurrent = current;
        }
        private readonly TItem _Item;
        private readonly bool _IsCurrent;
        public TItem Item { get { return _Item; } }
        public bool IsCurrent { get { return _IsCurrent; ; } }


        public override bool Equals(object obj)
        {
            // A null or differently typed obj becomes null through the cast, which makes the
            // static overload return false.
            return Equals(this, obj as CurrentItem<TItem>);
        }

        public override int GetHashCode()
        {
            // A true flag hashes to 1 and a false flag to 0, so for an item hashing to 6, current
            // gives 6 ^ 1 = 7 and not current gives 6.
            return IsCurrent.GetHashCode() ^ EqualityComparer<TItem>.Default.GetHashCode(Item);
        }

        #region IEquatable implementation

        public bool Equals(CurrentItem<TItem> other)
        {
            return Equals(this, other);
        }

        /// <summary>
        /// Null on either side returns false, including when both are null.
        /// </summary>
        public static bool Equals(CurrentItem<TItem> x, CurrentItem<TItem> y)
        {

            return x != null && y != null
                && x.IsCurrent == y.IsCurrent && EqualityComparer<TItem>.Default.Equals(x.Item, y.Item);
        }


        #endregion
    }
}
