/*
 * Derives child tables from JSON arrays inside a parent Gripp CRM entity. CreateArrayEntity first
 * registers the child through AddGrippCrmEntity, which also adds it to the cache.
 * CreateParentIdColumn then adds a parent_<id> column, and AddIdField links that column back to
 * the parent. AddArrayRelation adds fixed _id and _searchname columns, while
 * AddArrayColumnsFromTable copies every field of a table that is already in the cache.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.GrippCrm;

public partial class GrippCrmProvider
  : JsonProviderFromHttpBase
{
  private const string TotalCountHeader = "gripp-total-count";
  private const string InsufficientRightsMessage = "Insufficient rights. Please check you API-role settings";

  /// <summary>
  /// Yields a child table fed by each element of tags, with columns tag_id (int32), tag_searchname
  /// and parent_&lt;idField name&gt;.
  /// </summary>
  private void AddTagsField(
    GlobalState owner,
    ExecutionOptions eo,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata cache,
    GrippCrmObjectDefinition parentEntity,
    string tableName,
    string labelPlural,
    DatabaseColumn idField)
  {
    AddArrayRelation(
      owner,
      eo,
      sqlExecutionStep,
      cache,
      parentEntity,
      tableName,
      labelPlural,
      idField,
      "tags[*]",
      "tag",
      "int32",
      false);
  }

  private void AddArrayRelation(
    GlobalState owner,
    ExecutionOptions eo,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata cache,
    GrippCrmObjectDefinition parentEntity,
    string tableName,
    string labelPlural,
    DatabaseColumn idField,
    string toManyArrayField,
    string toOneArrayField,
    string idDataType,
    bool copyAllFields)
  {
    var childEntity = CreateArrayEntity(
      owner,
      eo,
      sqlExecutionStep,
      cache,
      parentEntity,
      tableName,
      labelPlural,
      toManyArrayField);

    var parentIdColumn = CreateParentIdColumn(
      owner,
      eo,
      sqlExecutionStep,
      childEntity,
      idField);

    // For toOneArrayField "tag" this adds tag_id, taken from each element's "id" and typed by
    // idDataType.
    AddField(
      owner,
      eo,
      sqlExecutionStep,
      childEntity,
      toOneArrayField + "_id",
      idDataType,
      copyAllFields,
      null,
      null,
      null,
      "id");

    AddField(
      owner,
      eo,
      sqlExecutionStep,
      childEntity,
      toOneArrayField + "_searchname",
      "string",
      copyAllFields,
      null,
      null,
      null,
      "searchname");

    // The first name is the child column CreateParentIdColumn just added, and the second is the
    // parent's own column, e.g. parent_id and id.
    AddIdField(
      childEntity,
      parentEntity,
      "parent_" + parentIdColumn.Name,
      parentIdColumn.Name);
  }

  private void AddArrayColumnsFromTable(
    GlobalState owner,
    ExecutionOptions eo,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata cache,
    GrippCrmObjectDefinition parentEntity,
    string tableName,
    string labelPlural,
    DatabaseColumn idField,
    string toManyArrayField,
    string referencedTableName)
  {
    // The lookup uses the parent's catalog and schema, so the referenced table must be registered
    // there before this call.
    var referencedEntity = cache
      .GetObjectDefinitionByName(
        owner,
        eo,
        sqlExecutionStep,
        parentEntity.CatalogName,
        parentEntity.SchemaName,
        referencedTableName);

    if (referencedEntity == null)
    {
      throw new DraritixSystemException(
        owner,
        eo,
        "itgengrp056",
        $"Missing table '{referencedTableName}' to take the columns of array '{toManyArrayField}' from.");
    }

    var childEntity = CreateArrayEntity(
      owner,
      eo,
      sqlExecutionStep,
      cache,
      parentEntity,
      tableName,
      labelPlural,
      toManyArrayField);

    var parentIdColumn = CreateParentIdColumn(
      owner,
      eo,
      sqlExecutionStep,
      childEntity,
      idField);

    AddIdField(
      childEntity,
      parentEntity,
      "parent_" + parentIdColumn.Name,
      parentIdColumn.Name);

    foreach (var fromOneTableField in referencedEntity.GetFields(owner, eo, sqlExecutionStep))
    {
      var clone = fromOneTableField.Clone(
        owner,
        eo,
        0,
        fromOneTableField.SourceAlias,
        fromOneTableField.Name
      );

      // Cleared to match the child entity, which AddGrippCrmEntity registers with null server-side
      // filter fields.
      clone.CanFilterServerSide = false;

      childEntity.AddField(
        owner,
        eo,
        clone);
    }
  }

  private GrippCrmObjectDefinition CreateArrayEntity(
    GlobalState owner,
    ExecutionOptions eo,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata cache,
    GrippCrmObjectDefinition parentEntity,
    string tableName,
    string labelPlural,
    string basePath)
  {
    // The child inherits the parent's catalog, schema, table type, service URL, Gripp class and
    // method, and table function parameters. It gets no primary key, no partition flag and no
    // default filters, and its base path is the array path, such as "tags[*]".
    return AddGrippCrmEntity(
      owner,
      eo,
      sqlExecutionStep,
      cache,
      parentEntity.CatalogName,
      parentEntity.SchemaName,
      tableName,
      parentEntity.TableType,
      labelPlural,
      parentEntity.ServiceUrlForSelect,
      parentEntity.GrippClassName,
      parentEntity.GrippMethodName,
      null,
      false,
      null,
      Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      null,
      STATIC_AVG_LATENCY_MS,
      STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
      STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
      STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      basePath,
      parentEntity.TableFunctionParameters);
  }

  private DatabaseColumn CreateParentIdColumn(
    GlobalState owner,
    ExecutionOptions eo,
    SqlExecutionStep sqlExecutionStep,
    GrippCrmObjectDefinition childEntity,
    DatabaseColumn idField)
  {
    var parentIdColumn = idField;

    // The check runs after the assignment, so a null idField throws itgengrp055 before any of its
    // members are read.
    if (idField == null)
    {
      throw new DraritixSystemException(
        owner,
        eo,
        "itgengrp055",
        $"Missing identity column of the table with array '{childEntity.TableName}'.");
    }

    // Adding the field as parent_<name of parent field>.
    var sourcePath = parentIdColumn.SourcePath ?? parentIdColumn.Name;

    // With idField "id" and no SourcePath, this adds parent_id, read from the path
    // "::ancestor.id".
    AddField(
      owner,
      eo,
      sqlExecutionStep,
      childEntity,
      "parent_" + parentIdColumn.Name,
      "int32",
      true,
      null,
      null,
      null,
      "::ancestor." + sourcePath);

    // Returns the parent's id column itself, not the new child column, so callers rebuild
    // "parent_" + its Name to refer to the added column.
    return parentIdColumn;
  }
}
