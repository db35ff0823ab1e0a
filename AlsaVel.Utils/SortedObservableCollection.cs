/*
 * Keeps an observable collection ordered by the supplied comparer. The index a caller asks for is
 * ignored, and each item is placed at its binary-search position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AlsaVel.Utils
{
    public class SortedObservableCollection<T> : ObservableCollection<T> where T : IComparable
    {
        private readonly IComparer _comparer;

        public SortedObservableCollection(IComparer comparer)
        {
            _comparer = comparer;
        }

        protected override void InsertItem(int index, T item)
        {
            // BinarySearch returns the complement of the insertion point when no match is found.
            // For example, inserting 5 into [1, 3, 7] returns ~2, and the item goes in at index 2.
            index = Array.BinarySearch(Items.ToArray(), item, _comparer);
            if (index >= 0)
                throw new ArgumentException("Cannot insert duplicated items");
            base.InsertItem(~index, item);
        }
    }
}
