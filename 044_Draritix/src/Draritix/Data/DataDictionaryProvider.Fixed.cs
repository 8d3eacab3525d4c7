using System;

using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// Fixed tables of the data dictionary.
/// </summary>
public partial class DataDictionaryProvider
{
    /// <summary>
    /// Prefixes of the names of the columns which describe the company of a data container or partition; their values
    /// are masked above the discretion level allowed.
    /// </summary>
    private static readonly string[] CompanyColumnPrefixes = { "COMPANY_" };

    /// <summary>
    /// The parts of the engine which a test or an incident can switch while the process runs: the name of the
    /// runtime setting, whether the part runs now and the class holding the switch.
    /// </summary>
    private static readonly (string, Func<bool>, Type)[] RuntimeSwitches =
    {
        ("Draritix.Sql.V1.LayerSkipping.ReadThroughProjectionEnabled", () => !LayerSkipControl.DisableReadThroughProjection, typeof(LayerSkipControl)),
        ("Draritix.Sql.V1.LayerSkipping.PassThroughEnabled", () => !LayerSkipControl.DisablePassThrough, typeof(LayerSkipControl)),
        ("Draritix.Sql.V1.LayerSkipping.CleanOnceEnabled", () => !LayerSkipControl.DisableCleanOnce, typeof(LayerSkipControl)),
        ("Draritix.Data.StatementFixedCost.NameIndexEnabled", () => !StatementFixedCostControl.DisableNameIndex, typeof(StatementFixedCostControl)),
        ("Draritix.Data.StatementFixedCost.SingleSourceOnConsumerEnabled", () => !StatementFixedCostControl.DisableSingleSourceOnConsumer, typeof(StatementFixedCostControl)),
        ("Draritix.Data.StatementFixedCost.MaterializedRowsEnabled", () => !StatementFixedCostControl.DisableMaterializedRows, typeof(StatementFixedCostControl)),
    };

    /// <summary>
    /// Primary keys of the system tables which declare none: the table and its key columns.
    /// </summary>
    private static readonly (string, string[])[] mdc =
    {
        (DD_SYSTEM_PREEMPTIVE_LOAD_CANDIDATES_UC, new[] { "ID" }),
        (DD_SYSTEM_PREEMPTIVE_LOAD_HINTS_UC, new[] { "UID" }),
        (DD_SYSTEM_PREEMPTIVE_LOADING_PARTITIONS_UC, new[] { "ID", "PARTITION_CODE" }),
        (DD_SYSTEM_DATA_CONTAINERS_UC, new[] { "DATA_CONTAINER_ALIAS" }),
        (DD_SYSTEM_MANAGED_FILES_UC, new[] { "UID" }),
        (DD_SYSTEM_MANAGED_FILE_ACTIONS_UC, new[] { "UID" }),
        (DD_SESSION_GALVODOR_UC, new[] { "UID" }),
        (DD_SYSTEM_LOCKS_UC, new[] { "UID" }),
        (DD_SYSTEM_OAUTH_FLOW_EVENTS_UC, new[] { "UID" }),
        (DD_USER_MESSAGES_UC, new[] { "ID" }),
        (DD_SYSTEM_COUNTRIES_UC, new[] { "ISO_CODE" }),
        (DD_SYSTEM_LANGUAGES_UC, new[] { "CODE" }),
        (DD_SYSTEM_LICENSE_MODULES_UC, new[] { "MODULE" }),
        (DD_SYSTEM_FUNCTIONS_UC, new[] { "FUNCTION_NAME" }),
        (DD_SYSTEM_TABLE_KEYS_UC, new[] { "ID" }),
        (DD_SYSTEM_TABLE_FOREIGN_KEYS_UC, new[] { "ID" }),
        (DD_SYSTEM_TABLE_COLUMNS_UC, new[] { "ID" }),
        (DD_SYSTEM_RECENT_LOGGING_MESSAGES_UC, new[] { "MESSAGE_UID" }),
        ("CALENDAR", new[] { "DAY_DATE" }),
    };

    /// <summary>
    /// Foreign keys between the system tables: the table, its columns, the table referenced and its columns.
    /// </summary>
    private static readonly (string, string[], string, string[])[] SystemTableForeignKeys =
    {
        (DD_SYSTEM_PREEMPTIVE_LOADING_PARTITIONS_UC, new[] { "ID" }, DD_SYSTEM_PREEMPTIVE_LOAD_CANDIDATES_UC, new[] { "ID" }),
        (DD_SYSTEM_PREEMPTIVE_LOAD_HINTS_UC, new[] { "CANDIDATE_ID" }, DD_SYSTEM_PREEMPTIVE_LOAD_CANDIDATES_UC, new[] { "ID" }),
    };

