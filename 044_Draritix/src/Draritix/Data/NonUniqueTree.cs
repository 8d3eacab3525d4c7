/*
 * Provides a tree in which each node holds a value and an ordered list of key/child pairs, so the
 * same key may appear more than once.
 */
using System.Collections.Generic;
using Draritix.Data;

#nullable enable

namespace Draritix.Data
{
    public class NonUniqueTree<K, V> : List<KeyValuePair<K, NonUniqueTree<K, V>>>
    {
        public NonUniqueTree()
        {
        }

        public NonUniqueTree(V value)
        {
            Value = value;
        }

        #region Properties

        public V Value { get; set; }

        #endregion

        /// <summary>
        /// Returns the attached child so callers can keep adding beneath it; when a tree is
        /// supplied it is attached as is and value is ignored.
        /// </summary>
        public NonUniqueTree<K, V> Add(K key, V value, NonUniqueTree<K, V>? tree = null)
        {
            if (tree == null)
            {
                tree = new NonUniqueTree<K, V>(value);
            }

            Add(new KeyValuePair<K, NonUniqueTree<K, V>>(key, tree));
            return tree;
        }
    }
}
