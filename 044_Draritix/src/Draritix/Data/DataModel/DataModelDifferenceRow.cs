using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.DataModel;

/// <summary>
///     One difference as shown in the list, with the Statements to correct it and the first of them.
/// </summary>
/// <remarks>
///     <para>
///         It carries the level at which the difference is corrected (<see cref="CorrectedAt" />), so a screen can tell which differences are corrected at the chosen
///         level.
///     </para>
/// </remarks>
public sealed class DataModelDifferenceRow
{
    #region fields

    private readonly string  _class;
    private readonly string  _object;
    private readonly string  _objectKind;
    private readonly string  _difference;
    private readonly List<string> _statements;
    private readonly string  _correctedAt;
    private readonly long?   _rowsViolating;

    #endregion

    /// <summary>
    /// Takes the list of statements as handed over; the row does not copy it, so a change to the
    /// caller's list shows in Statements and FirstStatement.
    /// </summary>
    public DataModelDifferenceRow(string differenceClass, string objectName, string objectKind, string difference, List<string> statements, string correctedAt,
        long?   rowsViolating)
    {
        _class            = differenceClass;
        _object           = objectName;
        _objectKind       = objectKind;
        _difference       = difference;
        _statements       = statements;
        _correctedAt      = correctedAt;
        _rowsViolating    = rowsViolating;
    }

    /// <summary>
    /// The category of the difference, which is a separate thing from the level at which it is
    /// corrected.
    /// </summary>
    public string Class => _class;

    public string Object => _object;

    public string ObjectKind => _objectKind;

    public string Difference => _difference;

    public List<string> Statements => _statements;

    /// <summary>
    ///     The first of the Statements; empty when there are none.
    /// </summary>
    public string FirstStatement => Statements.FirstOrDefault() ?? string.Empty;

    /// <summary>
    ///     The level at which this difference is corrected: 'safe' or 'all'.
    /// </summary>
    public string CorrectedAt => _correctedAt;

    /// <summary>
    /// Null when no count of violating rows was given; zero is a count and means no rows violate.
    /// </summary>
    public long? RowsViolating => _rowsViolating;

    /// <summary>
    ///     Whether this difference is corrected at the chosen level: a 'safe' difference at every level, an 'all' difference only at level 'all'.
    /// </summary>
    public bool IsCorrectedAt(string level) => CorrectedAt == "safe" || (level == "all" && CorrectedAt == "all");
}
