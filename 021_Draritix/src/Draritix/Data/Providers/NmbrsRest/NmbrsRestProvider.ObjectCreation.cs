/*
 * Builds catalog object definitions for the NmbrsRest provider from EntityRequestSpec
 * descriptions. NewODataObject caches the spec by its action, turns the spec's path parameters
 * into table function parameters, picks the object kind and registers the object through
 * AddODataEntity. BuildTableKey gives the key used for reads and for each supported write action.
 * AddField reads a spec back from the object's Tag, records a PathMatcher on it and then registers
 * the column. FindMappingValue looks up an enumeration mapping by table and column.
 */
using System;
using System.Linq;

using Draritix.Basics;

using Draritix.Data.Providers.OData;

using Discretion;

namespace Draritix.Data.Providers.NmbrsRest;

/// <summary>
/// NmbrsRest Data Provider.
/// </summary>
public partial class NmbrsRestProvider: JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <summary>
  /// Registers the entity described by the specification.
  /// </summary>
  /// <param name="globalState">Global processing state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Logging step.</param>
  /// <param name="dataContainerMetadata">Object to populate with metadata.</param>
  /// <param name="nmbrsRestTable">Specification description.</param>
  private ODataObjectDefinition NewODataObject(
    GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata dataContainerMetadata, EntityRequestSpec nmbrsRestTable)
  {
    // The cache is keyed by action, so a later spec with the same action replaces the earlier one.
    schemaCache[nmbrsRestTable.Action] = nmbrsRestTable;

    TableFunctionParameterList tableFunctionParameterList = null;

    // With no parameters the list stays null, which makes a non-collection spec a plain "table"
    // rather than a "tablefunction".
    if ((nmbrsRestTable.Parameters.Length != 0))
    {
      tableFunctionParameterList = new TableFunctionParameterList(nmbrsRestTable.Parameters.Length);

      foreach (var (columnParameter, urlParameter, nativeDataType) in nmbrsRestTable.Parameters)
      {
        // Only int32 and int64 count as integers, and both are exposed as int32; every other
        // native type becomes string/varchar2.
        var isInt = (nativeDataType == "int32") || (nativeDataType == "int64");

        // A parameter is non-nullable only when its matching source item has Required set to true;
        // a missing Source, a missing item or a null Required all make it nullable.
        var isNullable =
          nmbrsRestTable.Source?.Items.FirstOrDefault(u => u.Column == columnParameter)
            ?.Required != true;

        // For example, column "employee_id" sent as "employeeId" gets the description "The
        // employee id, sent as 'employeeId' in the path of the request."
        tableFunctionParameterList.Add(
          new TableFunctionParameter(
            globalState,
            executionOptions,
            columnParameter,
            isInt ? "int32" : "string",
            isInt ? "int32" : "varchar2",
            isNullable,
            null,
            $"The {columnParameter.Replace('_', ' ')}, sent as '{urlParameter}' in the path of the request."
            ));
      }
    }

    // The kind check puts collection kind first, so a collection spec becomes a "view" even when
    // it has parameters. A write key and its matching flag are set only when that spec's insert,
    // update or delete action is non-null.
    var objectDefinition = AddODataEntity(
      globalState, executionOptions, sqlExecutionStep, dataContainerMetadata,
      "NmbrsRest",
      nmbrsRestTable.Resource, 
      nmbrsRestTable.Action,
      nmbrsRestTable.IsCollectionKind
        ? "view"
        : tableFunctionParameterList == null
          ? "table"
          : "tablefunction",
      "{res:" + nmbrsRestTable.Domain + "}",
      BuildTableKey(nmbrsRestTable),
      null,
      null,
      nmbrsRestTable.IsScoped,
      nmbrsRestTable.PrimaryKeyColumn,
      ODataFieldSelectionMethod.NotAllowed,
      null,
      GenericProvider.STATIC_AVG_LATENCY_MS,
      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      null,
      tableFunctionParameterList,
      nmbrsRestTable.InsertAction == null ? null : BuildTableKey(nmbrsRestTable),
      nmbrsRestTable.UpdateAction == null ? null : BuildTableKey(nmbrsRestTable),
      nmbrsRestTable.DeleteAction == null ? null : BuildTableKey(nmbrsRestTable),
      true,
      nmbrsRestTable.InsertAction != null,
      nmbrsRestTable.UpdateAction != null, 
      nmbrsRestTable.DeleteAction != null,
      nmbrsRestTable.Template,
      null,
      null,
      null,
      null,
      false,
      false,
      false,
      null,
      nmbrsRestTable);

    // Composite key fields are only assigned when the spec lists them, so otherwise the object
    // keeps whatever AddODataEntity set.
    if (nmbrsRestTable.PrimaryKeyColumns != null)
    {
      objectDefinition.CompositePrimaryKeyFields = nmbrsRestTable.PrimaryKeyColumns;
    }

    return objectDefinition;
  }

  /// <summary>
  /// Provides the table key, extended with the history property when present.
  /// </summary>
  private static string BuildTableKey(EntityRequestSpec nmbrsRestTable)
  {
    // For example, target "employees" with history property "schedule" gives the key
    // "employees#schedule".
    if (nmbrsRestTable.HistoryProperty != null)
    {
      return nmbrsRestTable.Target + "#" + nmbrsRestTable.HistoryProperty;
    }

    return nmbrsRestTable.Target;
  }

  private void AddField(
    GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    ODataObjectDefinition infoSchemaCatalogObject, string columnName, string columnType,
    bool isNullable,
    string path,
    ColumnKind kind,
    string sourceName,
    bool isMapped = false)
  {
    // When the Tag is not an EntityRequestSpec, no segment is recorded but the column is still
    // added.
    var spec = infoSchemaCatalogObject.Tag as EntityRequestSpec;

    if (spec != null)
    {
      spec.Segments.Add(new PathMatcher(columnName, path, kind));
    }

    // Only "binary" columns get Base64 decoding; every other type has no data format.
    DataFormat? dataFormat = columnType == "binary" ? DataFormat.Base64Decode : (DataFormat?)null;

    // A mapped column passes its own name in this slot, and u2 is the inverse of isMapped.
    var columnType_ =
      isMapped ?
        columnName :
      (string)null;
    var u2 = !isMapped;

    AddField(
      globalState, executionOptions, sqlExecutionStep,
      infoSchemaCatalogObject, columnName, columnType,
      isNullable, null,
      null, null,
      columnName,
      dataFormat,
      null,
      columnType_,
      null,
      true,
      null,
      sourceName,
      null, null, null,
      null, null, null, null, null,
      null, null, null,
      null, null, null, null,
      u2,
      null, null, null, null, null, null, null, null, null, null, null, null,
      null);
  }

  /// <summary>
  /// Finds the mapped value for the column of the table.
  /// </summary>
  /// <param name="tableName">Table name</param>
  /// <param name="columnName">Column name</param>
  /// <returns>Mapped value corresponding to the column.</returns>
  internal static string FindMappingValue(string tableName, string columnName)
  {
    var tableName_ = tableName;
    var columnName_ = columnName;

    // The first entry whose table and column both match wins; both comparisons ignore case.
    return ColumnEnumerations
      .FirstOrDefault(
        d =>
          string.Equals(d.Item2, tableName_, StringComparison.OrdinalIgnoreCase) &&
          string.Equals(d.Item3, columnName_, StringComparison.OrdinalIgnoreCase)
      ).Item4;
  }
}
