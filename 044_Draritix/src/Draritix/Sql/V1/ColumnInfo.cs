using System.Text;

using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Information on a column which is part of a query for later lookup and usage.
///
/// Reference: Table alias or table name (no reference means any match).
/// Column name: (projected) column name (for the estimation of the "unqualifiedName", can also be a function with a kind of "as" clause).
/// ResultName: Result (projection) name (no result name means any result).
/// UnqualifiedName: The name to use for expressions in this column (usually case is not good).
///
/// Different from regular database columns is that the result name and reference name can be the same (such as "from foo; select foo.bar").
/// </summary>
public class ColumnInfo
{
    /// <summary>
    /// Reference: Table alias or table name (no reference means any match).
    ///
    /// Is different from ResultName in a statement like "select * from general_ledger g join dimension_account da".
    ///
    /// This enables awareness of multiple queries within a single statement.
    /// </summary>
    private readonly string referenceName;

    /// <summary>
    /// Column name: (projected) column name (for the estimation of the "unqualifiedName", can also be a function with a kind of "as" clause).
    /// </summary>
    private readonly string columnName;

    /// <summary>
    /// Result (projection) name (no result name means any result).
    /// </summary>
    private readonly string resultName;

    /// <summary>
    /// Result set where column is part of.
    /// </summary>
    private readonly FirehoseResultSet result;

    /// <summary>
    /// The name to use for expressions in this column (usually case is not good).
    /// </summary>
    private readonly string unqualifiedName;

    /// <summary>
    /// Field where column is part of (can be null).
    /// </summary>
    private readonly DatabaseColumn field;

    /// <summary>
    /// Position of column in (projected) column list.
    /// </summary>
    private readonly int position;

    /// <summary>
    /// If the column is part of a projection.
    /// </summary>
    private readonly bool isProjection;

    /// <summary>
    /// Creates an instance with the specified information to locate the column.
    /// </summary>
    /// <param name="referenceName">Qualifier, usually table or alias for table.</param>
    /// <param name="columnName">Canonical column name with the source.</param>
    /// <param name="resultName">Result (projection) name.</param>
    /// <param name="result">Result set where column is part of.</param>
    /// <param name="unqualifiedName">The name to use for expressions in this column.</param>
    /// <param name="field">Field where column is part of (can be null).</param>
    /// <param name="position">Position of column in (projected) column list.</param>
    /// <param name="isProjection">If the column is part of a projection.</param>
    public ColumnInfo(string  referenceName
                    , string  columnName
                    , string  resultName
                    , FirehoseResultSet result
                    , string  unqualifiedName
                    , DatabaseColumn field
                    , int         position
                    , bool    isProjection)
    {
        // Values are stored exactly as given, with no checks, so null or empty names are kept. An
        // empty reference or result name is meaningful here: it stands for any match or any
        // result. Because every field is readonly and set only here, an instance never changes
        // after construction.
        this.referenceName  = referenceName;
        this.columnName     = columnName;
        this.resultName     = resultName;
        this.result         = result;
        this.unqualifiedName = unqualifiedName;
        this.field         = field;
        this.position       = position;
        this.isProjection  = isProjection;
    }

    /// <summary>
    /// Column name: (projected) column name (for the estimation of the "unqualifiedName", can also be a function with a kind of "as" clause).
    /// </summary>
    public string ColumnName => columnName;

    /// <summary>
    /// Reference: Table alias or table name (no reference means any match).
    /// </summary>
    public string ReferenceName => referenceName;

    /// <summary>
    /// Result set where column is part of.
    /// </summary>
    public FirehoseResultSet Result => result;

    /// <summary>
    /// Result (projection) name (no result name means any result).
    /// </summary>
    public string ResultName => resultName;

    /// <summary>
    /// The name to use for expressions in this column (usually case is not good).
    /// </summary>
    public string UnqualifiedName => unqualifiedName;

    /// <summary>
    /// Field where column is part of (can be null).
    /// </summary>
    public DatabaseColumn Field => this.field;

    /// <summary>
    /// Position of column in (projected) column list.
    /// </summary>
    public int Position => position;

    /// <summary>
    /// If the column is part of a projection.
    /// </summary>
    public bool IsProjection => isProjection;

    /// <summary>
    /// String representation.
    /// </summary>
    public override string ToString()
    {
        // A non-empty result name always takes priority, so a column with a result name never
        // shows its unqualified name. With ColumnName "bar" and ResultName "foo", the text is "bar
        // (from 'foo')".
        if (!string.IsNullOrEmpty(ResultName))
        {
            // The ?? binds looser than +, so the capacity is ColumnName's length when ColumnName
            // is set, and ResultName's length plus 10 only when ColumnName is null. Capacity is
            // just a starting size; the builder grows as needed, so the text is the same either
            // way. With ColumnName "bar" the capacity is 3; with ColumnName null and ResultName
            // "g" it is 11.
            StringBuilder nameBuilder = new StringBuilder(ColumnName?.Length ?? ResultName.Length + 10);
            // A null ColumnName appends nothing, so with ResultName "g" the text is " (from 'g')".
            nameBuilder.Append(ColumnName);
            nameBuilder.Append(" (from '");
            nameBuilder.Append(ResultName);
            nameBuilder.Append("')");
            return nameBuilder.ToString();
        }

        // A null or empty column name falls through to the unqualified name, which is returned as
        // stored, without a check.
        if (!string.IsNullOrEmpty(ColumnName))
        {
            return ColumnName;
        }

        return UnqualifiedName;
    } /* ToString */
}
