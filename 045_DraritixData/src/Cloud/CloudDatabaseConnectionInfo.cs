using Newtonsoft.Json;
using Draritix.Basics;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Draritix.Data.Cloud;

/// <summary>
/// Database connection information of one Draritix Cloud database, as shared between
/// the client and Draritix Cloud: its identity, licence, cache and product access
/// settings, and its data containers.
/// </summary>
[JsonDocumentation(Title = "Cloud Database Connection Info", AvailableSince = "26.0")]
public class CloudDatabaseConnectionInfo
   : BaseResponse
{
   /// <summary>
   /// Number of days a database may live before it must be registered with a subscription.
   /// </summary>
   private const int MAX_DAYS_DATABASE_BEFORE_SUBSCRIPTION_REGISTRATION = 30;

   /// <summary>
   /// Number of days a party may live before its databases must be registered
   /// with a subscription.
   /// </summary>
   private const int MAX_DAYS_PARTY_BEFORE_SUBSCRIPTION_REGISTRATION = 60;

   /// <summary>
   /// Full name of the .NET type of this object,
   /// Draritix.Data.Cloud.CloudDatabaseConnectionInfo, which tells a reader what shape
   /// the JSON has.
   /// </summary>
   [JsonDocumentation(Example = "Draritix.Data.Cloud.CloudDatabaseConnectionInfo", AvailableSince = "26.0")]
   [JsonProperty("MetadataType")]
   [JsonPropertyName("MetadataType")]
   public string MetadataType { get; set; } = typeof(CloudDatabaseConnectionInfo).FullName;

   /// <summary>
   /// The data containers of this database.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("DataContainers")]
   [JsonPropertyName("DataContainers")]
   public List<CloudDataContainerConnectionInfo> DataContainers { get; set; } = new List<CloudDataContainerConnectionInfo>();

   /// <summary>
   /// Used by JSON deserialisation. It sets no caller context and no time; the base only sets the
   /// message code and identifier.
   /// </summary>
   public CloudDatabaseConnectionInfo() {
   }

   public CloudDatabaseConnectionInfo(
      GlobalState owner,
      ExecutionOptions executionOptions)
      : base(owner, executionOptions)
   {
   }

   /// <summary>
   /// Identifier of the database in Draritix Cloud.
   /// </summary>
   [JsonDocumentation(Example = "1", AvailableSince = "26.0")]
   [JsonProperty("DatabaseId")]
   [JsonPropertyName("DatabaseId")]
   public long DatabaseId { get; set; }

   /// <summary>
   /// Unique identifier of the party (customer) owning the database.
   /// </summary>
   [JsonDocumentation(Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "26.0")]
   [JsonProperty("PartyUid")]
   [JsonPropertyName("PartyUid")]
   public Guid? PartyUid { get; set; }

   /// <summary>
   /// Name of the party (customer) owning the database.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("PartyName")]
   [JsonPropertyName("PartyName")]
   public string PartyName { get; set; }

   /// <summary>
   /// Name of the database.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("Name")]
   [JsonPropertyName("Name")]
   public string Name { get; set; }

   /// <summary>
   /// Globally unique URL segment identifying the database, used by Draritix Bridge
   /// Online.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("BridgeUrlSegment")]
   [JsonPropertyName("BridgeUrlSegment")]
   public string DatabaseUrlSegment { get; set; }

   /// <summary>
   /// Unique identifier of the database.
   /// </summary>
   [JsonDocumentation(Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "26.0")]
   [JsonProperty("Uid")]
   [JsonPropertyName("Uid")]
   public Guid? Uid { get; set; }

   /// <summary>
   /// Description of the database.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("Description")]
   [JsonPropertyName("Description")]
   public string Description { get; set; }

   /// <summary>
   /// Addresses and networks (CIDR) from which the database may be reached through
   /// Draritix Bridge Online. Absent or empty means no restriction.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("BridgeClientIpAddressList")]
   [JsonPropertyName("BridgeClientIpAddressList")]
   public string ExternalClientIpAddressList { get; set; }

   /// <summary>
   /// SQL statement executed at the start of every session on this database. Absent
   /// when there is none.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("StartUpSql")]
   [JsonPropertyName("StartUpSql")]
   public string StartUpSql { get; set; }

   /// <summary>
   /// SQL statement executed at the start of every session run by a managed identity on
   /// this database. Absent when there is none.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("ManagedStartUpSql")]
   [JsonPropertyName("ManagedStartUpSql")]
   public string ManagedStartUpSql { get; set; }

   /// <summary>
   /// SQL statement executed at the start of every session run by Draritix staff on
   /// this database. Absent when there is none.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("StaffStartUpSql")]
   [JsonPropertyName("StaffStartUpSql")]
   public string StaffStartUpSql { get; set; }

   /// <summary>
   /// Connection string of the Draritix Data Cache used by this database. Absent when
   /// the database uses no data cache.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("DataCacheConnectionString")]
   [JsonPropertyName("DataCacheConnectionString")]
   public string DataCacheConnectionString { get; set; }

   /// <summary>
   /// Whether responses of this database&apos;s providers are cached to disk.
   /// </summary>
   [JsonDocumentation(Example = "true", AvailableSince = "26.0")]
   [JsonProperty("UseHttpDiskCache")]
   [JsonPropertyName("UseHttpDiskCache")]
   public bool UseHttpDiskCache { get; set; }

   /// <summary>
   /// Whether this database allows use of Draritix Cloud Scheduler. Not available: no
   /// product exists for it yet.
   /// </summary>
   [JsonDocumentation(Example = "false", AvailableSince = "26.0")]
   [JsonProperty("AllowUseCsr")]
   [JsonPropertyName("AllowUseCsr")]
   public bool AllowUseCsr { get; set; }

   /// <summary>
   /// Whether this database allows use of Draritix App Online.
   /// </summary>
   [JsonDocumentation(Example = "true", AvailableSince = "26.0")]
   [JsonProperty("AllowUseAol")]
   [JsonPropertyName("AllowUseAol")]
   public bool AllowUseAol { get; set; }

   /// <summary>
   /// Whether this database allows use of Draritix Bridge Online.
   /// </summary>
   [JsonDocumentation(Example = "true", AvailableSince = "26.0")]
   [JsonProperty("AllowUseBol")]
   [JsonPropertyName("AllowUseBol")]
   public bool AllowUseBol { get; set; }

   /// <summary>
   /// Whether this database allows use of Draritix MCP Server.
   /// </summary>
   [JsonDocumentation(Example = "true", AvailableSince = "26.0")]
   [JsonProperty("AllowUseMcp")]
   [JsonPropertyName("AllowUseMcp")]
   public bool AllowUseMcp { get; set; }

   /// <summary>
   /// Whether this database allows use of Draritix Credentials Server.
   /// </summary>
   [JsonDocumentation(Example = "true", AvailableSince = "26.0")]
   [JsonProperty("AllowUseCrd")]
   [JsonPropertyName("AllowUseCrd")]
   public bool AllowUseCrd { get; set; }

   /// <summary>
   /// Whether this database allows use of Draritix UniversalSQL Server.
   /// </summary>
   [JsonDocumentation(Example = "true", AvailableSince = "26.0")]
   [JsonProperty("AllowUseUss")]
   [JsonPropertyName("AllowUseUss")]
   public bool AllowUseUss { get; set; }

   /// <summary>
   /// Maximum age of a response kept in the HTTP disk cache of this database, in
   /// seconds.
   /// </summary>
   [JsonDocumentation(Example = "3600", AvailableSince = "26.0")]
   [JsonProperty("HttpDiskCacheMaxAgeSec")]
   [JsonPropertyName("HttpDiskCacheMaxAgeSec")]
   public int HttpDiskCacheMaxAgeSec { get; set; }

   /// <summary>
   /// Minimum age of a response kept in the Draritix Bridge Online OLAP response cache
   /// before it is refreshed, in seconds.
   /// </summary>
   [JsonDocumentation(Example = "3600", AvailableSince = "26.0")]
   [JsonProperty("ResponseCacheMaxAgeSec")]
   [JsonPropertyName("ResponseCacheMaxAgeSec")]
   public int BridgeOnlineSubscriptionTypeResponseCacheMinAgeSecOlap { get; set; }

   /// <summary>
   /// Moment demo mode started for this database, in UTC. Absent when the database is
   /// not in demo mode.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("DemoModeStartDateUtc")]
   [JsonPropertyName("DemoModeStartDateUtc")]
   public DateTime? DemoModeStartDateUtc { get; set; }

   /// <summary>
   /// Whether text field values of this database are anonymised.
   /// </summary>
   [JsonDocumentation(Example = "false", AvailableSince = "26.0")]
   [JsonProperty("AnonymizeStrings")]
   [JsonPropertyName("AnonymizeStrings")]
   public bool AnonymizeStrings { get; set; }

   /// <summary>
   /// Whether personal data of this database is anonymised.
   /// </summary>
   [JsonDocumentation(Example = "false", AvailableSince = "26.0")]
   [JsonProperty("AnonymizePersonalData")]
   [JsonPropertyName("AnonymizePersonalData")]
   public bool AnonymizePersonalData { get; set; }

   /// <summary>
   /// Moment the database was created, in UTC.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("DateCreatedUtc")]
   [JsonPropertyName("DateCreatedUtc")]
   public DateTime? DateCreatedUtc { get; set; }

   /// <summary>
   /// Moment the owning party (customer) was created, in UTC.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("DatePartyCreatedUtc")]
   [JsonPropertyName("DatePartyCreatedUtc")]
   public DateTime? DatePartyCreatedUtc { get; set; }

   /// <summary>
   /// Moment the database was last modified, in UTC.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("DateModifiedUtc")]
   [JsonPropertyName("DateModifiedUtc")]
   public DateTime? DateModifiedUtc { get; set; }

   /// <summary>
   /// Licence of this database. Opening the database fails without one.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [JsonProperty("License")]
   [JsonPropertyName("License")]
   public CloudPartyDatabaseLicenseModel License { get; set; }

   /// <summary>
   /// Display label combining &apos;Name&apos;, &apos;PartyName&apos; and the alias and
   /// provider of each data container. Excluded from JSON: derived from other
   /// properties.
   /// </summary>
   [JsonDocumentation(AvailableSince = "26.0")]
   [Newtonsoft.Json.JsonIgnore]
   [System.Text.Json.Serialization.JsonIgnore]
   public string Label
   {
      // Builds a label such as "Sales (Acme), aliases: a (P1), b (P2 *UNLICENSED*)". A null name
      // or party name comes out as empty text.
      get
      {
         var result = new System.Text.StringBuilder(256);
         result.Append(Name);
         result.Append(" (");
         result.Append(PartyName);
         result.Append(")");

         // The aliases part is left out entirely when the containers list is null or empty.
         if (DataContainers != null && DataContainers.Any())
         {
            result.Append(", aliases: ");
            var first = true;

            foreach (var dataContainer in DataContainers)
            {
               // A comma goes before every container but the first, so the list has no leading
               // separator.
               if (first)
               {
                  first = false;
               }
               else
               {
                  result.Append(", ");
               }

               result.Append(dataContainer.Alias);
               result.Append(" (");
               result.Append(dataContainer.ProviderName);

               // Unlicensed providers are marked inline so the label alone shows why a container
               // cannot be used.
               if (!dataContainer.ProviderLicensed)
               {
                  result.Append(" *UNLICENSED*");
               }

               result.Append(")");
            }
         }

         return result.ToString();
      }
   }

   /// <summary>
   /// Throws when no licence is attached. When the agreement end date is in the past, the expiry is
   /// either reported through the manager or thrown. The exception is tagged with the database
   /// identity in both cases.
   /// </summary>
   public void CheckAllowed(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProviderManager manager)
   {
      var license = License;

      if (license == null)
      {
         throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgencdi001",
            $"No license specified for database {DatabaseId}");
      }

      // Compared against the current UTC time, so AgreementEndDateUtc has to be in UTC for this to
      // work.
      if (license.AgreementEndDateUtc < DateTime.UtcNow)
      {
         try
         {
            // The user message is a translated template filled with billing id, product code,
            // party name and registration date. A translated hint goes with it.
            var exc =
               new DraritixLicenceException(
                  owner,
                  executionOptions,
                  "itgencdi002",
                  StringifyFormat.FormatSafe(
                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic720_user_message_par4"),
                                 license.BillingId,
                                 license.AgreementProductCode,
                                 PartyName,
                                 license.AgreementRegistrationDateUtc),
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic720_hint"));

            var guid = Uuid7Utility.CreateNew();

            // With a manager, the expiry is passed on with a new identifier and execution carries
            // on after this method. Without one, the expiry is thrown.
            if (manager != null)
            {
               manager.HandleUnexpectedException(
               owner,
               executionOptions,
               guid,
               exc,
               false);
            }
            else
            {
               throw exc;
            }
         }
         catch (Exception ex)
         {
            // Any exception from the block above gets the database uid and label. AddOrKeep leaves
            // values already present, so tags set closer to the fault win. The original exception
            // is rethrown with its stack.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-uid", Uid, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-label", Label, false);
            throw;
         }
      }
   }

   /// <summary>
   /// Only licences with product code SUBAATR are time-limited. Every other code counts as usable
   /// without a subscription. A null licence throws instead of returning false.
   /// </summary>
   public bool IsUsableWithoutSubscription(
      GlobalState owner,
      ExecutionOptions executionOptions)
   {
      var license = License;

      if (license == null)
      {
         throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgencdi003",
            $"No license specified for database {DatabaseId}.");
      }

      if (license.AgreementProductCode != "SUBAATR")
      {
         return true;
      }

      // A missing creation date counts as expired, not as unlimited.
      if (!(DateCreatedUtc is {} dateCreatedUtc))
      {
         return false;
      }

      // The age in whole days is truncated. Example: 30.9 days gives 30, which is not over 30, so
      // the database is still usable. 31.0 days gives 31 and fails.
      if ((int)(DateTime.UtcNow - dateCreatedUtc).TotalDays
         >
         MAX_DAYS_DATABASE_BEFORE_SUBSCRIPTION_REGISTRATION)
      {
         return false;
      }

      // A missing party creation date also fails the check.
      if (!(DatePartyCreatedUtc is { } datePartyCreatedUtc))
      {
         return false;
      }

      // The party window is 60 days, checked separately from the 30-day database window. Both
      // windows must still be open.
      if ((int)(DateTime.UtcNow - datePartyCreatedUtc).TotalDays
         > 
         MAX_DAYS_PARTY_BEFORE_SUBSCRIPTION_REGISTRATION)
      {
         return false;
      }

      return true;
   }

   /// <summary>
   /// Overwrites the database details on the exception, unlike the AddOrKeep tagging in
   /// CheckAllowed. Null dates are stored as null. Dates are written in yyyyMMddHHmmssfff format,
   /// so 2024-03-05 14:07:09.123 becomes 20240305140709123.
   /// </summary>
   public void DecorateException(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Exception ex)
   {
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-created", DateCreatedUtc?.ToString("yyyyMMddHHmmssfff"));
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-party-created", DatePartyCreatedUtc?.ToString("yyyyMMddHHmmssfff"));
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-modified", DateModifiedUtc?.ToString("yyyyMMddHHmmssfff"));
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-name", Name);
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-database-id", DatabaseId);
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-uid", Uid);
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-url", DatabaseUrlSegment);
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-demo-mode-start-utc", DemoModeStartDateUtc?.ToString("yyyyMMddHHmmssfff"));
   }
   }
