namespace Draritix.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Extension of dictionary representing a tree.
    /// </summary>
    /// <typeparam name="K">Type for the key.</typeparam>
    /// <typeparam name="V">Type for the value.</typeparam>
    public class Tree<K, V> : IDictionary<K, Tree<K,V>>, ICloneable
    {
        /// <summary>
        /// Children are kept sorted by key. Enumeration, FirstOrDefault and the positional indexer
        /// all follow that order.
        /// </summary>
        private SortedDictionary<K, Tree<K, V>> dictionary;

        /// <summary>
        /// Initiate empty tree.
        /// </summary>
        public Tree()
        {
            dictionary = new SortedDictionary<K, Tree<K, V>>();
        }

        /// <summary>
        /// Initiate empty tree with given comparer.
        /// </summary>
        /// <param name="comparer">Comparer to compare keys of this tree.</param>
        public Tree(IComparer<K> comparer)
        {
            dictionary = new SortedDictionary<K, Tree<K, V>>(comparer);
        }

        /// <summary>
        /// Initiate empty tree without key and with given value.
        /// </summary>
        public Tree(V value)
            : this()
        {
            this.Value = value;
        }

        /// <summary>
        /// Initiate empty tree with given key and value.
        /// </summary>
        public Tree(K key, V value)
            : this()
        {
            this.Key   = key;
            this.Value = value;
        }

        /// <summary>
        /// Initiate empty tree with given value and given comparer.
        /// </summary>
        /// <param name="value">Value to initialize parent with.</param>
        /// <param name="comparer">Comparer to compare keys of this tree.</param>
        private Tree(V value, IComparer<K> comparer)
            : this(comparer)
        {
            this.Value = value;
        }

        /******
         * Properties and Methods specific for a tree.
         */

        public K Key
        {
            get;
            private set;
        }

        public V Value { get; set; }

        public Tree<K, V> Parent { get; private set; }

        public Tree<K, V> Add(K key, V value)
        {
            // The child gets this tree's comparer, so its own children sort the same way.
            var result = new Tree<K, V>(value, dictionary.Comparer);

            // This goes through Add(K, Tree) so the child's Key and Parent are set. A duplicate
            // key throws ArgumentException.
            this.Add(key, result);

            return result;
        }

        public Tree<K, V> Clone()
        {
            // The copy uses this tree's comparer, and its own Key and Parent stay unset until it
            // is attached to a tree.
            Tree<K, V> result = new Tree<K, V>(dictionary.Comparer);

            if (this.Value is ICloneable)
            {
                result.Value = (V)((ICloneable)this.Value).Clone();
            }
            else
            {
                result.Value = this.Value;
            }

            foreach (KeyValuePair<K, Tree<K, V>>kvp in this)
            {
                K key = kvp.Key;
                Tree<K, V> value = kvp.Value; 

                if (key is ICloneable)
                {
                    key = (K)((ICloneable)key).Clone();
                }

                if (value != null)
                {
                    // Each subtree is cloned recursively, so the copy shares no node with the
                    // source. Recursion depth equals tree depth.
                    value = (Tree<K, V>)value.Clone();
                }

                // Adding through result sets each cloned child's Key and Parent to nodes in the
                // copy.
                result.Add(key, value); 
            }

            return result;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public override string ToString()
        {
            return $"children: {this.Count}, value '{this.Value}', key '{this.Key}'";
        }

        /******
         * Implementation: IDictionary<K, Tree<K, V>>
         */

        public void Add(K key, Tree<K, V> value)
        {
            // The dictionary add runs first, so a duplicate key throws before the child's Key or
            // Parent change. Null children are stored without parent information.
            dictionary.Add(key, value);

            if (value != null)
            {
                value.Key = key;
                value.Parent = this;
            }
        }

        public bool ContainsKey(K key)
        {
            return dictionary.ContainsKey(key);
        }

        public ICollection<K> Keys
        {
            get { return dictionary.Keys; }
        }

        public bool Remove(K key)
        {
            return dictionary.Remove(key);
        }

        public bool TryGetValue(K key, out Tree<K, V> value)
        {
            return dictionary.TryGetValue(key, out value);
        }

        public ICollection<Tree<K, V>> Values
        {
            get { return dictionary.Values; }
        }

        public Tree<K, V> this[K key]
        {
            get
            {
                return dictionary[key];
            }
            set
            {
                // Like Add, this setter sets the Key and Parent of a non-null tree it stores.
                dictionary[key] = value;
                if (value != null)
                {
                    value.Key = key;
                    value.Parent = this;
                }
            }
        }

        /******
         * Implementation: ICollection<KeyValuePair<K, Tree<K, V>>>
         */

        public KeyValuePair<K, Tree<K, V>> this[int index]
        {
            get
            {
                // This walks children in key order, so each access costs O(n). With children a, b,
                // c, index 2 returns c. An index out of range, including a negative one, returns a
                // pair with default key and null tree instead of throwing.
                int pos = 0;

                foreach (var kvp in this)
                {
                    if (pos == index)
                    {
                        return kvp;
                    }

                    pos += 1;
                }

                return new KeyValuePair<K, Tree<K, V>>();
            }
        }

        public void Add(KeyValuePair<K, Tree<K, V>> item)
        {
            this.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            ((IDictionary<K, Tree<K, V>>)dictionary).Clear();
        }

        public bool Contains(KeyValuePair<K, Tree<K, V>> item)
        {
            // Whole pairs are compared. Tree does not override Equals here, so values match only
            // by reference.
            return Enumerable.Contains(dictionary, item);
        }

        public void CopyTo(KeyValuePair<K, Tree<K, V>>[] array, int arrayIndex)
        {
            ((IDictionary<K, Tree<K, V>>)dictionary).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return ((IDictionary<K, Tree<K, V>>)dictionary).Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<K, Tree<K, V>> item)
        {
            // Only the key is used. The item's value is not compared.
            return ((IDictionary<K, Tree<K, V>>)dictionary).Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<K, Tree<K, V>>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
