using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// What a resultset tells the layers above it: the rows it produces itself, the operation it
/// carries out, its estimated number of rows and the object definition behind it.
/// </summary>
public partial class FirehoseResultSet
{
  /// <summary>
  /// The source of the rows this resultset produces itself: the function or the rows it reads;
  /// null when it reads another resultset or a container.
  /// </summary>
  internal object? Next
    => (object?)sourceFunc ?? sourceData;

  /// <summary>
  /// Key of the translated description of the operation this resultset carries out, such as a
  /// distinct or a set operator.
  /// </summary>
  internal string? OperationDescriptionKey { get; private set; }

  /// <summary>
  /// Short name of the operation, such as "distinct".
  /// </summary>
  internal string? OperationName { get; private set; }

  /// <summary>
  /// Records the operation this resultset carries out.
  /// </summary>
  internal void SetOperation(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string descriptionKey,
    string name)
  {
    OperationDescriptionKey = descriptionKey;
    OperationName = name;
  }

  /// <summary>
  /// Data from the resultset outside PSQL and triggers: without variables and trigger rows.
  /// </summary>
  public IAsyncEnumerable<ISparseArray> GetDataEnumerator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IQueryStatePerExecution queryStatePerExecution,
    SqlExecutionStep parentStep,
    SparseArrayPool sparseArrayPool)
    => GetDataEnumerator(owner, executionOptions, queryStatePerExecution, parentStep, sparseArrayPool, null, null, null, null, null, null);

  /// <summary>
  /// Number of rows the plan estimates this resultset yields; null when not known.
  /// </summary>
  internal long? GetEstimatedRows(
    GlobalState owner,
    ExecutionOptions executionOptions)
    => GetPlanEstimatedRows(owner, executionOptions);

  /// <summary>
  /// Object definition of the container this resultset reads, following the resultsets it passes
  /// through; null when it reads no container.
  /// </summary>
  /// <param name="connectedResultSet">The resultset that reads the container.</param>
  internal ObjectDefinition? GetObjectDefinition(
    out FirehoseResultSet? connectedResultSet)
  {
    var current = UnpackProxyTarget();

    while (current != null)
    {
      var definition = current._dataContainerTree switch
      {
        DataSourceTree dataSourceTree => dataSourceTree.ObjectDefinition,
        DataSourceOrFunctionWithRotatorTree rotatorTree => rotatorTree.ObjectDefinition,
        _ => null
      };

      if (definition != null)
      {
        connectedResultSet = current;

        return definition;
      }

      current = current.sourceResultSet;
    }

    connectedResultSet = null;

    return null;
  }

  /// <summary>
  /// The names that identify this resultset in messages: its display name and its alias.
  /// </summary>
  internal IEnumerable<string> DisplayNameIdentification
    => new[] { DisplayName, Alias }.Where(name => !string.IsNullOrEmpty(name)).Distinct();

  /// <summary>
  /// Position of the column of the name, optionally qualified with the alias of its source; null
  /// when the resultset has no such column. With <paramref name="notFoundMessage"/> a missing
  /// column is an error with that message.
  /// </summary>
  internal int? GetDataColumnOrdinalByName(
    string columnName,
    string? notFoundMessage)
  {
    var dot = columnName?.LastIndexOf('.') ?? -1;
    var qualifier = dot > 0 ? columnName![..dot] : null;
    var name = dot > 0 ? columnName![(dot + 1)..] : columnName;

    for (var position = 0; position < Fields.Count; position++)
    {
      var field = Fields[position];

      if (SqlUtility.ColumnNameComparer.Equals(field.Name, columnName)
          || (qualifier != null
              && SqlUtility.ColumnNameComparer.Equals(field.Name, name)
              && (SqlUtility.ColumnNameComparer.Equals(field.SourceAlias, qualifier) || SqlUtility.ColumnNameComparer.Equals(Alias, qualifier))))
      {
        return position;
      }
    }

    if (notFoundMessage != null)
    {
      throw new ValidationException(null, null, "itgensql249", notFoundMessage);
    }

    return null;
  }

  /// <summary>
  /// Whether the name, optionally qualified, is a column of this resultset.
  /// </summary>
  internal bool CanBeResolved(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? qualifier,
    string name)
    => TryGetColumnMetadata(owner, executionOptions, qualifier, name) != null;

  /// <summary>
  /// The columns of this resultset the name, optionally qualified, can stand for; null when the
  /// resultset has no symbols.
  /// </summary>
  internal List<ColumnInfo>? GetPossibleColumnsMatchingName(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? qualifier,
    string name)
    => SymbolTable != null && SymbolTable.TryGetSymbols(owner, executionOptions, qualifier, name, out List<ColumnInfo> columns)
      ? columns
      : null;
}
