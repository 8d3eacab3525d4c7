using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Find options in <see cref="Scintilla.NET"/>.
/// </summary>
public enum FindOption
{
    /// <summary>
    /// Whole word
    /// </summary>
    WholeWord = 2,

    /// <summary>
    /// Match casing.
    /// </summary>
    MatchCase = 4,

    /// <summary>
    /// Word start.
    /// </summary>
    WordStart = 0x00100000,

    /// <summary>
    /// Regular expression.
    /// </summary>
    RegularExpression = 0x00200000,

    /// <summary>
    /// Posix expression,
    /// </summary>
    Posix = 0x00400000,
}
