using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Draritix.Data;

/// <summary>
/// Provides context-independent string comparison operations for SQL and data engine use.
/// Uses ordinal comparison for deterministic, culture-invariant behavior.
/// </summary>
public static class SqlTextComparison
{
    #region Public Static Fields

    /// <summary>
    /// Culture-independent case-sensitive string comparison using ordinal rules.
    /// Equivalent to C# string.Compare() with StringComparison.Ordinal.
    /// </summary>
    /// <remarks>
    /// Ordinal comparison compares strings as sequences of UTF-16 code units without
    /// any culture-sensitive linguistic rules. This makes it faster than culture-specific
    /// comparisons and ensures deterministic results across different environments.
    /// </remarks>
    public static StringComparison Comparison => StringComparison.Ordinal;

    /// <summary>
    /// Culture-independent case-insensitive string comparison using ordinal rules.
    /// Equivalent to C# string.Compare() with StringComparison.OrdinalIgnoreCase.
    /// </summary>
    /// <remarks>
    /// OrdinalIgnoreCase performs case-insensitive comparison using invariant culture
    /// casing rules at the code-point level, without linguistic context (ethno-text,
    /// accents, etc.). Faster than culture-specific comparisons.
    /// </remarks>
    public static StringComparison ComparisonIgnoreCase => StringComparison.OrdinalIgnoreCase;

    /// <summary>
    /// String equality comparer for case-sensitive ordinal comparison.
    /// Equivalent to C# StringComparer.Ordinal.
    /// </summary>
    /// <remarks>
    /// Thread-safe and suitable for use in collections such as Dictionary, HashSet,
    /// and SortedDictionary that require IEqualityComparer&lt;string&gt;.
    /// </remarks>
    public static StringComparer Comparer { get; } = StringComparer.Ordinal;

    /// <summary>
    /// String equality comparer for case-insensitive ordinal comparison.
    /// Equivalent to C# StringComparer.OrdinalIgnoreCase.
    /// </summary>
    /// <remarks>
    /// Thread-safe and suitable for case-insensitive collections such as
    /// Dictionary, HashSet that require IEqualityComparer&lt;string&gt;.
    /// </remarks>
    public static StringComparer ComparerIgnoreCase { get; } = StringComparer.OrdinalIgnoreCase;

    /// <summary>
    /// Sort key comparer for use with DbNull support and mixed types.
    /// Defaults to case-sensitive ordinal string comparison.
    /// </summary>
    public static IComparer<object> SortKeyComparer { get; } = new SqlSortKeyComparer();

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Gets the appropriate StringComparison value for the specified case sensitivity preference.
    /// </summary>
    /// <param name="caseSensitive">True for case-sensitive comparison, false for case-insensitive.</param>
    /// <returns>StringComparison.Ordinal if case-sensitive, StringComparison.OrdinalIgnoreCase if not.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static StringComparison GetComparison(bool caseSensitive) => 
        caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

    /// <summary>
    /// Gets the appropriate StringComparer for the specified case sensitivity preference.
    /// </summary>
    /// <param name="caseSensitive">True for case-sensitive comparison, false for case-insensitive.</param>
    /// <returns>StringComparer.Ordinal if case-sensitive, StringComparer.OrdinalIgnoreCase if not.</returns>
    public static StringComparer GetComparer(bool caseSensitive) => 
        caseSensitive ? Comparer : ComparerIgnoreCase;

    /// <summary>
    /// Compares two strings using ordinal (case-sensitive) comparison.
    /// </summary>
    /// <param name="x">First string to compare. Can be null.</param>
    /// <param name="y">Second string to compare. Can be null.</param>
    /// <returns>
    /// Negative value if x is less than y,
    /// Zero if x is equal to y,
    /// Positive value if x is greater than y.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Compare(string x, string y) => 
        string.CompareOrdinal(x, y);

