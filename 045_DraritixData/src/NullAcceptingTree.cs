using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.Data
{
    /// <summary>
    /// Null-Accepting <see cref="SortedDictionary{TKey, TValue}" />.
    /// </summary>
    /// <typeparam name="K">Data type of keys.</typeparam>
    /// <typeparam name="V">Data type of values.</typeparam>
    public class NullAcceptingTree<K, V> : Draritix.Data.ITree, IEnumerable<KeyValuePair<K, NullAcceptingTree<K, V>>>
    {
        /// <summary>
        /// Maps each child's key to its child node, which keeps children sorted by key under the
        /// comparer; each child node holds its own children in turn.
        /// </summary>
        private readonly SortedDictionary<K, NullAcceptingTree<K, V>> sortedDictionary;

        /// <summary>
        /// Key of the value.
        /// For internal used only.
        /// </summary>
        private K key;

        /// <summary>
        /// Value of the node.
        /// </summary>
        private V value;

        /// <summary>
        /// Parent of the node.
        /// </summary>
        private NullAcceptingTree<K, V> parent;

        /// <summary>
        /// Create a tree.
        /// </summary>
        public NullAcceptingTree()
        {
            sortedDictionary = new SortedDictionary<K, NullAcceptingTree<K, V>>();
        }

        /// <summary>
        /// Create a tree using the given comparer.
        /// </summary>
        /// <param name="comparer">Comparison to use to compare keys.</param>
        public NullAcceptingTree(IComparer<K> comparer)
        {
            sortedDictionary = new SortedDictionary<K, NullAcceptingTree<K, V>>(comparer);
        }

        /// <summary>
        /// Create a tree using the given comparer and value.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="value">Value of the root node.</param>
        public NullAcceptingTree(GlobalState owner, ExecutionOptions executionOptions, V value) : this()
        {
            // Any failure is rethrown with the value added to exception.Data for diagnosis.
            try
            {
                Value = value;
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-value", value?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Create a tree using the given key and value.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="key">Key of the root node.</param>
        /// <param name="value">Value of the root node.</param>
        public NullAcceptingTree(GlobalState owner, ExecutionOptions executionOptions, K key, V value) : this()
        {
            try
            {
                Key = key;
                Value = value;
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", key?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-value", value?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Create a tree using the given key and value.
        /// </summary>
        /// <param name="owner">Owner."</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="value">Value of the root node.</param>
        /// <param name="comparer">Comparer of the dictionary.</param>
        private NullAcceptingTree(GlobalState owner, ExecutionOptions executionOptions, V value, IComparer<K> comparer) : this(comparer)
        {
            try
            {
                Value = value;
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-value", value?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Key of this node.
        /// </summary>
        public K Key { get => key; private set => key = value; }

        /// <summary>
        /// Value of this node.
        /// </summary>
        public V Value { get => value; set => this.value = value; }

        /// <summary>
        /// Parent of this node.
        /// </summary>
        public NullAcceptingTree<K, V> Parent { get => parent; private set => parent = value; }

        /// <summary>
        /// Adds an element with the provided key and value to the dictionary.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="key">Key of the element to add.</param>
        /// <param name="value">Value of the element to add.</param>
        public NullAcceptingTree<K, V> Add(GlobalState owner, ExecutionOptions executionOptions, K key, V value)
        {
            try
            {
                // The child node is created with this node's comparer before it is linked in, so
                // the whole subtree keeps one sort order.
                NullAcceptingTree<K, V> result = new NullAcceptingTree<K, V>(owner, executionOptions, value, sortedDictionary.Comparer);
                Add(owner, executionOptions, key, result);

                return result;
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", key?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-value", value?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Create a deep copy of this tree.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <returns>Clone, deep copy.</returns>
        public NullAcceptingTree<K, V> Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The copy is built with this tree's comparer, so it keeps the same sort order.
            NullAcceptingTree<K, V> result = new NullAcceptingTree<K, V>(sortedDictionary.Comparer);

            if (Value is ICloneable)
            {
                result.Value = (V)((ICloneable)Value).Clone();
            }
            else
            {
                result.Value = Value;
            }

            // Children are copied through the tree Add, so each copied child gets its key and
            // Parent set to the new root.
            foreach (KeyValuePair<K, NullAcceptingTree<K, V>> item in this)
            {
                K key = item.Key;
                NullAcceptingTree<K, V> value = item.Value;

                if (key is ICloneable)
                {
                    key = (K)((ICloneable)key).Clone();
                }

                // Each child node is cloned deeply, so the original child keeps its Parent and Key.
                if (value != null)
                {
                    value = value.Clone(owner, executionOptions);
                }

                result.Add(owner, executionOptions, key, value);
            }

            return result;
        }

        /// <summary>
        /// Textual representation.
        /// </summary>
        /// <returns>Debuggable representation.</returns>
        public override string ToString()
        {
            // The placeholders are in a different order from the arguments: {2} is Key and {1} is
            // Value.
            return string.Format("Count = {0:N0}; Key = {2}; Value = {1}", Count, Value, Key);
        }

        /// <summary>
        /// Adds an element with the provided key and value to the dictionary.
        /// </summary>
        /// <param name="key">Key of the element to add.</param>
        /// <param name="value">Value of the element to add.</param>
        public void Add(GlobalState owner, ExecutionOptions executionOptions, K key, NullAcceptingTree<K, V> value)
        {
            // SortedDictionary throws ArgumentNullException for a null key, and AddSafe adds
            // readable details when the key is a duplicate.
            try
            {
                sortedDictionary.AddSafe(owner, executionOptions, key, value, null, null);

                // Key and Parent are set only after the insert succeeds, so a rejected child keeps
                // its old links.
                if (value != null)
                {
                    value.Key = key;
                    value.Parent = this;
                }
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", key?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-value", value?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Checks whether the dictionary contains the given key.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="key">Key to check.</param>
        /// <returns>True when the dictionary contains the provided key.</returns>
        public bool ContainsKey(GlobalState owner, ExecutionOptions executionOptions, K key)
        {
            try
            {
                return sortedDictionary.ContainsKey(key);
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", key?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Collection of all keys.
        /// </summary>
        public ICollection<K> Keys => sortedDictionary.Keys;

        /// <summary>
        /// Removes the value with the given key.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="key">Key to remove.</param>
        /// <returns>True, when the element is succesfully removed.</returns>
        public bool Remove(GlobalState owner, ExecutionOptions executionOptions, K key)
        {
            try
            {
                // The removed child keeps its Parent and Key, so it still points to this node.
                return sortedDictionary.Remove(key);
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", key?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Retrieve the given key when preset.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="key">Key to find.</param>
        /// <param name="value">Value of the key when known.</param>
        /// <returns>True when the key is present.</returns>
        public bool TryGetValue(GlobalState owner, ExecutionOptions executionOptions, K key, [NotNullWhen(true)] out NullAcceptingTree<K, V> value)
        {
            try
            {
                return sortedDictionary.TryGetValue(key, out value);
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", key?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Values of the direct children of this tree.
        /// </summary>
        public ICollection<NullAcceptingTree<K, V>> Values =>
            sortedDictionary.Values;

        /// <summary>
        /// Value for the given key.
        /// </summary>
        /// <param name="key">Key to get the value for.</param>
        /// <returns>Value of the key, i.e. the direct child.</returns>
        /// <exception cref="KeyNotFoundException">The given key does not exist.</exception>
        public NullAcceptingTree<K, V> this[K key]
        {
            get => sortedDictionary[key];
            set
            {
                // Like Add, the setter sets the Key and Parent of a non-null tree it stores.
                sortedDictionary[key] = value;
                if (value != null)
                {
                    value.Key = key;
                    value.Parent = this;
                }
            }
        }

        /// <summary>
        /// Value for the given index.
        /// </summary>
        /// <param name="index">Ordinal index to get the value for.</param>
        /// <returns>Value of the index key, i.e. the direct child.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The given index is out of the allowed range. </exception>
        public KeyValuePair<K, NullAcceptingTree<K, V>> this[int index]
        {
            // Walks the children in sorted order until it reaches the index, so each call takes
            // time in proportion to the index.
            get
            {
                GlobalState owner = GlobalState.ForProperty("this");
                ExecutionOptions executionOptions = (ExecutionOptions.GetDefaultExecutionOptions(owner));

                try
                {
                    int indexCurrent = 0;

                    foreach (KeyValuePair<K, NullAcceptingTree<K, V>> item in this)
                    {
                        if (indexCurrent == index)
                        {
                            return item;
                        }

                        indexCurrent++;
                    }

                    // An index that is negative or not less than Count returns a default pair with
                    // a null node instead of throwing the documented exception.
                    return default(KeyValuePair<K, NullAcceptingTree<K, V>>);
                }
                catch (Exception exception)
                {
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-index", index);
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds a key and value to the dictionary.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="item">Key and value to add.</param>
        public void Add(GlobalState owner, ExecutionOptions executionOptions, KeyValuePair<K, NullAcceptingTree<K, V>> item)
        {
            try
            {
                Add(owner, executionOptions, item.Key, item.Value);
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", item.Key?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-value", item.Value?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Empties the dictionary.
        /// </summary>
        public void Clear()
        {
            sortedDictionary.Clear();
        }

        /// <summary>
        /// Checks whether the combined key and value combination exists in the dictionary.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="item">Combination of key and value.</param>
        /// <returns>True when the key-value combination exists.</returns>
        public bool Contains(GlobalState owner, ExecutionOptions executionOptions, KeyValuePair<K, NullAcceptingTree<K, V>> item)
        {
            try
            {
                // Only the key is checked; the node given in the pair is not compared.
                return sortedDictionary.ContainsKey(item.Key);
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", item.Key?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-value", item.Value?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Copies the values to the given array.
        /// </summary>
        /// <param name="array">Matrix to fill with values.</param>
        /// <param name="arrayIndex">Index of first element to write to.</param>
        public void CopyTo(KeyValuePair<K, NullAcceptingTree<K, V>>[] array, int arrayIndex)
        {
            sortedDictionary.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Retrieves the count of items, excluding any null key.
        /// </summary>
        public int Count => sortedDictionary.Count;

        /// <summary>
        /// Is the collection read-only?
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// Removes the given key.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="item">Pair of key and value to remove.</param>
        /// <returns>True when the given pair was removed.</returns>
        public bool Remove(GlobalState owner, ExecutionOptions executionOptions, KeyValuePair<K, NullAcceptingTree<K, V>> item)
        {
            try
            {
                // Removes by key alone, whatever node the pair holds.
                return sortedDictionary.Remove(item.Key);
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tree-key", item.Key?.ToString());
                throw;
            }
        }

        /// <summary>
        /// Retrieve the enumerator.
        /// </summary>
        /// <returns>Enumerator over key and value pairs.</returns>
        public IEnumerator<KeyValuePair<K, NullAcceptingTree<K, V>>> GetEnumerator()
        {
            return sortedDictionary.GetEnumerator();
        }

        /// <summary>
        /// Retrieve the enumerator.
        /// </summary>
        /// <returns>Enumerator over key and value pairs.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        object ITree.Key => Key;

        object ITree.Value => Value;

        /// <summary>
        /// Children are projected lazily on each enumeration and keep their sorted order.
        /// </summary>
        IEnumerable<KeyValuePair<object, ITree>> ITree.Items => this.Select(a => new KeyValuePair<object, ITree>(a.Key, a.Value));
    }
}
