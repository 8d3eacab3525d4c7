using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// An object definition for an OData endpoint.
/// This can be used to describe a table, and thus the specific implementation allows to create the shortest protocol possible for data retrieval and modification.
/// </summary>
public class OdooObjectDefinition
  : ODataObjectDefinition
{
  /// <summary>
  /// Name of the Odoo model that backs this table. It is stored unchecked, so null or empty input
  /// is kept as is.
  /// </summary>
  private readonly string
    modelName;
  
  /// <summary>
  /// The base is built with ODataFieldSelectionMethod.NotAllowed and with null for the four values
  /// after the service URL. The fields this table may expose are therefore kept here rather than in
  /// the base definition.
  /// </summary>
  private readonly string[]
    selectableFields;

  /// <summary>
  /// Creates a new OData object definition.
  /// </summary>
  /// <param name="owner">
  /// The global state.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>/// <param name="serviceUrl">
  /// The service URL.
  /// </param>
  /// <param name="serverSideFilterFields">
  /// Which fields allow filtering on the server side.
  /// </param>
  /// <param name="defaultFilters">
  /// The default filters to apply on the REST requests.
  /// </param>
  /// <param name="basePath">
  /// The base path of the Draritix SQL table.
  /// </param>
  /// <param name="catalog">
  /// The catalog in which the Draritix SQL table is created.
  /// </param>
  /// <param name="schema">
  /// The schema within the catalog in which the Draritix SQL table is created.
  /// </param>
  /// <param name="name">
  /// The Draritix SQL name of the table.
  /// </param>
  /// <param name="type">
  /// The type of the table.
  /// </param>
  /// <param name="description">
  /// The functional description of the purpose of the table.
  /// </param>
  /// <param name="callSafeName">
  /// The simple but not overly-wordy name used for referencing the object in function calls.
  /// </param>
  /// <param name="primaryKeyField">
  /// The name of the unique identifier field.
  /// </param>
  /// <param name="documentation">
  /// The development and operational documentation/comments about the Draritix SQL table.
  /// </param>
  /// <param name="labelSingular">
  /// A description a single row, e.g. Customer.
  /// </param>
  /// <param name="labelPlural">
  /// A description of multiple rows, e.g. Customers.
  /// </param>
  /// <param name="creationDate">
  /// The date the object was originally created.
  /// </param>
  /// <param name="lastUpdateDate">
  /// The date/time the object was changed last, either the design or the data it contains.
  /// </param>
  /// <param name="estimatedNumberOfRows">
  /// The estimated number of rows of data.
  /// </param>
  /// <param name="estimatedSizeBytes">
  /// The estimated average size of the table in bytes.
  /// </param>
  /// <param name="canSelect">
  /// Can data be queried from the table directly?
  /// </param>
  /// <param name="canInsert">
  /// Can data be inserted into the table directly?
  /// </param>
  /// <param name="canUpdate">
  /// Can data be modified in the table directly?
  /// </param>
  /// <param name="canDelete">
  /// Can data be removed from the table directly?
  /// </param>
  /// <param name="shortName">
  /// The preferred short table name used in queries which join the table with others.
  /// </param>
  /// <param name="example">
  /// An example query on the table.
  /// </param>
  /// <param name="valid">
  /// Is the table valid?
  /// </param>
  /// <param name="isPartitionSpecific">
  /// Does the table contain partitions which must be specified (e.g. company)?
  /// </param>
  /// <param name="labelList">
  /// If present, how to present a list of objects.
  /// </param>
  /// <param name="staticAverageAccessLatencyMs">
  /// The static (not derived from table evaluation) average latency of a query in milliseconds.
  /// </param>
  /// <param name="staticAverageFullScanRowsPerMinute">
  /// The static (not derived from table evaluation) average full scan rows per minute of a query.
  /// </param>
  /// <param name="staticAveragePointQueryRowsPerMinute">
  /// The static (not derived from table evaluation) average rows per minute of a point query.
  /// </param>
  /// <param name="staticAverageWriteRowsPerMinute">
  /// The static (not derived from table evaluation) average write rows per minute of a query.
  /// </param>
  /// <param name="tableFunctionParameters">
  /// If applicable, the parameters to pass to the REST server to modify the result set, usually tied to pagination.
  /// </param>
  /// <param name="webhookTopic">
  /// For inbound tables, the used webhook URL.
  /// </param>
  /// <param name="technicalDocumentation">
  /// Optional technical documentation of the entity (AddOdooEntity passes it).
  /// </param>
  /// <param name="clientSideCacheable">
  /// Is it allowed to retrieve data from this object and store it in memory?
  /// </param>
  /// <param name="supportsBatchInsert">
  /// Supports batch inserts through Draritix Pivot because a JSON / XML construct with the same structure is available? 
  /// </param>
  /// <param name="supportsFiltering">
  /// Is filtering allowed on the table?
  /// </param>
  /// <param name="modelName">
  /// The name of the Odoo model.
  /// </param>
  /// <param name="selectableFields">
  /// Which fields can be selected.
  /// </param>
  /// <param name="tag">
  /// Optional custom data component.
  /// </param>
  public OdooObjectDefinition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string serviceUrl,
    ServerSideFilters serverSideFilterFields,
    Dictionary<string, string> defaultFilters,
    string basePath,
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
    TableFunctionParameterList tableFunctionParameters,
    string webhookTopic,
    string technicalDocumentation,
    bool clientSideCacheable,
    bool supportsBatchInsert,
    bool supportsFiltering,
    string modelName,
    string[] selectableFields,
    object tag = null)
    : base(owner, executionOptions, serviceUrl, null, null,
           null, null, serverSideFilterFields, defaultFilters, ODataFieldSelectionMethod.NotAllowed,
           basePath, catalog, schema, name, type, description, callSafeName,
           primaryKeyField, documentation, labelSingular, labelPlural, creationDate, lastUpdateDate,
           estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete,
           shortName, example, valid, isPartitionSpecific,
           labelList,
           staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute,
           tableFunctionParameters,
           webhookTopic,
           technicalDocumentation,
           clientSideCacheable,
           supportsBatchInsert,
           supportsFiltering,
           tag: tag
      )
  {
    // These assignments run only after the base constructor has returned. Any base code that runs
    // during construction and reads ModelName or SelectableFields through this instance therefore
    // sees null.
    this.modelName = modelName;
    // The array reference is stored as given, without a copy or a null check. Later changes the
    // caller makes to its elements show through SelectableFields. A null array stays null.
    this.selectableFields = selectableFields;
  }

  /// <summary>
  /// The name of the Odoo model.
  /// </summary>
  public string ModelName
  {
    get
    {
      // Returns the value fixed at construction. The field is readonly, so it never changes for
      // the lifetime of the definition.
      return modelName;
    }
  }

  /// <summary>
  /// Which fields can be selected.
  /// </summary>
  public string[] SelectableFields
  {
    get
    {
      // Returns the same array instance on every call. A caller that writes into it changes the
      // selectable fields for every later user of this definition.
      return selectableFields;
    }
  }
}
