namespace Draritix.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Extension methods.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Add but with error information on error.
        /// </summary>
        public static void AddSafe<K, V>(this IDictionary<K, V> dictionary, K key, V val)
        {
            try
            {
                dictionary.Add(key, val);
            }
            catch (ArgumentException ae)
            {
                // The dictionary's own exception is kept as the inner exception, so its message
                // about the key stays available. The outer message shows the value's text.
                throw new ArgumentException($"value '{val}' is not unique", ae);
            }
        }

        /// <summary>
        /// Add a value to the dictionary if no entry exists yet with the same key.
        /// </summary>
        /// <param name="dictionary">Dictionary to update.</param>
        /// <param name="key">Key to add.</param>
        /// <param name="val">Value to add.</param>
        /// <returns>Whether the item was added.</returns>
        public static bool AddOrKeep<K, V>(this IDictionary<K, V> dictionary, K key, V val)
        {
            // An existing entry is left untouched and false is returned, so a duplicate key never
            // reaches AddSafe from here.
            if (!dictionary.ContainsKey(key))
            {
                dictionary.AddSafe(key, val);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Clone a dictionary..
        /// </summary>
        public static Dictionary<K, V> Clone<K, V>(this Dictionary<K, V> dictionary)
        {
            // The copy uses the default equality comparer for K. A comparer set on the source
            // dictionary is not carried over.
            Dictionary<K, V> result = new Dictionary<K, V>();

            foreach (KeyValuePair<K, V> kvp in dictionary)
            {
                K key = kvp.Key;
                V  val = kvp.Value;

                // Only keys and values that implement ICloneable are copied. Any other reference
                // is shared with the source. The cast back assumes Clone returns a V or K and
                // throws InvalidCastException otherwise.
                if (val is ICloneable)
                {
                    val = (V)((ICloneable)val).Clone(); 
                }

                if (key is ICloneable)
                {
                    key = (K)((ICloneable)key).Clone(); 
                }

                result.Add(key, val);
            }

            return result;
        }

        /// <summary>
        /// Get first tree item or null.
        /// </summary>
        /// <param name="dictionary">Tree to extract first item from.</param>
        /// <returns>First item or <c>null</c> if empty.</returns>
        public static Tree<K, V> FirstOrDefault<K, V>(this Tree<K, V> dictionary)
        {
            if (dictionary == null)
            {
                return null;
            }

            // Trees enumerate in sorted key order, so this returns the child with the lowest key.
            // An empty tree gives null.
            foreach (KeyValuePair<K, Tree<K, V>> kvp in dictionary)
            {
                return kvp.Value;
            }

            return null;
        }

        /// <summary>
        /// Empty directory.
        /// </summary>
        /// <param name="directory">Directory to empty.</param>
        public static void Empty(this DirectoryInfo directory)
        {
            // Files are deleted first, then each subfolder with all its content. The folder itself
            // stays. An exception on any item stops the loops and leaves the remaining items in
            // place.
            foreach (FileInfo file in directory.GetFiles())
            {
                file.Delete();
            }

            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                subDirectory.Delete(true);
            }
        }

        /// <summary>
        /// Append format line.
        /// </summary>
        /// <param name="sb">StringBuilder to extend.</param>
        /// <param name="format">Format string.</param>
        /// <param name="args">Format arguments.</param>
        public static void AppendFormatLine(this StringBuilder sb, string format, params object[] args)
        {
            sb.AppendFormat(format, args);
            sb.AppendLine();
        }

        /// <summary>
        /// Return a stack top value or the default if there is no item in the stack.
        /// </summary>
        /// <typeparam name="T">Type of items in the stack.</typeparam>
        /// <param name="stack">Stack to examine.</param>
        /// <returns>Stack top item or default(T) if there is no item.</returns>
        public static T PeekOrDefault<T>(this Stack<T> stack) 
        {
            // A null stack is treated as empty. For value types the result cannot be told apart
            // from a stored default, e.g. 0 for int.
            if (stack == null || stack.Count == 0)
            {
                return default(T);
            }
            else
            {
                return stack.Peek();
            }
        }
    }
}
