using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data
{
    /// <summary>
    /// Data structure resembling a tree with one parent, but any number of children.
    /// </summary>
    public partial class Tree<K, V> : IDictionary<K, Tree<K, V>>, ICloneable
    {
        /// <summary>
        /// Children are kept sorted by key under the comparer chosen at construction; the
        /// parameterless constructor uses the default comparer for K.
        /// </summary>
        SortedDictionary<K, Tree<K, V>> children = new SortedDictionary<K, Tree<K, V>>();

        /// <summary>
        /// Creates an empty tree.
        /// </summary>
        public Tree()
        {
        }

        /// <summary>
        /// Creates an empty tree with a certain comparator to order the children.
        /// </summary>
        /// <param name="comparer">Comparator to use on the children.</param>
        public Tree(IComparer<K> comparer)
        {
            // Replaces the default dictionary created by the field initializer so the given
            // comparer governs child order.
            children = new SortedDictionary<K, Tree<K, V>>(comparer);
        }

        /// <summary>
        /// Creates a tree with the default ancestor value.
        /// </summary>
        /// <param name="value">Value for ascendant.</param>
        public Tree(V value)
            : this()
        {
            Value = value;
        }

        /// <summary>
        /// Creates a tree with the default ancestor value and key.
        /// </summary>
        /// <param name="key">Key for value.</param>
        /// <param name="value">Value for ascendant.</param>
        public Tree(K key, V value)
            : this()
        {
            // Key is otherwise set only when the tree is attached as a child through Add.
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Creates a tree with the default ancestor value.
        /// </summary>
        /// <param name="value">Value for ascendant.</param>
        /// <param name="comparer">Comparator to use on the children.</param>
        private Tree(V value, IComparer<K> comparer)
            : this(comparer)
        {
            // Used by Add(K, V) so new children share the parent's comparer.
            Value = value;
        }

        /// <summary>
        /// Key of this entry.
        /// </summary>
        public K Key { get; private set; }

        /// <summary>
        /// Value of this entry.
        /// </summary>
        public V Value { get; set; }

        /// <summary>
        /// Parent of this entry or null when there is no parent.
        /// </summary>
        public Tree<K, V> Parent { get; private set; }

        /// <summary>
        /// Adds a value for a certain child.
        /// </summary>
        /// <param name="key">Key of child.</param>
        /// <param name="value">Value of child.</param>
        public Tree<K, V> Add(K key, V value)
        {
            // The child inherits this node's comparer, so a whole subtree orders keys the same way
            // as the root it was created from.
            var result = new Tree<K, V>(value, children.Comparer);

            Add(key, result);

            return result;
        }

        /// <summary>
        /// Clones a tree.
        /// </summary>
        object ICloneable.Clone()
        {
            // Forwards to the strongly typed Clone.
            return Clone();
        }

        #region Overrides of Object
        /// <summary>
        /// Provides a textual, usually non-lossless (non-round-trip), description of this instance for
        /// debugging purposes, fit in log lines.
        /// </summary>
        /// <returns>
        /// A textual description of this instance.
        /// </returns>
        public override string ToString()
        {
            // Count here is the number of direct children only, not of all descendants.
            return string.Format("<Node: {0} childred; value='{1}', key='{2}'>", Count, Value, Key);
        }
        #endregion

        #region IDictionary<K,Tree<K,V>> Members

        /// <summary>
        /// Associates an existing tree with a certain key, setting the parent of the new child.
        /// </summary>
        /// <param name="key">Key of child.</param>
        /// <param name="value">Existing tree value.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an element with the same key already exists in this instance of
        /// <see cref="T:System.Collections.Generic.SortedDictionary`2"/>.
        /// </exception>
        public void Add(K key, Tree<K, V> value)
        {
            // Inserting first means a duplicate key throws before the incoming tree's Key and
            // Parent are touched, leaving it unchanged on failure.
            children.Add(key, value);
            // A null child may be stored under a key; it simply has no Key or Parent to set.
            if (value != null)
            {
                value.Key = key;
                value.Parent = this;
            }
        }

        public bool ContainsKey(K key)
        {
            return children.ContainsKey(key);
        }

        public ICollection<K> Keys
        {
            get
            {
                return children.Keys;
            }
        }

        public bool Remove(K key)
        {
            // The removed child keeps its Parent and Key; nothing here detaches it.
            return children.Remove(key);
        }

        public bool TryGetValue(K key, out Tree<K, V> value)
        {
            return children.TryGetValue(key, out value);
        }

        public ICollection<Tree<K, V>> Values
        {
            get
            {
                return children.Values;
            }
        }

        public Tree<K, V> this[K key]
        {
            get
            {
                return children[key];
            }
            set
            {
                // Like Add, the indexer sets the Key and Parent of a non-null tree it stores.
                children[key] = value;
                if (value != null)
                {
                    value.Key = key;
                    value.Parent = this;
                }
            }
        }

        /// <summary>
        /// Retrieves the given element.
        /// </summary>
        /// <param name="index">Zero-based index of the element to retrieve.</param>
        public KeyValuePair<K, Tree<K, V>> this[int index]
        {
            get
            {
                // Counts positions in key order; with keys "a","b","c", index 1 yields the "b"
                // entry.
                int c = 0;

                // This walks the children in sorted key order, so reaching position n costs n
                // steps; a loop over all positions is quadratic.
                foreach (KeyValuePair<K, Tree<K, V>> p in this)
                {
                    if (c == index)
                    {
                        return p;
                    }

                    c++;
                }

                // An index that is negative or not below Count returns a default pair (default
                // key, null tree) rather than throwing, so callers must check the tree for null.
                return new KeyValuePair<K, Tree<K, V>>();
            }
        }

        #endregion

        #region ICollection<KeyValuePair<K,Tree<K,V>>> Members


        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(KeyValuePair<K, Tree<K, V>> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Cleared children keep their Parent reference to this node.
            children.Clear();
        }

        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        /// <param name="item">The object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object contains item; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(KeyValuePair<K, Tree<K, V>> item)
        {
            return children.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(KeyValuePair<K, Tree<K, V>>[] array, int arrayIndex)
        {
            children.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Count/length of value.
        /// </summary>
        public int Count
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public bool Remove(KeyValuePair<K, Tree<K, V>> item)
        {
            // Only the key is matched, so an entry is removed even when item.Value is a different
            // tree than the one stored.
            return children.Remove(item.Key);
        }
        #endregion

        #region IEnumerable<KeyValuePair<K,Tree<K,V>>> Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        public IEnumerator<KeyValuePair<K, Tree<K, V>>> GetEnumerator()
        {
            return children.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
