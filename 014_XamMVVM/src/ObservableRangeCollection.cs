/*
 * Edits several items of an ObservableCollection at once by writing straight to the inner Items
 * list. It then raises a single notification instead of one per item. Each bulk method snapshots
 * its input, checks reentrancy, edits, and then calls RaiseChanged. RaiseChanged announces Count
 * and the indexer before the collection change itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// An ObservableCollection that adds, replaces and removes ranges with one notification.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection() { }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }

        public void AddRange(IEnumerable<T> collection)
        {
            // The snapshot enumerates the input only once. An empty input raises nothing.
            var items = collection.ToList();
            if (items.Count == 0) return;
            // Comes before any edit, so a change attempted from inside a CollectionChanged handler
            // fails with nothing altered.
            CheckReentrancy();
            // This is the start index of the added block: adding two items to a collection of
            // three reports them at index 3.
            var index = Count;
            foreach (var item in items) Items.Add(item);
            RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, index));
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            // Taken first, since the collection may be a query over this one.
            var items = collection.ToList();
            CheckReentrancy();
            Items.Clear();
            foreach (var item in items) Items.Add(item);
            // Reset is raised even when the old and new contents are both empty.
            RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Removes every matching item: one Reset notification, or one Remove per item.
        /// </summary>
        public int Remove(Func<T, bool> predicate, NotifyCollectionChangedAction mode = NotifyCollectionChangedAction.Reset)
        {
            // Matches are listed before anything is removed, so the collection is not changed
            // while it is being enumerated.
            var removed = this.Where(predicate).ToList();
            if (mode == NotifyCollectionChangedAction.Remove)
            {
                // Goes through the base Remove for each item, so each one raises its own Remove
                // event with its index. Any mode other than Remove takes the Reset path below.
                foreach (var item in removed) Remove(item);
                return removed.Count;
            }
            CheckReentrancy();
            foreach (var item in removed) Items.Remove(item);
            if (removed.Count > 0) RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return removed.Count;
        }

        void RaiseChanged(NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            // "Item[]" is the name that bindings watch for indexer changes.
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(e);
        }
    }
}