    /// <summary>
    /// Compares two strings using the specified case sensitivity preference.
    /// </summary>
    /// <param name="x">First string to compare. Can be null.</param>
    /// <param name="y">Second string to compare. Can be null.</param>
    /// <param name="caseSensitive">True for case-sensitive comparison, false for case-insensitive.</param>
    /// <returns>
    /// Negative value if x is less than y,
    /// Zero if x is equal to y,
    /// Positive value if x is greater than y.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Compare(string x, string y, bool caseSensitive) => 
        caseSensitive 
            ? string.CompareOrdinal(x, y) 
            : string.Compare(x, y, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Determines whether two strings are equal using ordinal (case-sensitive) comparison.
    /// </summary>
    /// <param name="x">First string to compare.</param>
    /// <param name="y">Second string to compare.</param>
    /// <returns>True if the strings are equal, false otherwise.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(string x, string y) => 
        string.Equals(x, y, StringComparison.Ordinal);

    /// <summary>
    /// Determines whether two strings are equal using the specified case sensitivity preference.
    /// </summary>
    /// <param name="x">First string to compare.</param>
    /// <param name="y">Second string to compare.</param>
    /// <param name="caseSensitive">True for case-sensitive comparison, false for case-insensitive.</param>
    /// <returns>True if the strings are equal under the specified comparison rules, false otherwise.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(string x, string y, bool caseSensitive) => 
        string.Equals(x, y, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Gets a hash code for the specified string using ordinal comparison.
    /// </summary>
    /// <param name="text">The string to hash. Can be null.</param>
    /// <returns>A hash code for the string.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int GetTextHashCode(string text) => 
        Comparer.GetHashCode(text);

    /// <summary>
    /// Gets a hash code for the specified string using the specified case sensitivity preference.
    /// </summary>
    /// <param name="text">The string to hash. Can be null.</param>
    /// <param name="caseSensitive">True for case-sensitive hashing, false for case-insensitive.</param>
    /// <returns>A hash code for the string under the specified comparison rules.</returns>
    public static int GetTextHashCode(string text, bool caseSensitive) => 
        caseSensitive 
            ? Comparer.GetHashCode(text) 
            : ComparerIgnoreCase.GetHashCode(text);

    /// <summary>
    /// Finds the minimum string in a collection using ordinal comparison.
    /// </summary>
    /// <param name="values">Collection of strings to compare.</param>
    /// <returns>The minimum string value, or null if the collection is empty.</returns>
    public static string Minimum(IEnumerable<string> values)
    {
        string minimum = null;

        foreach (string value in values)
        {
            if (value != null)
            {
                // Null entries are skipped, so null is returned for an empty sequence and for a
                // sequence holding only nulls. A null sequence throws when enumerated.
                if (minimum == null || Compare(value, minimum) < 0)
                {
                    minimum = value;
                }
            }
        }

        return minimum;
    }

    /// <summary>
    /// Finds the maximum string in a collection using ordinal comparison.
    /// </summary>
    /// <param name="values">Collection of strings to compare.</param>
    /// <returns>The maximum string value, or null if the collection is empty.</returns>
    public static string Maximum(IEnumerable<string> values)
    {
        string maximum = null;

        foreach (string value in values)
        {
            if (value != null)
            {
                // A strict comparison keeps the first of several equal maximum values. Minimum
                // does the same.
                if (maximum == null || Compare(value, maximum) > 0)
                {
                    maximum = value;
                }
            }
        }

        return maximum;
    }

    #endregion

    /// <summary>
    /// Two strings compare by ordinal rules. Any other pair falls back to the default comparer,
    /// which requires IComparable values and throws if mixed types cannot be compared with each
    /// other.
    /// </summary>
    private sealed class SqlSortKeyComparer : IComparer<object>
    {
        public int Compare(object x, object y)
        {
            if (x is string sourceText && y is string targetText)
            {
                return SqlTextComparison.Compare(sourceText, targetText);
            }

            return Comparer<object>.Default.Compare(x, y);
        }
    }

}
