/*
 * Describes the Freshservice data provider to the host framework: its names, icons, documentation,
 * discovery entry, connection identifiers, rate-limit windows and the configurable company
 * attribute. CheckUrls turns the company setting into a subdomain and derives the API base address
 * before the base class check runs, so it must run before anything that relies on that address.
 * AddCustomFields reads a field-metadata endpoint through the cached JSON fetch and verifies its
 * root node. It then appends each non-default custom field, and its nested fields, as columns of
 * an existing object definition, with MapFieldType picking each column type. Lazily created,
 * lock-guarded partitions serve the asset, requester, ticket and agent list endpoints.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NJsonSchema;
using NJsonSchema.Validation;
using Npgsql.PostgresTypes;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Extensions.ObjectPool;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using NSwag;
using Discretion;
using DateTime = System.DateTime;
using Type = System.Type;
using Version = System.Version;
using Formatting = Newtonsoft.Json.Formatting;
using Padi.Vies;
using UriBuilder = System.UriBuilder;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.Freshservice
{
 /// <summary>
 /// Freshservice provider.
 /// </summary>
 public partial class FreshserviceProvider : JsonProviderFromHttpBase
 {
  private readonly object syncLock
   = new object();

  private readonly object stateLock =
   new object();

  /// <summary>
  /// Each list partition has its own lock, so creating one partition never waits on the creation of
  /// another.
  /// </summary>
  private readonly object assetListLock = new object();

  private readonly object requesterListLock = new object();

  private readonly object ticketListLock = new object();

  private readonly object agentListLock = new object();

#pragma warning disable SCS0018

  /// <summary>
  /// Adds the custom fields retrieved from an endpoint to an object.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">ExecutionOptions with local state.</param>
  /// <param name="sqlExecutionStep">SQL Execution Step for debug and error messages.</param>
  /// <param name="metadataContainer">Container with the current tables present for this provider.</param>
  /// <param name="catalogName">Catalog of the object to have fields added to.</param>
  /// <param name="schemaName">Schema of the object to have fields added to.</param>
  /// <param name="objectName">Name of the object to have fields added to.</param>
  /// <param name="endpointName">Endpoint name to retrieve the fields from.</param>
  /// <param name="rootNodeName">Expected root node name.</param>
  private void AddCustomFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadataContainer, string catalogName, string schemaName, string objectName, string endpointName, string rootNodeName)
  {
   var apiParameters = (ParameterList) null;
   var queryObject = (QueryObject) null;
   // The metadata cache settings are cloned and merged as a temporary cache, with public-data
   // handling taken from IsPublicDataSource, which is false for this provider.
   var cacheSettings = this.GetMetadataCacheSettings(owner, executionOptions)
    .CloneAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

   // The concatenated name passed here differs for each catalog, schema and object. For example,
   // catalog "c", schema "s" and object "tickets" give "Fieldscstickets", so each target object's
   // field list is fetched under its own name.
   var fields = GetAndDeserializeJson<FreshserviceFieldsMetadata>(owner, executionOptions, sqlExecutionStep,
                 endpointName, null, queryObject, null, cacheSettings,
                 true, false, apiParameters, out var _,
                 "Fields" + catalogName + schemaName + objectName, null, null)
     ;

   // [0] Check whether root name matches the expected schema, as otherwise document change is not noticed (default value
   // for custom fields is not to return them).
   var rootName = fields?.FirstOrDefault().Key;
   // A null or empty response yields a null root name, so this check throws unless rootNodeName is
   // itself null.
   if (rootName != rootNodeName)
   {
    throw new DraritixSystemException(owner, executionOptions,
     "itgenfsr218", $"Root name '{rootName}' different from expected root node name '{rootNodeName}'."
    );
   }

   // Only the first root entry's fields are used, and a null or empty list leaves the object
   // definition unchanged.
   var customFields = fields?.FirstOrDefault().Value;
   if (customFields != null && customFields.Any()) {
    var objectDefinition = metadataContainer.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, objectName);

    // If the container holds no object with this name, the custom fields are skipped without an
    // error.
    if (objectDefinition != null) {
    var nonDefaultCustomFields = customFields.Where(cf => !cf.IsDefault).ToList();
     // Comparer<int?> orders null positions before any numbered one, so fields without a position
     // come first. List.Sort is not stable, so fields with equal positions keep no guaranteed
     // order.
     nonDefaultCustomFields.Sort((left, right) => Comparer<int?>.Default.Compare(left.Position, right.Position));

     foreach (var customField in nonDefaultCustomFields) {
      try {
       var columnName = customField.Name;
       // The validation exceptions thrown here and below are caught by the handler at the end of
       // the loop, tagged with field details and rethrown, so one bad field aborts the whole
       // method.
       if (string.IsNullOrEmpty(columnName)) {
        throw new DraritixSystemException(owner, executionOptions, "itgenfsr126", "Could not extract column name from field metadata of endpoint '" + endpointName + "'.");
       }

       var existingColumnDefinitionByColumnName = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true);
       // A name that collides with an existing column gets a suffix, so "status" becomes
       // "status_custom_field". The source path passed below still uses the unsuffixed
       // "custom_fields.status".
       if (existingColumnDefinitionByColumnName != null) {
        columnName = columnName + "_custom_field";
       }

       // A null or empty type falls back to custom_text, which maps to string without logging a
       // warning.
       var fieldType = customField.FieldType is {Length: > 0} ? customField.FieldType : "custom_text";

       // Adds a column read from the record's custom_fields member, carrying the field label and a
       // description with the field's id and type. The object name is passed as MapFieldType's
       // endpointName, so it becomes the log context there.
       this.AddField(owner, executionOptions, sqlExecutionStep, metadataContainer, catalogName, schemaName, objectName,
        columnName, MapFieldType(owner, executionOptions, objectName, fieldType), true, null,
        null, null, "custom_fields." +customField.Name, null, customField.Label, null, null, true, null, $"Custom field #{customField.Id} of type {fieldType}.", null
        , null, null, null, null, null, null, null, null, null, null, null, null, null, false, default, default,
        default, default, default, default, default, default, default, default, default, default, null);

       // Each nested field becomes an extra string column with its own custom_fields path and the
       // parent's label, and its description records the nesting level.
       if (customField.NestedFields != null) {
        foreach (var nestedField in customField.NestedFields) {
         if (nestedField == null) {
          throw new DraritixSystemException(owner, executionOptions, "itgenfsr185", "Missing nested field.");
         }

         if (string.IsNullOrEmpty(nestedField.Name)) {
          throw new DraritixSystemException(owner, executionOptions, "itgenfsr186", "Missing nested field name.");
         }

         var nfColumnName = nestedField.Name;
         this.AddField(owner, executionOptions, sqlExecutionStep, metadataContainer, catalogName, schemaName, objectName,
          nfColumnName, "string", true, null,
          null, null, "custom_fields." + nestedField.Name, null, customField.Label, null, null, true, null, $"Nested field #{customField.Id} level {nestedField.Level} on custom field '{customField.Name}'.", null
          , null, null, null, null, null, null, null, null, null, null, null, null, null, false, default, default,
          default, default, default, default, default, default, default, default, default, default, null);
        }
       }
      } catch (Exception e) {
       // Every failure, including the validation exceptions thrown above, is tagged with the
       // field's id, name, type, endpoint and description, so the error report identifies the
       // offending field.
       e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshservice-custom-field-id", customField.Id);
       e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshservice-custom-field-name", customField.Name);
       e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshservice-custom-field-type", customField.FieldType);
       e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshservice-custom-field-endpoint", endpointName);
       e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshservice-custom-field-description", customField.Description);

       // A bare throw rethrows the same exception object, keeping its original stack trace
       // together with the data just added.
       throw;
      }
     }
    }
   }
  }

#pragma warning restore SCS0018

  /// <summary>
  /// Type of a column in the database.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">ExecutionOptions with local state.</param>
  /// <param name="endpointName">Endpoint name.</param>
  /// <param name="customFieldType">Custom field type.</param>
  /// <returns>Column type.</returns>
  private string MapFieldType(GlobalState owner, ExecutionOptions executionOptions, string endpointName, string customFieldType)
  {
   string result;

   // Checkbox maps to boolean, date and date-time to date and datetime, number to decimal, and the
   // listed text-like types to string.
   switch (customFieldType) {
    case "custom_checkbox":
     result = "boolean";
     break;
    case "custom_date":
     result = "date";
     break;
    case "custom_date_time":
     result = "datetime";
     break;
    case "custom_number":
     result = "decimal";
     break;
    case "custom_dropdown":
    case "custom_paragraph":
    case "custom_phone_number":
    case "custom_text":
    case "custom_url":
     result = "string";
     break;

    // These named types and any unrecognised one also become string columns, but each call logs a
    // warning; for example, "custom_decimal" yields a string column plus a trace entry.
    case "nested_field":
    case "custom_decimal":
    case "lookup":
    default:
     result = "string";
     DraritixTrace.WriteLine(owner, executionOptions, "Unknown Freshservice custom field type '" + customFieldType + "'.", "itgenfsr159", LoggingLevel.Warning, objectName: endpointName);
     break;
   }

   return result;
  }

  /// <summary>
  /// Places the provider in the shared business-apps discovery group, whose display name is a
  /// resource key resolved by translation.
  /// </summary>
  public override Guid DiscoveryGroupId
  {
   get {
    return SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
   }
  }

  public override String DiscoveryGroupName
  {
   get {
    return "{res:fenladex_business_apps}";
   }
  }

  /// <summary>
  /// The group sorts at 3000 among discovery groups, and this provider's database sorts at 2500
  /// within it.
  /// </summary>
  public override int DiscoveryGroupSortingOrder { get { return 3000; } }

  public override string DiscoveryGroupIconResourceName16
  {
   get {
    return "business_apps_16.png";
   }
  }

  public override string DiscoveryGroupIconResourceName32
  {
   get {
    return "business_apps_32.png";
   }
  }

  public override int DiscoveryDatabaseSortingOrder { get { return 2500; } }

  public override SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
   // Returns null rather than an empty array when the provider is not discoverable.
   if (Discoverable) {
    var databases =
     new ObservableCollection<SerializableDatabase>();

    // The single discovered database uses ApiKeyConnectionId, so discovery offers only the API-key
    // connection. Its display name is the translated provider name followed by a translated
    // API-key suffix in parentheses.
    var connections = new SerializableDatabase(owner, executionOptions, ApiKeyConnectionId
     , Helpers.Translations.GetTranslation(owner, executionOptions, DisplayName) + " (" + Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_provider_using_api_key_lc") + ")"
     , Description, null, DiscoveryDatabaseSortingOrder, default, default, false, false,
     new List<DataContainer> {
      new SerializableDataContainer(owner, executionOptions, 10, Name, null, true, false, null, null, Editability.ReadOnly, Editability.Auto, null
       ,null, "API Key", null)
     }
     , null, null, null, null, IconResourceName16, false, null, null, SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
    );

    databases.Add(connections);

    // Wraps the one database in a group built from the discovery group properties above.
    var result = new SerializableDatabaseGroup(owner, executionOptions, DiscoveryGroupId, DiscoveryGroupName, DiscoveryGroupSortingOrder, null, null, Description, DiscoveryGroupIconResourceName16, DiscoveryGroupIconResourceName32, databases);

    return [result];
   }

   return null;
  }

  protected override bool UseNewJsonPathSyntax => true;

  public override int PageSize => 100;

  protected Partition GetEndPointAssetListPartition(GlobalState owner, ExecutionOptions executionOptions)
  {
   // Double-checked creation: the outer test skips the lock once the partition exists, and the
   // inner test stops two threads that both saw null from creating two partitions. The partition
   // is not writable and not selected by default.
   if (assetListPartition == null) { lock (assetListLock) { if (assetListPartition == null) assetListPartition = new Partition(owner, executionOptions, "AssetList", "AssetList", "AssetList", "AssetList", allowWrite: false, isSelected: false, isSelectedByDefault: false); } }

   return assetListPartition;
  }

  protected Partition GetEndPointRequesterListPartition(GlobalState owner, ExecutionOptions executionOptions)
  {
   // Same double-checked creation as the asset list partition, guarded by its own lock.
   if (requesterListPartition == null) { lock (requesterListLock) { if (requesterListPartition == null) requesterListPartition = new Partition(owner, executionOptions, "RequesterList", "RequesterList", "RequesterList", "RequesterList", allowWrite: false, isSelected: false, isSelectedByDefault: false); } }

   return requesterListPartition;
  }

  protected Partition GetEndPointTicketListPartition(GlobalState owner, ExecutionOptions executionOptions)
  {
   // Same double-checked creation as the asset list partition, guarded by its own lock.
   if (ticketListPartition == null) { lock (ticketListLock) { if (ticketListPartition == null) ticketListPartition = new Partition(owner, executionOptions, "TicketList", "TicketList", "TicketList", "TicketList", allowWrite: false, isSelected: false, isSelectedByDefault: false); } }

   return ticketListPartition;
  }

  protected Partition GetEndPointAgentListPartition(GlobalState owner, ExecutionOptions executionOptions)
  {
   // Same double-checked creation as the asset list partition, guarded by its own lock.
   if (agentListPartition == null) { lock (agentListLock) { if (agentListPartition == null) agentListPartition = new Partition(owner, executionOptions, "AgentList", "AgentList", "AgentList", "AgentList", allowWrite: false, isSelected: false, isSelectedByDefault: false); } }

   return agentListPartition;
  }

  /// <summary>
  /// All three rate-limit windows are one minute (60000 ms), which matches the per-minute API
  /// limits described in Documentation.
  /// </summary>
  public override long DefaultPartitionSlotbasedRateLimitLengthMs => 60000;

  public override long DefaultSlotbasedRateLimitLengthMs => 1000 * 60;

  public override long DefaultSlotbasedRateLimitLengthSpecificationMs => 1000 * 60;

  public FreshserviceProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
  { }

  /// <summary>
  /// 120 is only the initial capacity; the list still grows beyond it.
  /// </summary>
  private List<PendingItem> fetchLog = new (2 * 60);

  public
   override
   void
   CheckUrls(
    GlobalState
     owner,
    ExecutionOptions
     executionOptions,
    SqlExecutionStep sqlExecutionStep
   )
  {
   DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Freshservice provider.", "itgenfsr144", LoggingLevel.Debug);

   // An empty company cannot form a host name, so validation fails with a translated message and
   // hint.
   if (string.IsNullOrEmpty(Company))
   {
    throw new
     ValidationException
     (
      owner,
      executionOptions,
      "itgenfsr005",
      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fsr005_msg"),
      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fsr005_hint")
     );
   }

   // Lower-casing first normalises case both for the regex and for the value stored back into
   // Company.
   var companyLc = Company.ToLower();

   if (Uri.TryCreate(companyLc, UriKind.Absolute, out var uriId))
   {
    // The regex runs on the host only, which cannot contain "//", so the optional first group
    // stays empty and group 2 captures everything before ".freshservice.com".
    var match = Regex.Match(uriId.Host, @"(.*\/\/)?(.*)\.freshservice\.com.*");

    if (match.Success)
    {
     companyLc = match.Result("$2");
    }
    else
    {
     // A host outside freshservice.com is kept whole and becomes the subdomain below.
     companyLc = uriId.Host;
    }
   }

   // The URL-encoded company becomes the subdomain of the v2 API base address.
   SetApiBaseUrl(owner, executionOptions, $"https://{WebUtility.UrlEncode(companyLc)}.freshservice.com/api/v2");

   // Storing the normalised name means a later call sees a plain name that is not an absolute URI
   // and is kept as is.
   Company = companyLc;

   // The base check runs only after the base URL has been set.
   base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
   var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

   // Exposes the company setting as a string attribute whose getter and setter go through
   // GetCurrentCompany and SetCurrentCompany.
   result.Add(
    owner, executionOptions,
    new ProviderAttribute<string>(
     owner, executionOptions, sqlExecutionStep, typeof(FreshserviceProvider), "company", "{res:fenladex_freshservice_company}"
     ,
     "{res:fenladex_freshservice_company_description}"
     , null
     , null
     ,
     (o, e, s) => GetCurrentCompany(o, e, s)
     ,
     SetCurrentCompany
     ,
     false, true, true, true, default, null, 1, null, true, false, false, false, false, default, null, true
    )
   );

   return result;
  }

  private string ConfiguredValue
  {
   get => configuredValue;
   set => configuredValue = value;
  }

  /// <summary>
  /// Thin wrapper over the backing field; CheckUrls reads it and then overwrites it with the
  /// normalised name.
  /// </summary>
  private string Company
  {
   get => company;
   set => company = value;
  }

  public override String Name =>
   "Freshservice";

  public override String DisplayName =>
   "{res:fenladex_freshservice}";

  public override String ShortName =>
   "freshservice";

  public override String Abbreviation =>
   "fdk";

  public override String ShortNameResource =>
   "fdk";

  public override String Description => "{res:fenladex_freshservice_provider_description_text}";

  /// <summary>
  /// Plain-text user documentation in which each section title is its own line and sections are
  /// separated by blank lines.
  /// </summary>
  public override string Documentation
  {
   get
   {
    return
     "Authentication\n"
     + "Authentication can be done using one of the following two alternatives:\n"
     + "1. Using the user log on code, password and company also used on the Freshservice website.\n"
     + "2. Using an API key and company.\n"
     + "Authentication using user log on code and password is recommended for general use. The company is the name before '.freshservice.com' in the URL used to log on to Freshservice in a browser.\n"
     + "The API key can be found in the 'Edit Profile' page in Freshservice, as described on https://support.freshservice.com/support/solutions/articles/225435-where-can-i-find-my-api-key.\n"
     + "\n"
     + "API Version\n"
     + "The V2 API of Freshservice is used. V1 APIs can be accessed using NativePlatformScalarRequests.\n"
     + "\n"
     + "Usage Limits\n"
     + "Draritix SQL executes API calls to retrieve and upload data. The number of API calls allowed per hour depends on your Freshservice plan, API version and whether you have chosen for rate limits per minute (most recent) or hour (older). The V1 API default usage limit is 1.000 calls per hour. On V2 the limit is 3.000 (blossom, garden) or 5.000 (estate, forest) calls per hour. The new V2 limits are 100 (blossom), 200 (garden), 400 (estate) or 700 (forest) calls per minute. Increased limits can be purchased. Draritix SQL ensures that within your session the number of calls allowed per hour is not exceeded.\n"
     + "To get an impression of how Draritix SQL translates into API calls, please query the data dictionary view 'sessionios', such as with 'select * from sessionios@datadictionary'.";
   }
  }

  public override String PlatformTechnicalDocumentationURL
  {
   get { return "https://developer.freshservice.com/api/#quick-reference"; }
  }

  /// <summary>
  /// Support contact properties return null, and of the addresses only the technical documentation
  /// and marketplace ones are set.
  /// </summary>
  public override String PlatformTechnicalSupportEmailAddress
  {
   get { return null; }
  }

  public override String PlatformTechnicalSupportUrl
  {
   get { return null; }
  }

  public override String PlatformTechnicalSupportPhoneNumber
  {
   get { return null; }
  }

  public override String PlatformTechnicalSupportDiscordCommunity
  {
   get { return null; }
  }

  public override String PlatformFunctionalDocumentationURL
  {
   get { return null; }
  }

  public override String PlatformFunctionalSupportEmailAddress
  {
   get { return null; }
  }

  public override String PlatformFunctionalSupportUrl
  {
   get { return null; }
  }

  public override String PlatformFunctionalSupportPhoneNumber
  {
   get { return null; }
  }

  public override String PlatformFunctionalSupportDiscordCommunity
  {
   get { return null; }
  }

  public override String PlatformMarketplaceUrl
  {
   get { return "https://www.freshworks.com/apps/"; }
  }

  public override String DefaultUserLogonCode => null;

  public override String DefaultPassword => null;

  public override Editability UserLogonCodeMode => Editability.Auto;

  public override Editability PasswordMode => Editability.Auto;

  /// <summary>
  /// Expression-bodied, so each read parses a new Guid with the same value. The default connection
  /// is distinct from the API-key connection that Discover uses.
  /// </summary>
  public override Guid DefaultConnectionId => new Guid("EF9F9C16-9A81-4BF9-AA29-2AEF8EE139FC");
  public Guid ApiKeyConnectionId => new Guid("FC71BECB-DA6D-47CD-99EB-D33200C65637");

  public override String UserLogOnCodeLabel =>
   null;

  public override String PasswordLabel =>
   null;

  public override String PasswordHint =>
   null;

  public override String IconResourceName16 => "freshservice_16.png";

  public override String IconResourceName32 => "freshservice_32.png";

  public override String UserLogonCodeHint => null;

  public override string DocumentationURL => null;

  public override string DownloadImplementationURL => null;

  public override Boolean IsProductionUseAllowed => true;

  /// <summary>
  /// Also feeds the cache-settings merge in AddCustomFields.
  /// </summary>
  public override Boolean IsPublicDataSource => false;

  /// <summary>
  /// Discretion types come from the shared column discretion map.
  /// </summary>
  public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => ColumnDiscretionMap.ColumnDiscretionTypes;

  public override Boolean IsCommunityEdition => false;

  public override
   Boolean
    IsInfluencerMaximumNumberOfJoins{
   get
    {
     return true;
    }
   }

  public override int? SupportedEdmVersion { get { return null; } }
 }

}
