/*
 * Each value comes from nameof, so it is a compile-time constant. That lets a code serve as a
 * switch case or an attribute argument. Renaming a constant also changes the text that traces and
 * exceptions carry.
 */
namespace Draritix.Data.Providers.Http;

/// <summary>
/// Message codes of the HTTP worker's trace lines and exceptions; each code is its own name.
/// </summary>
internal static class DataGppKeyValues
{
    /// <summary>
    /// This is the only code here whose middle group differs from the others.
    /// </summary>
    internal const string FenlaDexHbr264 = nameof(FenlaDexHbr264);
    /// <summary>
    /// The codes in this group are kept in ascending order of their numeric suffix, so a new one
    /// goes in by number.
    /// </summary>
    internal const string FenlaDexOda024 = nameof(FenlaDexOda024);
    internal const string FenlaDexOda138 = nameof(FenlaDexOda138);
    internal const string FenlaDexOda345 = nameof(FenlaDexOda345);
    internal const string FenlaDexOda346 = nameof(FenlaDexOda346);
    internal const string FenlaDexOda347 = nameof(FenlaDexOda347);
    internal const string FenlaDexOda348 = nameof(FenlaDexOda348);
    internal const string FenlaDexOda349 = nameof(FenlaDexOda349);
    internal const string FenlaDexOda350 = nameof(FenlaDexOda350);
    internal const string FenlaDexOda359 = nameof(FenlaDexOda359);
    internal const string FenlaDexOda517 = nameof(FenlaDexOda517);
    /// <summary>
    /// From here to 643, the suffixes run without gaps.
    /// </summary>
    internal const string FenlaDexOda623 = nameof(FenlaDexOda623);
    internal const string FenlaDexOda624 = nameof(FenlaDexOda624);
    internal const string FenlaDexOda626 = nameof(FenlaDexOda626);
    internal const string FenlaDexOda627 = nameof(FenlaDexOda627);
    internal const string FenlaDexOda628 = nameof(FenlaDexOda628);
    internal const string FenlaDexOda629 = nameof(FenlaDexOda629);
    internal const string FenlaDexOda630 = nameof(FenlaDexOda630);
    internal const string FenlaDexOda631 = nameof(FenlaDexOda631);
    internal const string FenlaDexOda632 = nameof(FenlaDexOda632);
    internal const string FenlaDexOda633 = nameof(FenlaDexOda633);
    internal const string FenlaDexOda634 = nameof(FenlaDexOda634);
    internal const string FenlaDexOda635 = nameof(FenlaDexOda635);
    internal const string FenlaDexOda636 = nameof(FenlaDexOda636);
    internal const string FenlaDexOda637 = nameof(FenlaDexOda637);
    internal const string FenlaDexOda638 = nameof(FenlaDexOda638);
    internal const string FenlaDexOda639 = nameof(FenlaDexOda639);
    internal const string FenlaDexOda640 = nameof(FenlaDexOda640);
    internal const string FenlaDexOda641 = nameof(FenlaDexOda641);
    internal const string FenlaDexOda642 = nameof(FenlaDexOda642);
    internal const string FenlaDexOda643 = nameof(FenlaDexOda643);
    internal const string FenlaDexOda780 = nameof(FenlaDexOda780);
    internal const string FenlaDexOda782 = nameof(FenlaDexOda782);
    internal const string FenlaDexOda795 = nameof(FenlaDexOda795);
    internal const string FenlaDexOda796 = nameof(FenlaDexOda796);
    /// <summary>
    /// Since each value is the name itself, no two codes can share a value. The compiler rejects a
    /// repeated name, so a new code needs only one more line in this form.
    /// </summary>
    internal const string FenlaDexOda906 = nameof(FenlaDexOda906);
}
