/*
 * Maps object names in both directions between a data source's mapped names and Draritix names.
 * The reverse mapping returns catalog, schema, table and container alias. The forward mapping
 * takes an ObjectDefinition and a flag for whether several catalogs exist, and yields only a
 * catalog and one name.
 */
namespace Draritix.Data;


public interface
  IObjectNameMapper
{
  ObjectNameMapperOptions
    Options
  {
    get;
  }

  (string catalogName
  , string schemaName
  , string tableName
  , string dataContainerAlias
  ) GetDraritixObjectNameFromMappedObjectName
      ( GlobalState      owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , string           catalogName
      , string           schemaName
      , string           tableName
      , string           dataContainerAlias
      );


  (string catalogName
  , string name
  ) GetMappedObjectNameFromDraritix
      ( GlobalState      owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , bool             multipleCatalogsExist
      , ObjectDefinition od
      );
}
