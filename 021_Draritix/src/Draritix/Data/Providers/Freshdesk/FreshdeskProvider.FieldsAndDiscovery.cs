/*
 * Adds extra column definitions to the provider's objects and describes how the provider appears
 * in discovery. Fixed columns from nested requester, company and stats objects are added only when
 * the object's select URL mentions that nested part. Custom columns are read from a field-listing
 * endpoint, filtered to non-default entries, ordered by position and mapped to column type names.
 * Every column goes through AddField against the same container, catalog, schema and object name.
 * Discover builds one group holding one API-key database, and a lock-guarded partition for
 * creating tickets is created on first use and then shared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Data;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Freshdesk
{
  public partial class FreshdeskProvider
    : OData.JsonProviderFromHttpBase
        , IFileManagementProvider
        , IBasicProviderInfo
  {
    /// <summary>
    /// Adds the requester fields from the nested requester structure.
    /// </summary>
    private void AddRequesterFields(
       GlobalState owner,
       ExecutionOptions executionOptions,
       SqlExecutionStep? sqlExecutionStep,
       DataContainerMetadata container,
       string catalogName,
       string schemaName,
       string objectName)
    {
      // The as-cast yields null for any definition that is not an OData one, and in that case no
      // requester columns are added.
      var metadata = container.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, objectName) as ODataObjectDefinition;

      if (metadata != null)
      {
        // A null select URL counts as false through the ?? operator, so the columns are added only
        // when the URL exists and contains "requester".
        if (metadata.ServiceUrlForSelect?.Contains("requester") ?? false)
        {
          // Each requester column is a string read from the nested requester object by its path.
          // The five calls differ only in column name, path, descriptor and description.
          AddField(
             owner,
             executionOptions,
             sqlExecutionStep,
             container,
             catalogName,
             schemaName,
             objectName,
             "requester_name", "string", true,
             path: "requester.name",
             descriptor: "name",
             nullWhenRelatedPropertyIsNull: true,
             description: "Name of the requester. If no contact exists with the above mentioned email address in Freshdesk, it will be added as a new contact with this name. Name of the existing contact won't be overwritten by this name.",
             descriptions: null);

          AddField(
             owner,
             executionOptions,
             sqlExecutionStep,
             container,
             catalogName,
             schemaName,
             objectName,
             "requester_email", "string", true,
             path: "requester.email",
             descriptor: "email",
             nullWhenRelatedPropertyIsNull: true,
             description: "Email address of the requester. If no contact exists with this email address in Freshdesk, it will be added as a new contact.",
             descriptions: null);

          AddField(
             owner,
             executionOptions,
             sqlExecutionStep,
             container,
             catalogName,
             schemaName,
             objectName,
             "requester_mobile", "string", true,
             path: "requester.mobile",
             descriptor: "mobile",
             nullWhenRelatedPropertyIsNull: true,
             description: null,
             descriptions: null);

          AddField(
             owner,
             executionOptions,
             sqlExecutionStep,
             container,
             catalogName,
             schemaName,
             objectName,
             "requester_phone", "string", true,
             path: "requester.phone",
             descriptor: "phone",
             nullWhenRelatedPropertyIsNull: true,
             description: "Phone number of the requester. If no contact exists with this phone number in Freshdesk, it will be added as a new contact. name is a mandatory attribute if phone number is given.",
             descriptions: null);

          AddField(
             owner,
             executionOptions,
             sqlExecutionStep,
             container,
             catalogName,
             schemaName,
             objectName,
             "requester_twitter_id", "string", true,
             path: "requester.twitter_id",
             descriptor: "twitter_id",
             nullWhenRelatedPropertyIsNull: true,
             description: "Twitter id of the requester. If no contact exists with this twitter_id in Freshdesk, it will be added as a new contact.",
             descriptions: null);
        }
      }
    }

    /// <summary>
    /// Adds a company_name string column read from company.name. The rule matches the requester
    /// columns: only an OData definition whose select URL contains "company" gets it.
    /// </summary>
    private void AddCompanyFields(
       GlobalState owner,
       ExecutionOptions executionOptions,
       SqlExecutionStep? sqlExecutionStep,
       DataContainerMetadata container,
       string catalogName,
       string schemaName,
       string objectName)
    {
      var metadata = container.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, objectName) as ODataObjectDefinition;

      if (metadata != null)
      {
        if (metadata.ServiceUrlForSelect?.Contains("company") ?? false)
        {
          AddField(
             owner,
             executionOptions,
             sqlExecutionStep,
             container,
             catalogName,
             schemaName,
             objectName,
             "company_name", "string", true,
             path: "company.name",
             nullWhenRelatedPropertyIsNull: true,
             description: null,
             descriptions: null);
        }
      }
    }

    /// <summary>
    /// Adds eight datetime columns taken from the nested stats object, one for each timestamp, from
    /// stats.resolved_at through stats.closed_at.
    /// </summary>
    private void AddStatsFields(
       GlobalState owner,
       ExecutionOptions executionOptions,
       SqlExecutionStep? sqlExecutionStep,
       DataContainerMetadata container,
       string catalogName,
       string schemaName,
       string objectName)
    {
      var metadata = container.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, objectName) as ODataObjectDefinition;

      // The incremental tickets object gets the stats columns by its name alone, even when its
      // definition is null or its select URL lacks "stats". Any other object needs an OData
      // definition whose select URL contains "stats".
      if ((metadata != null && (metadata.ServiceUrlForSelect?.Contains("stats") ?? false))
       || objectName == IncrementalTicketsResource
         )
      {
        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_resolved_at", "datetime", true,
           path: "stats.resolved_at",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);

        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_pending_since", "datetime", true,
           path: "stats.pending_since",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);

        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_reopened_at", "datetime", true,
           path: "stats.reopened_at",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);

        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_status_updated_at", "datetime", true,
           path: "stats.status_updated_at",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);

        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_first_responded_at", "datetime", true,
           path: "stats.first_responded_at",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);

        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_agent_responded_at", "datetime", true,
           path: "stats.agent_responded_at",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);

        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_requester_responded_at", "datetime", true,
           path: "stats.requester_responded_at",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);

        AddField(
           owner,
           executionOptions,
           sqlExecutionStep,
           container,
           catalogName,
           schemaName,
           objectName,
           "stats_closed_at", "datetime", true,
           path: "stats.closed_at",
           nullWhenRelatedPropertyIsNull: true,
           description: null,
           descriptions: null);
      }
    }

    /// <summary>
    /// Reads the /ticket_fields listing to add custom columns. The company and contact variants
    /// below differ only in the endpoint they read.
    /// </summary>
    private void AddTicketFields(
       GlobalState owner,
       ExecutionOptions executionOptions,
       SqlExecutionStep? sqlExecutionStep,
       DataContainerMetadata container,
       string catalogName,
       string schemaName,
       string objectName)
    {
      AddCustomFieldsFromEndpoint(
         owner,
         executionOptions,
         sqlExecutionStep,
         container,
         catalogName,
         schemaName,
         objectName,
         "/ticket_fields");
    }

    private void AddCompanyCustomFields(
       GlobalState owner,
       ExecutionOptions executionOptions,
       SqlExecutionStep? sqlExecutionStep,
       DataContainerMetadata container,
       string catalogName,
       string schemaName,
       string objectName)
    {
      AddCustomFieldsFromEndpoint(
         owner,
         executionOptions,
         sqlExecutionStep,
         container,
         catalogName,
         schemaName,
         objectName,
         "/company_fields");
    }

    private void AddContactCustomFields(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      DataContainerMetadata container,
      string catalogName,
      string schemaName,
      string objectName)
    {
      AddCustomFieldsFromEndpoint(
         owner,
         executionOptions,
         sqlExecutionStep,
         container,
         catalogName,
         schemaName,
         objectName,
         "/contact_fields");
    }

    /// <summary>
    /// Reads a field-listing endpoint and turns each non-default entry into a column, plus one
    /// string column for each nested ticket field it carries. A null or empty listing adds nothing,
    /// and so does a missing object definition.
    /// </summary>
    private void AddCustomFieldsFromEndpoint(
       GlobalState owner,
       ExecutionOptions executionOptions,
       SqlExecutionStep? sqlExecutionStep,
       DataContainerMetadata container,
       string catalogName,
       string schemaName,
       string objectName,
       string serviceUrl)
    {
      ParameterList parameters = null;

      QueryObject nestedPath = null;

      // The provider's metadata cache settings are cloned and overridden to a temporary cache,
      // marked with whether the source holds public data, and used for this fetch.
      var metadataCacheSettings = GetMetadataCacheSettings(owner, executionOptions)
        .CloneAndMerge(
         owner,
         executionOptions,
         cacheType: CacheType.Temporary,
         isPublicData: IsPublicDataSource
         );

      // The last argument joins the catalog, schema and object names, so catalog "c", schema "s"
      // and object "tickets" give "Fieldscstickets". The out value is discarded.
      var apiFields =
        GetAndDeserializeJson<List<FreshdeskFieldMetadata>>(
           owner,
           executionOptions,
           sqlExecutionStep,
           serviceUrl,
           null,
           nestedPath,
           null,
           metadataCacheSettings,
           true,
           false,
           parameters,
           out _,
           "Fields" + catalogName + schemaName + objectName
           );

      if (apiFields != null
        && apiFields.Count > 0
         )
      {
        // The object definition is fetched only after the listing proves non-empty. It is used
        // below to detect clashes with column names it already has.
        var endpoint = container.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, objectName);

        if (endpoint != null)
        {
          // Entries flagged as default are dropped, so only custom fields become new columns.
          var customFields
            = apiFields
               .Where(x => !x.IsDefault)
               .ToList();

          // Columns are added in ascending Position order, so positions 7, 2 and 5 are added as 2,
          // 5, 7. List.Sort is not stable, so entries with equal positions keep no fixed relative
          // order.
          customFields.Sort((x, y) => Comparer<int>.Default.Compare(x.Position, y.Position));

          foreach (var customField in customFields)
          {
            // A failure on one field ends the whole loop. The catch below tags the exception with
            // that field's details before rethrowing it.
            try
            {
              var columnName = customField.Name;

              // A field with a null or empty name cannot become a column, so an exception is
              // thrown instead of skipping the entry.
              if (string.IsNullOrEmpty(columnName))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenfpr126", "Could not extract column name from field metadata of endpoint '" + serviceUrl + "'.");
              }

              // Column with similar name happens.
              if (endpoint.GetFields(owner, executionOptions, sqlExecutionStep).GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true) != null)
              {
                // A custom field named "priority" that clashes with an existing column becomes
                // column "priority_custom_field", while its path keeps the unsuffixed
                // "custom_fields.priority". The suffixed name is not checked again.
                columnName = columnName + "_custom_field";
              }

              var columnFieldType = customField.Type;

              // The raw type string is required because it feeds both the column type mapping and
              // the description text.
              if (string.IsNullOrEmpty(columnFieldType))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenfpr127", "Could not extract column field type from field metadata of endpoint '" + serviceUrl + "'.");
              }

              // The column type comes from GetCustomFieldColumnType, and the field's label is
              // passed along. The description embeds the id and raw type, e.g. "Custom field #12
              // of type custom_number."
              AddField(
                 owner,
                 executionOptions,
                 sqlExecutionStep,
                 container,
                 catalogName,
                 schemaName,
                 objectName,
                 columnName,
                 GetCustomFieldColumnType(owner, executionOptions, objectName, columnFieldType),
                 true,
                 null,
                 null,
                 null,
                 path: "custom_fields." + customField.Name,
                 null,
                 customField.Label,
                 null,
                 null,
                 nullWhenRelatedPropertyIsNull: true,
                 null,
                 description: $"Custom field #{customField.Id} of type {columnFieldType}.",
                 null);

              // Nested ticket fields add further columns under their own names, each typed string
              // and reusing the parent field's label. They skip the name-clash check used above.
              if (customField.NestedTicketFields != null)
              {
                foreach (var nestedTicketField in customField.NestedTicketFields)
                {
                  // A null nested entry, or one with a null or empty name, aborts the whole
                  // listing with an exception rather than being skipped.
                  if (nestedTicketField == null)
                  {
                    throw new DraritixSystemException(owner, executionOptions, "itgenfpr185", "Missing nested field.");
                  }

                  if (string.IsNullOrEmpty(nestedTicketField.Name))
                  {
                    throw new DraritixSystemException(owner, executionOptions, "itgenfpr186", "Missing nested field name.");
                  }


                  var subColumnName = nestedTicketField.Name;

                  // The description names the parent field's id and name and the nested level,
                  // e.g. "Nested field #12 level 2 on custom field 'category'."
                  AddField(
                     owner,
                     executionOptions,
                     sqlExecutionStep,
                     container,
                     catalogName,
                     schemaName,
                     objectName,
                     subColumnName,
                     "string",
                     true,
                     null,
                     null,
                     null,
                     path: "custom_fields." + nestedTicketField.Name,
                     null,
                     customField.Label,
                     null,
                     null,
                     nullWhenRelatedPropertyIsNull: true,
                     null,
                     description: $"Nested field #{customField.Id} level {nestedTicketField.Level} on custom field '{customField.Name}'.",
                     null);
                }
              }
            }
            catch (Exception exception)
            {
              // The field id, name, type, endpoint and description are stored on the exception's
              // Data dictionary under fixed keys, so the failing field can be identified from the
              // exception alone.
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-custom-field-id", customField.Id);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-custom-field-name", customField.Name);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-custom-field-type", customField.Type);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-custom-field-endpoint", serviceUrl);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-custom-field-description", customField.Description);

              // throw; rethrows the same exception object with its original stack trace, now
              // carrying the added data.
              throw;
            }
          }
        }
      }
    }

    /// <summary>
    /// Map a field type.
    /// </summary>
    /// <param name="typeString">Type string to map.</param>
    private string GetCustomFieldColumnType(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string serviceEndpoint,
      string typeString)
    {
      // Only custom_date, custom_date_time, custom_number and custom_checkbox map to non-string
      // types. For example, "custom_number" yields "decimal" while "custom_decimal" yields
      // "string".
      switch (typeString)
      {
        case "custom_text":
        case "custom_dropdown":
        case "custom_phone_number":
        case "custom_paragraph":
        case "custom_url":
          {
            return "string";
          }

        case "custom_date":
          {
            return "date";
          }

        case "custom_date_time":
          {
            return "datetime";
          }

        case "custom_number":
          {
            return "decimal";
          }

        case "custom_checkbox":
          {
            return "boolean";
          }

        case "custom_file":
          {
            return "string";
          }

        case "nested_field":
          {
            return "string";
          }

        case "custom_decimal":
          {
            return "string";
          }

        case "lookup":
          {
            return "string";
          }

        default:
          {
            // An unrecognised type is logged as a warning, with the value passed as
            // serviceEndpoint used as the object name. The caller passes the object name there.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Unknown Freshdesk custom field type '" + typeString + "'.",
              "itgenfpr159",
              LoggingLevel.Warning,
              objectName: serviceEndpoint);

            // Falling back to "string" means an unknown type never stops the column from being
            // added.
            typeString = "string";
            break;
          }
      }

      // Only the default branch reaches this return, and it returns the "string" just assigned.
      return typeString;
    }

    /// <summary>
    /// Discovery guid of this data source.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Name of the discovery group.
    /// </summary>
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <summary>
    /// Sorting order of the discovery group.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    /// Discovery 16x16 icon resource name of this data source.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <summary>
    /// Discovery 32x32 icon resource name of this data source.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// Sorting order of the discovery database.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 2500;

    /// <summary>
    /// Perform discovery in a thread safe manner.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "By design, consumer should dispose object containing newly created objects.")]
    public override SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
      // When the provider is not discoverable, the method returns null rather than an empty array,
      // so callers must check for null.
      if (Discoverable)
      {
        var databases = new ObservableCollection<SerializableDatabase>();

        // The one database is identified by ApiKeyConnectionId. Its display text is the translated
        // display name followed by a translated API-key label in parentheses, and it holds a
        // single data container built from the provider's Name.
        var database = new SerializableDatabase(
           owner,
           executionOptions,
           ApiKeyConnectionId,
           $"{((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, DisplayName)} ({((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_provider_using_api_key_lc")})",
           Description,
           null,
           DiscoveryDatabaseSortingOrder,
           AuthenticationMode.Default,
           AuthenticationMode.Default,
           false,
           false,
           new List<DataContainer>
           (new SerializableDataContainer[]
            {
                new SerializableDataContainer(
                   owner,
                   executionOptions,
                   10,
                   Name,
                   null,
                   true,
                   false,
                   null,
                   null,
                   Editability.Auto,
                   Editability.ReadOnly,
                   null,
                   null,
                   "API Key",
                   null),
            }
           ),
           null,
           null,
           null,
           null,
           IconResourceName16,
           false,
           null,
           null,
           SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
           );

        databases.Add(database);

        // The group is built from the discovery group id, name, sort order and icons declared
        // above, together with the provider description and the one-database collection.
        var group = new SerializableDatabaseGroup(
           owner,
           executionOptions,
           DiscoveryGroupId,
           DiscoveryGroupName,
           DiscoveryGroupSortingOrder,
           null,
           null,
           Description,
           DiscoveryGroupIconResourceName16,
           DiscoveryGroupIconResourceName32,
           databases
           );

        // The returned array holds exactly this one group. Per the suppression attribute, the
        // caller owns the newly created objects and is responsible for disposing them.
        return (new[] { group });
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Whether to use the JSONPath syntax.
    /// </summary>
    protected override bool UseNewJsonPathSyntax => true;

    /// <summary>
    /// API pagesize.
    /// </summary>
    public override int PageSize => 100;

    /// <summary>
    /// Returns partition which can be used to create tickets.
    /// </summary>
    protected Partition GetEndPointTicketCreatePartition(
       GlobalState owner,
       ExecutionOptions executionOptions
    )
    {
      // Double-checked locking is used here. The unlocked null test keeps later calls cheap, and
      // the second test under the lock stops two threads that both saw null from creating two
      // partitions.
      if (primaryPartition == null)
      {
        lock (attachmentsLock)
        {
          if (primaryPartition == null)
          {
            // The partition is created once, with writing allowed and not selected, and the same
            // instance is returned on every later call.
            primaryPartition = new Partition(
               owner,
               executionOptions,
               "TicketCreate",
               shortName: "TicketCreate",
               name: "TicketCreate",
               description: "TicketCreate",
               allowWrite: true,
               isSelected: false,
               isSelectedByDefault: false);
          }
        }
      }

      return primaryPartition;
    }
  }
}
