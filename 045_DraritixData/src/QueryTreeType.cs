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
  ActionBasedDML,
  /// <summary>A result set that a screen fills itself.</summary>
  Gui,
  /// <summary>A result set filled while it is read.</summary>
  Asynchronous,
  /// <summary>A result set of a statement in Draritix's own select language.</summary>
  DraritixSelect,
  /// <summary>A result set with information on the functions.</summary>
  FunctionInformation,
  /// <summary>A result set of a statement run at once, outside a transaction.</summary>
  Immediate,
  /// <summary>A result set filled from outside a data provider.</summary>
  Unmanaged
}
