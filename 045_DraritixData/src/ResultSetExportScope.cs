using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Describes which part of a result set should be written to a connector export target.
/// </summary>
public sealed class ResultSetExportScope
{
    private readonly int[] _columnPositions;
    private readonly long? _firstRowNumber;
    private readonly long? _lastRowNumber;
    private readonly long? _maxRows;
    private readonly bool _includeSqlStatement;

    private ResultSetExportScope(
        int[] columnPositions,
        long? firstRowNumber,
        long? lastRowNumber,
        long? maxRows,
        bool includeSqlStatement)
    {
        _columnPositions = columnPositions;
        _firstRowNumber = firstRowNumber;
        _lastRowNumber = lastRowNumber;
        _maxRows = maxRows;
        _includeSqlStatement = includeSqlStatement;
    }

    /// <summary>
    /// Gets the optional zero-based source column positions.
    /// </summary>
    public int[] ColumnPositions => _columnPositions;

    /// <summary>
    /// Gets the optional inclusive first zero-based source row number.
    /// </summary>
    public long? FirstRowNumber => _firstRowNumber;

    /// <summary>
    /// Gets the optional inclusive last zero-based source row number.
    /// </summary>
    public long? LastRowNumber => _lastRowNumber;

    /// <summary>
    /// Gets the optional maximum number of exported rows.
    /// </summary>
    public long? MaxRows => _maxRows;

    /// <summary>
    /// Gets whether to include the SQL statement in audit information.
    /// </summary>
    public bool IncludeSqlStatement => _includeSqlStatement;

    /// <summary>
    /// Creates an export scope from the supplied export settings.
    /// </summary>
    public static ResultSetExportScope Create(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        ResultSet resultSet,
        ExportSettings exportSettings)
    {
        // Fails before any column positions are computed, so an unknown column name never silently
        // drops out of the export.
        if (!resultSet.GetAllFieldNamesExist(
                owner,
                executionOptions,
                exportSettings.IncludedColumnNames))
        {
            throw new Basics.ValidationException(
                owner,
                executionOptions,
                "itgendid782",
                ((Basics.ITranslator)Basics.Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_did085_user_message"),
                ((Basics.ITranslator)Basics.Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_did085_hint"));
        }

        // Positions keep source field order, not the order of IncludedColumnNames. Matching
        // ignores case. An empty name list gives an empty array, which exports no columns; null
        // exports all of them.
        var columnPositions = exportSettings.IncludedColumnNames == null
            ? null
            : Enumerable.Range(0, resultSet.Fields.Count)
                .Where(
                    index => exportSettings.IncludedColumnNames.Contains(
                        resultSet.Fields[index].Name,
                        System.StringComparer.OrdinalIgnoreCase))
                .ToArray();

        // MaxExportingRows only applies when LimitRows is set. Otherwise the row cap stays null,
        // meaning unlimited.
        return new ResultSetExportScope(
            columnPositions,
            exportSettings.FirstRow,
            exportSettings.LastRow,
            exportSettings.LimitRows
                ? exportSettings.MaxExportingRows
                : (long?)null,
            exportSettings.IncludeSql);
    }

    /// <summary>
    /// Gets selected source column positions.
    /// </summary>
    /// <param name="resultSet">The result set to export.</param>
    /// <returns>The source column positions to export.</returns>
    public int[] GetColumnPositions(
        ResultSet resultSet)
    {
        return ColumnPositions ?? Enumerable.Range(0, resultSet.Fields.Count).ToArray();
    }

    /// <summary>
    /// Gets selected and cloned column metadata in export order.
    /// </summary>
    public List<DatabaseColumn> GetColumns(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        ResultSet resultSet)
    {
        if (ColumnPositions == null)
        {
            // Without a column selection the original field objects are returned uncloned, because
            // their positions already match.
            return resultSet.Fields.ToList();
        }

        // Each selected field is cloned with its new target position, so source column 5 exported
        // first becomes position 0 and the source metadata is left unchanged.
        return ColumnPositions
            .Select(
                (sourcePosition, targetPosition) =>
                    resultSet.Fields[sourcePosition]
                        .Clone(owner, executionOptions, targetPosition))
            .ToList();
    }

    /// <summary>
    /// Selects the requested rows.
    /// </summary>
    public IEnumerable<ISparseArray> SelectRows(
        IEnumerable<ISparseArray> rows)
    {
        // Row numbers count every source row, selected or not, so FirstRowNumber and LastRowNumber
        // refer to source positions. Example: first 2, last 5, max 2 yields source rows 2 and 3.
        long rowNumber = 0;
        long rowsSelected = 0;

        foreach (var row in rows)
        {
            // Both bounds are inclusive. The row cap counts only rows already yielded.
            if ((!FirstRowNumber.HasValue || rowNumber >= FirstRowNumber.Value)
                && (!LastRowNumber.HasValue || rowNumber <= LastRowNumber.Value)
                && (!MaxRows.HasValue || rowsSelected < MaxRows.Value))
            {
                yield return row;

                rowsSelected++;
            }

            // Enumeration continues past LastRowNumber or the row cap, so the whole source
            // sequence is always read.
            rowNumber++;
        }
    }

    /// <summary>
    /// Gets audit information without the SQL statement when this scope excludes SQL.
    /// </summary>
    public ResultSetAuditInformation GetAuditInformation(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        ResultSet resultSet)
    {
        if (resultSet.AuditInformation == null)
        {
            return null;
        }

        if (IncludeSqlStatement)
        {
            return resultSet.AuditInformation;
        }

        // A clone is changed so that the source result set keeps its SQL statement.
        var result = resultSet.AuditInformation.Clone(owner, executionOptions);
        result.SqlStatement = null;
        return result;
    }

    /// <summary>
    /// Projects a result set without mutating the source result set.
    /// </summary>
    public ResultSet Project(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        ResultSet resultSet)
    {
        // SelectRows is lazy. The ToList below is what actually runs the selection, once.
        var rows = SelectRows(resultSet.Data);

        var projectedRows = (ColumnPositions == null
                ? rows
                : rows.Select(
                    row => (ISparseArray)SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        ColumnPositions.Length,
                        null,
                        ColumnPositions
                            .Select(pos => pos < row.Length ? row[pos] : null)))).ToList();

        return new ResultSet(
            owner,
            executionOptions,
            null,
            "itgendid434",
            resultSet.OriginatingQueryTreeType,
            new DatabaseColumnDefinitionCollection(
                owner,
                executionOptions,
                GetColumns(owner, executionOptions, resultSet)),
            projectedRows,
            GetAuditInformation(owner, executionOptions, resultSet))
        {
            // OriginCode is not a constructor argument, so it is copied separately.
            OriginCode = resultSet.OriginCode
        };
    }

    /// <summary>
    /// Gets diagnostic text.
    /// </summary>
    public override string ToString()
    {
        return Basics.StringifyFormat.FormatSafe(
            "columns: {0}, rows: {1} up to and including {2}, at most {3}, SQL statement: {4}",
            ColumnPositions == null
                ? "all"
                : string.Join(", ", ColumnPositions),
            FirstRowNumber?.ToString() ?? "first",
            LastRowNumber?.ToString() ?? "last",
            MaxRows?.ToString() ?? "unlimited",
            IncludeSqlStatement ? "included" : "excluded");
    }
}
