namespace Draritix.Data;


/// <summary>
/// The kind of statement a query tree stands for. The Internal* kinds mark uses inside the engine.
/// </summary>
public enum
  QueryTreeType
{
  CreateOrReplace,
  Synchronize,
  Multiple,
  Insert,
  Ddl,
  Psql,
  Select,
  InternalProcessor,
  InternalProvider,
  InternalTestcase,
  InternalOther,
  // Origins of result sets that are no statement of their own.
  Subquery,
  EnumerationCompatible,
  SystemFetchRecords,
  INSERT_SPECIFIC_COLUMNS,
  TableOperation,
  TableDataFetch,
  Local,
  YieldedResultSet,
  SQL_ACTION_TABLE,
  NoQuery,
  DataReplicatorMessage,
  ConjunctiveQuery,
  Synthetic,
  Root,
  RedundantColumns,
  ProviderInformationSchemaQuery,
  PartialResultSet,
  ObjectModel0,
  NonDeterministicTableValuedFunction,
  META_DATA_UPDATABLE_VARIABLE,
  DataProviderRow,
  ActionBasedDML
}
