/*
 * Defines nineteen scope selectors, numbered 0 to 18 with no gaps.
 */
namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Explicit values keep each member's integer form fixed even if members are reordered in
    /// source.
    /// </summary>
    public enum ScopeType
    {
        /// <summary>
        /// Current is 0, so a default-initialized ScopeType reads as Current.
        /// </summary>
        Current = 0,
        First = 1,
        Last = 2,
        Previous = 3,
        Next = 4,
        All = 5,
        Unique = 6,
        Least = 7,
        Greatest = 8,
        ScopeGroup = 9,
        SYSTEM = 10,
        BlockIdCurrentScopeAnyValue = 11,
        BlockIdCurrentScopeCurrentValue = 12,
        BlockIdCurrentScopeMinimumValue = 13,
        BlockIdCurrentScopeMaximumValue = 14,
        BlockIdCurrentScopePreviousValue = 15,
        BlockIdCurrentScopeNextValue = 16,
        BlockIdAnyScopeCurrentValues = 17,
        BlockIdAnyScopeDistinctCurrentValues = 18,
    }
}
