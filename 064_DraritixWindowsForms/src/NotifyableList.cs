/*
 * Wraps a List<T> as an IList<T> in which each member that changes the contents raises
 * PropertyChanged after the change, while reads, searches, copying and enumeration pass straight
 * to the backing list without an event.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draritix.Data
{
    /// <summary>
    /// A list that tells its listeners of every change through PropertyChanged (written from its callers:
    /// DesignListItemCollection, MenuItemCollection, ToolStripButtonCollection, ContextMenuItemCollection).
    /// Derived lists that change the backing <see cref="list"/> themselves call <see cref="Notify"/>.
    /// </summary>
    public class NotifyableList<T> : IList<T>, INotifyPropertyChanged
    {
        protected List<T> list = new List<T>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify()
        {
            // Every change carries the name "Items", so a listener learns that the contents
            // changed but not which element; with no subscriber nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Items"));
        }

        public T this[int index]
        {
            get { return list[index]; }
            // The event fires even when the new value equals the old one.
            set { list[index] = value; Notify(); }
        }

        public int Count => list.Count;

        public bool IsReadOnly => false;

        public void Add(T item) { list.Add(item); Notify(); }

        public void Insert(int index, T item) { list.Insert(index, item); Notify(); }

        public void RemoveAt(int index) { list.RemoveAt(index); Notify(); }

        public bool Remove(T item)
        {
            bool removed = list.Remove(item);
            // A missing item leaves the list unchanged, so no event is raised.
            if (removed)
                Notify();
            return removed;
        }

        /// <summary>
        /// Clearing an already empty list still raises the event.
        /// </summary>
        public void Clear() { list.Clear(); Notify(); }

        public int IndexOf(T item) => list.IndexOf(item);

        public bool Contains(T item) => list.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => list.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}
