using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// A tree structure to find values with multiple 'keys' simultaneously and in an uniform manner.
    /// </summary>
    /// <typeparam name="K">Key</typeparam>
    /// <typeparam name="V">Value</typeparam>
    public class NonUniqueTree<K, V> : List<KeyValuePair<K, NonUniqueTree<K, V>>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NonUniqueTree{K, V}" /> class.
        /// </summary>
        public NonUniqueTree()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NonUniqueTree{K,V}" /> class that is empty and has the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        public NonUniqueTree(int capacity)
            : base(capacity)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NonUniqueTree{K,V}" /> class.
        /// </summary>
        /// <param name="value">The initial value, if not <code>null</code>.</param>
        public NonUniqueTree(V value)
        {
            // Nodes made by the other constructors keep the default value of V until Value is set.
            Value = value;
        }

        /// <summary>
        /// Value at this node or <code>null</code> when there is no assignment at this node.
        /// </summary>
        public V Value { get; set; }

        /// <summary>
        /// Adds a child node under the specified key.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="tree">The tree.</param>
        /// <returns>The added child tree.</returns>
        public NonUniqueTree<K, V> Add(GlobalState owner, ExecutionOptions executionOptions, K key, V value, NonUniqueTree<K, V> tree = null)
        {
            // A given subtree is attached as is and value is then ignored; otherwise a new leaf
            // holding value is created.
            tree ??= new NonUniqueTree<K, V>(value);

            // No check for an existing key: adding the same key twice gives two children.
            Add(new KeyValuePair<K, NonUniqueTree<K, V>>(key, tree));
            return tree;
        }
    }
}