    /// <summary>
    /// Textual references between the system tables, by a name rather than a key: the table, its columns, the table
    /// referenced, its columns and a description. None of the tables whose columns are known holds one.
    /// </summary>
    private static readonly (string, string[], string, string[], string)[] SystemTableTextualReferences = Array.Empty<(string, string[], string, string[], string)>();

    /// <summary>
    /// Sets the primary key on Data Dictionary objects which have none.
    /// </summary>
    private void SetMissingPrimaryKeys(Draritix.Basics.GlobalState executionEnvironment, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
      foreach ((string, string[]) entry in mdc)
      {
        string objectName = entry.Item1;
        string[] keyColumns = entry.Item2;
        // The lookup is scoped to the "DataDictionary" provider and the "Draritix" container alias,
        // matching the container row returned by GetDataContainers.
        ObjectDefinition objectDefinition =
          dataContainerMetadata.GetObjectDefinitionByName(executionEnvironment, executionOptions, sqlExecutionStep, "DataDictionary", "Draritix", objectName);
        // Keys are filled in only when the object exists and declares neither a single nor a
        // composite primary key. Existing key definitions are never overwritten, so running this more
        // than once has no further effect.
        if (objectDefinition is not null
            && string.IsNullOrEmpty(objectDefinition.PrimaryKeyField)
            && (objectDefinition.CompositePrimaryKeyFields is null
                || objectDefinition.CompositePrimaryKeyFields.Length == 0))
        {
          // A single key column goes into PrimaryKeyField and several go into
          // CompositePrimaryKeyFields. An empty key column list also takes the composite branch and
          // stores an empty array, which leaves the object still without a key.
          if (keyColumns.Length == 1)
          {
            objectDefinition.PrimaryKeyField = keyColumns[0];
          }

          else
          {
            // A copy is stored, so later changes to the entry's array do not reach the object
            // definition.
            objectDefinition.CompositePrimaryKeyFields = keyColumns.ToArray();
          }
          // The key is declared by this code rather than enforced by the source, so uniqueness is
          // marked as not guaranteed.
          objectDefinition.PrimaryKeyGuarantee = KeyGuarantee.Declared;
        }
      }
    }
    /// <summary>
    /// Adds metadata columns for the provider object and the glossary terms.
    /// </summary>
    /// <param name="executionEnvironment"></param>
    /// <param name="executionOptions"></param>
    /// <param name="databaseColumnDefinitionCollection"></param>
    /// <param name="orderNumber"></param>
    private static void AddProviderColumns(
      GlobalState executionEnvironment,
      ExecutionOptions executionOptions,
      DatabaseColumnDefinitionCollection databaseColumnDefinitionCollection,
      ref int orderNumber)
    {
      // Each column takes the next order number, and the shared counter advances by 10 in total. For
      // example, a start of 5 numbers these columns 5 to 14 and leaves orderNumber at 15 for the
      // caller. The order of these calls therefore fixes the column order.
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_NAME", "string", "varchar2", 240, true, "Name of the provider.", null, null, null, null, "{res:fenladex_provider_name}"));
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_DESCRIPTION", "string", "varchar2", 16000, true, "Provider description.", null, null, null, null, "{res:fenladex_provider_description}"));
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_SHORT_NAME", "string", "varchar2", 240, true, "Provider short name.", null, null, null, null, "{res:fenladex_provider_short_name}"));
      // The two data container columns and DOCUMENTATION are marked as input, so they may be supplied
      // as filter values, unlike the other output-only columns.
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_DATA_CONTAINER_ALIAS", "string", "varchar2", 4000, true, "Data container alias.", null, null, null, null, "{res:fenladex_data_container_alias}", isInput: true));
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_DATA_CONTAINER_ID", "string", "varchar2", 4000, true, "Data container ID.", null, null, null, null, "{res:fenladex_data_container_id}", isInput: true));
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_UID", "guid", "guid", null, true, "Unique ID of the provider.", null, null, null, null, "{res:fenladex_provider_uid}"));
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "POSITION", "int32", "int32", null, true, "Position of the term in the order in which the glossary is best read, starting at 1.", null, null, null, null, "{res:fenladex_position}"));
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "TERM", "string", "varchar2", 240, true, "The name of the term as the platform uses it.", null, null, null, null, "{res:fenladex_term}"));
      // The 160 length matches the one-sentence limit stated in the description. Changing one without
      // the other makes them disagree.
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "DEFINITION", "string", "varchar2", 160, true, "What the term means, in one sentence of at most 160 characters, in English.", null, null, null, null, "{res:fenladex_definition}"));
      databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "DOCUMENTATION", "string", "varchar2", 2000, true, "Longer explanation of the term of at most 2000 characters, in English: how it relates to the other terms, its states and a typical use.", null, null, null, null, "{res:fenladex_documentation}", isInput: true));
    }
}
