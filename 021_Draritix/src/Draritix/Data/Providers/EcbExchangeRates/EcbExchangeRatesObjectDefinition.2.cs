/*
 * Describes an ECB exchange rates object as an ObjectDefinition with one extra value, the service
 * URL. The constructor passes its metadata, permission flags, row and speed statistics, table
 * function parameters and documentation straight to the base constructor. It keeps only the
 * service URL for itself, in ServiceUrlForSelect.
 */
using System;

using Draritix.Basics;
using Draritix.Data.Providers.Tda;

namespace Draritix.Data.Providers.EcbExchangeRates;

public class EcbExchangeRatesObjectDefinition : ObjectDefinition
{
  /// <summary>
  /// Arguments go to the base in the order they are declared here, except that serviceUrl is left
  /// out and null fills the slot between parameters and technicalDocumentation. Many neighbouring
  /// parameters share a type, so a mismatched reorder would still compile.
  /// </summary>
  public EcbExchangeRatesObjectDefinition(GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          string serviceUrl,
                                          string catalog,
                                          string schema,
                                          string name,
                                          string type,
                                          string description,
                                          string callSafeName,
                                          string primaryKeyField,
                                          string documentation,
                                          string labelSingular,
                                          string labelPlural,
                                          DateTime? creationDate,
                                          DateTime? lastUpdateDate,
                                          long? estimatedNumberOfRows,
                                          long? estimatedSizeBytes,
                                          bool canSelect,
                                          bool canInsert,
                                          bool canUpdate,
                                          bool canDelete,
                                          string shortName,
                                          string example,
                                          bool? valid,
                                          bool isPartitionSpecific,
                                          string labelList,
                                          double? staticAverageAccessLatencyMs,
                                          int? staticAverageFullScanRowsPerMinute,
                                          int? staticAveragePointQueryRowsPerMinute,
                                          int? staticAverageWriteRowsPerMinute,
                                          TableFunctionParameterList parameters,
                                          string technicalDocumentation) :
  base(owner, executionOptions, catalog, schema, name,
       type, description, callSafeName, primaryKeyField, documentation, labelSingular,
       labelPlural, creationDate, lastUpdateDate,
       estimatedNumberOfRows, estimatedSizeBytes,
       canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList,
       staticAverageAccessLatencyMs,
       staticAverageFullScanRowsPerMinute,
       staticAveragePointQueryRowsPerMinute,
       staticAverageWriteRowsPerMinute,
       parameters, null,
       technicalDocumentation)

  {
    // serviceUrl is not checked here, so a null or empty value is stored as given.
    ServiceUrlForSelect = serviceUrl;
  }

  /// <summary>
  /// The private setter means only this class can change the value, and the constructor is the only
  /// place shown that sets it.
  /// </summary>
  public string ServiceUrlForSelect { get; private set; }
}
