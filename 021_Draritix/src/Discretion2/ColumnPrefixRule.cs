namespace Discretion2
{
    /// <summary>
    /// Rule to remove and replace a prefix and suffix of a column name.
    /// </summary>
    internal class ColumnPrefixRule
    {
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="prefixToRemoveFromColumnName">Prefix to removem from the column name.</param>
        /// <param name="replacementPrefixRemovedFromColumnName">Replacement for the prefix that is removed.</param>
        public ColumnPrefixRule(string prefixToRemoveFromColumnName, string replacementPrefixRemovedFromColumnName)
        {
            // This single-pair form sets only the prefix part. Both suffix properties stay null,
            // which marks that this rule leaves suffixes alone.
            PrefixToRemove          = prefixToRemoveFromColumnName;
            ReplacementPrefix = replacementPrefixRemovedFromColumnName;
            SuffixToRemove  = null;
            ReplacementSuffix = null;
        }

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="prefixToRemoveFromColumnName">Prefix to removem from the column name.</param>
        /// <param name="replacementPrefixRemovedFromColumnName">Replacement for the prefix that is removed.</param>
        /// <param name="suffixToRemoveFromColumnName">Suffix to remove from the column name.</param>
        /// <param name="replacementSuffixRemovedFromColumnName">Replacement for the suffix that is removed.</param>
        public ColumnPrefixRule(string prefixToRemoveFromColumnName, string replacementPrefixRemovedFromColumnName, string suffixToRemoveFromColumnName, string replacementSuffixRemovedFromColumnName)
        {
            // The argument order is prefix, its replacement, suffix, its replacement, so the
            // suffix to remove is the third argument, not the second. Every property is get-only,
            // so a rule never changes after construction.
            PrefixToRemove               = prefixToRemoveFromColumnName;
            SuffixToRemove        = suffixToRemoveFromColumnName;
            ReplacementPrefix     = replacementPrefixRemovedFromColumnName;
            ReplacementSuffix = replacementSuffixRemovedFromColumnName;
        }

        /// <summary>
        /// Replacement prefix.
        /// </summary>
        public string ReplacementPrefix { get; }

        /// <summary>
        /// Replacement suffix.
        /// </summary>
        public string ReplacementSuffix { get; }

        /// <summary>
        /// Prefix to remove.
        /// </summary>
        public string PrefixToRemove { get; }

        /// <summary>
        /// Suffix to remove.
        /// </summary>
        public string SuffixToRemove { get; }
    }
}
