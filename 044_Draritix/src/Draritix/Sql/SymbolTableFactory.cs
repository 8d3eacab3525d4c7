namespace Draritix.Sql.V1;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Creates the symbol tables through which the expressions over a result set resolve the names of
/// its columns.
/// </summary>
internal static class SymbolTableFactory
{
    /// <summary>
    /// Symbol table of the columns of the result set: each column under its name, and qualified
    /// with the alias or, without one, with the source alias of the column.
    /// </summary>
    /// <param name="resultSet">Result set.</param>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="alias">Alias qualifying all columns; null to qualify each with its own source alias.</param>
    /// <param name="resultName">Name of the result the columns come from; null for the alias of the result set.</param>
    /// <param name="enclosingSymbolTable">Symbol table of the query around; null for none.</param>
    /// <param name="offsetInJoinedRow">Position of the first column in the row the expressions are evaluated on.</param>
    /// <param name="firstProjectionPosition">Position of the first column that a select list computes (a projection); none by default.</param>
    public static SqlSymbolTable Create(
        FirehoseResultSet resultSet,
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        string            alias = null,
        string            resultName = null,
        SqlSymbolTable    enclosingSymbolTable = null,
        int               offsetInJoinedRow = 0,
        int               firstProjectionPosition = int.MaxValue)
    {
        var symbolTable = new SqlSymbolTable();

        if (enclosingSymbolTable != null)
        {
            symbolTable.SetEnclosingScope(owner, executionOptions, enclosingSymbolTable);
        }

        var fields = resultSet?.Fields;

        if (fields == null)
        {
            return symbolTable;
        }

        var position = 0;

        foreach (DatabaseColumn field in fields)
        {
            var qualifier = string.IsNullOrEmpty(alias) ? field.SourceAlias : alias;

            symbolTable.Add(
                owner,
                executionOptions,
                qualifier,
                field.Name,
                new ColumnInfo(
                    string.IsNullOrEmpty(qualifier) ? field.Name : qualifier + "." + field.Name,
                    field.Name,
                    resultName ?? resultSet.Alias,
                    resultSet,
                    field.Name,
                    field,
                    offsetInJoinedRow + position,
                    position >= firstProjectionPosition));

            position++;
        }

        return symbolTable;
    }

    /// <summary>
    /// Symbol table of the rows a statement writes, with the columns qualified by the alias of the
    /// target.
    /// </summary>
    public static SqlSymbolTable CreateReturnDataSymbolTable(
        FirehoseResultSet resultSet,
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        string            alias)
    {
        return Create(resultSet, owner, executionOptions, alias, null, null, 0);
    }
}
