using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;


namespace Draritix.Cloud.Shared.Models
{
  /// <summary>
  /// The everything-needed-to-open-a-party-database data object.
  /// </summary>
  [ JsonDocumentation(
      "Everything needed to open a party database: its identity and caching/product-access settings, its data containers and its licence.",
      Title        = "Database Connection Info",
      AvailableSince = "20.0"
      )
  ]
  public class DatabaseConnectionInfo
  {

    /// <summary>
    /// The maxmimum number of days of specifying a subscription after which no further connection is allowed.
    /// </summary>
    private const int MAX_DAYS_DATABASE_BEFORE_SUBSCRIPTION_REGISTRATION = 30;

    /// <summary>
    /// The maxmimum number of days of specifying a subscription after which no further connection is allowed.
    /// </summary>
    private const int MAX_DAYS_PARTY_BEFORE_SUBSCRIPTION_REGISTRATION = 60;


    /// <summary>
    /// Identifier of the party database.
    /// </summary>
    [ JsonDocumentation(
      "Identifier of this party database.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("DatabaseId") ]
    [ JsonPropertyName("DatabaseId") ]
    public long DatabaseId { get; set; }

    /// <summary>
    /// Unique identifier of the party.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "Unique identifier of the party (organisation) that owns this party database.",
      Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
      AvailableSince = "23.0"
      )
    ]
    [ JsonProperty("PartyUid") ]
    [ JsonPropertyName("PartyUid") ]
    public Guid? PartyUid { get; set; }

    /// <summary>
    /// Name of the party.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "Name of the party (organisation) that owns this party database.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("PartyName") ]
    [ JsonPropertyName("PartyName") ]
    public string? PartyName { get; set; }

    /// <summary>
    /// Name of the database connection.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "Name of this party database.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("Name") ]
    [ JsonPropertyName("Name") ]
    public string? Name { get; set; }

    /// <summary>
    /// URL segment globally and uniquely identifying the database.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "URL segment that globally and uniquely identifies this party database, as used in Draritix Bridge Online.",
      AvailableSince = "26.0"
      )
    ]
    [ JsonProperty("BridgeUrlSegment") ]
    [ JsonPropertyName("BridgeUrlSegment") ]
    public string? DatabaseUrlSegment { get; set; }

    /// <summary>
    /// The unique identifier of the database.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "Unique identifier of this party database.",
      Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("Uid") ]
    [ JsonPropertyName("Uid") ]
    public Guid? Uid { get; set; }

    /// <summary>
    /// Description of the database.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "Description of this party database.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("Description") ]
    [ JsonPropertyName("Description") ]
    public string? Description { get; set; }

    /// <summary>
    /// External client IP addresses in comma-separated form.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "Comma-separated list of external client IP addresses allowed to connect through Draritix Bridge Online.",
      AvailableSince = "26.0"
      )
    ]
    [ JsonProperty("BridgeClientIpAddressList") ]
    [ JsonPropertyName("BridgeClientIpAddressList") ]
    public string? ExternalClientIpAddressList { get; set; }

    /// <summary>
    /// Statement to be executed at start up.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "SQL statement executed when this party database starts up.",
      AvailableSince = "24.0"
      )
    ]
    [ JsonProperty("StartUpSql") ]
    [ JsonPropertyName("StartUpSql") ]
    public string? StartUpSql { get; set; }

    /// <summary>
    /// Statement to be executed at start up wien connecting with a managed identity.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "SQL statement executed when this party database starts up under a managed identity.",
      AvailableSince = "24.0"
      )
    ]
    [ JsonProperty("ManagedStartUpSql") ]
    [ JsonPropertyName("ManagedStartUpSql") ]
    public string? ManagedStartUpSql { get; set; }

    /// <summary>
    /// Statement to be executed at start up wien connecting with a Staff identity.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "SQL statement executed when this party database starts up under an Draritix staff identity.",
      AvailableSince = "24.0"
      )
    ]
    [ JsonProperty("StaffStartUpSql") ]
    [ JsonPropertyName("StaffStartUpSql") ]
    public string? StaffStartUpSql { get; set; }

    /// <summary>
    /// Connection string to data cache.
    /// Optional; default null.
    /// </summary>
    [ JsonDocumentation(
      "Connection string to the Draritix Data Cache used by this party database.",
        Format = "password",
        AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("DataCacheConnectionString") ]
    [ JsonPropertyName("DataCacheConnectionString") ]
    public string? DataCacheConnectionString { get; set; }

    /// <summary>
    /// Whether preemptive loading is specified.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether a session on this party database pre-emptively fetches data it expects to be asked for next.",
      AvailableSince = "26.0"
      )
    ]
    [ JsonProperty("PreemptiveLoading") ]
    [ JsonPropertyName("PreemptiveLoading") ]
    public bool PreemptiveLoading { get; set; }

    /// <summary>
    /// Whether HTTP caching is specified.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether responses for this party database are cached on disk.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("UseHttpDiskCache") ]
    [ JsonPropertyName("UseHttpDiskCache") ]
    public bool UseHttpDiskCache { get; set; }

    /// <summary>
    /// Whether cached responses ony are requested and no original source is contact.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether Draritix Bridge Online serves this party database from its response cache only, without contacting the underlying data source.",
      AvailableSince = "22.0"
      )
    ]
    [ JsonProperty("BridgeOnlineResponseCacheOnly") ]
    [ JsonPropertyName("BridgeOnlineResponseCacheOnly") ]
    public bool BridgeOnlineResponseCacheOnly { get; set; }

    /// <summary>
    /// Whether download of OData specifies to omit JSON content with null values.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether Draritix Bridge Online requires that OData downloads for this party database omit null-valued properties.",
      AvailableSince = "22.0"
      )
    ]
    [ ObtaRelbaseColumnName("bol_require_omit_null_values") ]
    [ JsonProperty("BridgeOnlineRequireOmitNullValues") ]
    [ JsonPropertyName("BridgeOnlineRequireOmitNullValues") ]
    public bool BridgeOnlineRequireOmitNullValues { get; set; }

    /// <summary>
    /// Whether download of OData specifies a Referer header.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether Draritix Bridge Online requires an HTTP Referer header on OData downloads for this party database.",
      AvailableSince = "22.0"
      )
    ]
    [ ObtaRelbaseColumnName("bol_require_referer_header") ]
    [ JsonProperty("BridgeOnlineRequireRefererHeader") ]
    [ JsonPropertyName("BridgeOnlineRequireRefererHeader") ]
    public bool BridgeOnlineRequireRefererHeader { get; set; }

    /// <summary>
    /// Whether download of OData specifies to use the app registration of the user client of on behalf of (input Azure AD Connected or Bring Your own).
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether Draritix Bridge Online requires the user to bring their own Azure AD app registration for this party database.",
      AvailableSince = "22.0"
      )
    ]
    [ ObtaRelbaseColumnName("bol_require_byoa") ]
    [ JsonProperty("BridgeOnlineRequireByoa") ]
    [ JsonPropertyName("BridgeOnlineRequireByoa") ]
    public bool BridgeOnlineRequireByoa { get; set; }

    /// <summary>
    /// Whether usage of the Draritix Cloud Scheduler is possible.
    /// Always false.
    /// </summary>
    [ JsonDocumentation(
      "Whether this party database may be used through Draritix Cloud Scheduler. Always false; there is no such product.",
      AvailableSince = "26.0"
      )
    ]
    [ Newtonsoft.Json.JsonIgnore ]
    [ System.Text.Json.Serialization.JsonIgnore ]
    public bool AllowUseCsr => false;

    /// <summary>
    /// Whether usage of the Draritix App Online is possible.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether this party database may be used through Draritix App Online.",
      AvailableSince = "26.0"
      )
    ]
    [ ObtaRelbaseColumnName("allow_use_aol") ]
    [ JsonProperty("AllowUseAol") ]
    [ JsonPropertyName("AllowUseAol") ]
    public bool AllowUseAol { get; set; }

    /// <summary>
    /// Whether usage of the Draritix Bridge Online is possible.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether this party database may be used through Draritix Bridge Online.",
      AvailableSince = "26.0"
      )
    ]
    [ ObtaRelbaseColumnName("allow_use_bol") ]
    [ JsonProperty("AllowUseBol") ]
    [ JsonPropertyName("AllowUseBol") ]
    public bool AllowUseBol { get; set; }

    /// <summary>
    /// Whether usage of the Draritix MCP Server is possible.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether this party database may be used through Draritix MCP Server.",
      AvailableSince = "26.0"
      )
    ]
    [ ObtaRelbaseColumnName("allow_use_mcp") ]
    [ JsonProperty("AllowUseMcp") ]
    [ JsonPropertyName("AllowUseMcp") ]
    public bool AllowUseMcp { get; set; }

    /// <summary>
    /// Whether usage of the Draritix Credentials Server (as SSO provider) is possible.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether this party database may be used through Draritix Credentials Server.",
      AvailableSince = "26.0"
      )
    ]
    [ ObtaRelbaseColumnName("allow_use_crd") ]
    [ JsonProperty("AllowUseCrd") ]
    [ JsonPropertyName("AllowUseCrd") ]
    public bool AllowUseCrd { get; set; }

    /// <summary>
    /// Whether usage of the Draritix UniversalSQL Server is possible.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether this party database may be used through Draritix UniversalSQL Server.",
      AvailableSince = "26.0"
      )
    ]
    [ ObtaRelbaseColumnName("allow_use_uss") ]
    [ JsonProperty("AllowUseUss") ]
    [ JsonPropertyName("AllowUseUss") ]
    public bool AllowUseUss { get; set; }

    /// <summary>
    /// The maximum number of seconds to keep a cached response in the HTTP disk cache.
    /// </summary>
    [ JsonDocumentation(
      "Maximum age in seconds of a response for this party database kept in the HTTP disk cache.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("HttpDiskCacheMaxAgeSec") ]
    [ JsonPropertyName("HttpDiskCacheMaxAgeSec") ]
    public int HttpDiskCacheMaxAgeSec { get; set; }

    /// <summary>
    /// The maximum number of seconds to keep a cached response in the Draritix Bridge Online.
    /// </summary>
    [ JsonDocumentation(
      "Maximum age in seconds of a response for this party database kept in the Draritix Bridge Online response cache.",
      AvailableSince = "22.0"
      )
    ]
    [ JsonProperty("ResponseCacheMaxAgeSec") ]
    [ JsonPropertyName("ResponseCacheMaxAgeSec") ]
    public int BridgeOnlineSubscriptionTypeResponseCacheMinAgeSecOlap { get; set; }

    /// <summary>
    /// The UTC datetime from which the database runs in demo mode.
    /// </summary>
    [ JsonDocumentation(
      "Moment (UTC) from which this party database runs in demo mode.",
      AvailableSince = "22.0"
      )
    ]
    [ JsonProperty("DemoModeStartDateUtc") ]
    [ JsonPropertyName("DemoModeStartDateUtc") ]
    public DateTime? DemoModeStartDateUtc { get; set; }

    /// <summary>
    /// Whether fields of type string are anonymized.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether text fields of this party database are anonymised.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("AnonymizeStrings") ]
    [ JsonPropertyName("AnonymizeStrings") ]
    public bool AnonymizeStrings { get; set; }

    /// <summary>
    /// Whether personal data should be anonymized.
    /// Optional; default false.
    /// </summary>
    [ JsonDocumentation(
      "Whether personal data of this party database is anonymised.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("AnonymizePersonalData") ]
    [ JsonPropertyName("AnonymizePersonalData") ]
    public bool AnonymizePersonalData { get; set; }

    /// <summary>
    /// Datetime when the database was created.
    /// </summary>
    [ JsonDocumentation(
      "Moment (UTC) this party database was created.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("DateCreatedUtc") ]
    [ JsonPropertyName("DateCreatedUtc") ]
    public DateTime? DateCreatedUtc { get; set; }

    /// <summary>
    /// Datetime when the party of the database was created.
    /// </summary>
    [ JsonDocumentation(
      "Moment (UTC) the party (organisation) that owns this party database was created.",
      AvailableSince = "22.0"
      )
    ]
    [ JsonProperty("DatePartyCreatedUtc") ]
    [ JsonPropertyName("DatePartyCreatedUtc") ]
    public DateTime? DatePartyCreatedUtc { get; set; }

    /// <summary>
    /// Datetime when the database connection was modifed.
    /// </summary>
    [ JsonDocumentation(
      "Moment (UTC) this party database was last modified.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("DateModifiedUtc") ]
    [ JsonPropertyName("DateModifiedUtc") ]
    public DateTime? DateModifiedUtc { get; set; }

    /// <summary>
    /// License which controls database use .
    /// </summary>
    [ JsonDocumentation(
      "Licence under which this party database is used.",
      AvailableSince = "23.0"
      )
    ]
    [ JsonProperty("License") ]
    [ JsonPropertyName("License") ]
    public PartyDatabaseLicenseModel? License { get; set; }

    /// <summary>
    /// Combines the label, the provider names in brackets and the aliases.
    /// </summary>
    [ JsonDocumentation(
      "Display label combining the name, party name and, for each data container, its alias, provider and licensing state. Not part of the JSON contract; kept for the application's own use.",
      AvailableSince = "20.0"
      )
    ]
    [ Newtonsoft.Json.JsonIgnore ]
    [ System.Text.Json.Serialization.JsonIgnore ]
    public string Label
    {
      // The label is built on every read. For name "Sales", party "Acme" and two containers, it
      // reads: Sales (Acme), aliases: a (P1), b (P2 *UNLICENSED*).
      get
      {
        StringBuilder rc = new StringBuilder(256);

        // StringBuilder appends nothing for null, so a missing name leaves the label starting with
        // " (".
        rc.Append(Name);
        rc.Append(" (");
        rc.Append(PartyName);
        rc.Append(")");

        // A null or empty container list leaves out the aliases part entirely.
        if (DataContainers != null
            && DataContainers.Any())
        {
          rc.Append(", aliases: ");

          // The separator goes before every container except the first, so there is no leading or
          // trailing comma.
          Boolean first = true;
          foreach (DataContainerConnectionInfo dataContainerConnectionInfo in DataContainers)
          {
            if (first)
            {
              first = false;
            }
            else
            {
              rc.Append(", ");
            }

            rc.Append(dataContainerConnectionInfo.Alias);
            rc.Append(" (");
            rc.Append(dataContainerConnectionInfo.ProviderName);
            // The marker sits inside the brackets, after the provider name.
            if (!dataContainerConnectionInfo.ProviderLicensed)
            {
              rc.Append(" *UNLICENSED*");
            }
            rc.Append(")");
          }
        }

        return rc.ToString();
      }
    }

    /// <summary>
    /// Full name of the .NET type of this object, for example
    /// <c>Draritix.Cloud.Shared.Models.DatabaseConnectionInfo</c>, telling a reader what shape the JSON has.
    /// </summary>
    [ JsonDocumentation(
      "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DatabaseConnectionInfo, which tells a reader what shape the JSON has.",
      Example        = "Draritix.Cloud.Shared.Models.DatabaseConnectionInfo",
      AvailableSince = "24.0"
      )
    ]
    [ JsonProperty("MetadataType") ]
    [ JsonPropertyName("MetadataType") ]
    public String MetadataType { get; } = typeof( DatabaseConnectionInfo ).FullName;

    /// <summary>
    /// Data containers to do with this database connection.
    /// Optional; default empty.
    /// </summary>
    [ JsonDocumentation(
      "Data containers of this party database, in the order they open.",
      AvailableSince = "20.0"
      )
    ]
    [ JsonProperty("DataContainers") ]
    [ JsonPropertyName("DataContainers") ]
    public List<DataContainerConnectionInfo> DataContainers { get; set; } = new List<DataContainerConnectionInfo>( );

    /// <summary>
    /// Constructor creates state.
    /// </summary>
    public DatabaseConnectionInfo( )
    {

    }

    /// <summary>
    /// The fingerprint of settings impacting a session opened for this database.
    /// </summary>
    public String GetSessionDefinitionFingerprint( GlobalState   owner
                                                 , ExecutionOptions executionOptions
                                                 )
    {
      // The three start-up statements come first. A null statement still takes its slot, so each
      // value keeps its position and a statement cannot be mistaken for a neighbouring one.
      List<Object> fingerprintContributingValues = new List<Object>( )
                                               {
                                                 StartUpSql
                                               , ManagedStartUpSql
                                               , StaffStartUpSql
                                               };

      // Containers are sorted by ExecutionOrder, then by Alias with ordinal comparison, so the
      // fingerprint does not depend on the order of the DataContainers list and ties resolve the
      // same way on every run.
      foreach ( DataContainerConnectionInfo dataContainerConnectionInformation
                  in DataContainers.OrderBy( dc => dc.ExecutionOrder).ThenBy( dc => dc.Alias, StringComparer.Ordinal ) )
      {
        fingerprintContributingValues.Add( dataContainerConnectionInformation.Alias );
        fingerprintContributingValues.Add( dataContainerConnectionInformation.ProviderName );
        fingerprintContributingValues.Add( dataContainerConnectionInformation.IncludePartitionedTables );
        fingerprintContributingValues.Add( dataContainerConnectionInformation.IncludeNonPartitionedTables );

        // Attributes sorted, otherwise sequence gives different values.
        //
        // Use attributes so special logic supporting today or tomorrow.
        ConnectionStringAttributes? allConnectionStringValues
          = ConnectionString.GetConnectionAttributes( owner
                                                    , executionOptions
                                                    , dataContainerConnectionInformation.ProviderName
                                                    , null
                                                    , dataContainerConnectionInformation.ConnectionString
                                                    , null
                                                    );

        // When no attributes come back, the container contributes only its alias, provider name
        // and the two table-inclusion flags.
        if ( allConnectionStringValues != null )
        {
          // Attributes are sorted by name, ignoring case, so the order the connection string lists
          // them in does not matter. OrderBy is stable, so two names that differ only in case keep
          // their parsed order.
          foreach ( ConnectionStringAttribute attribute
                      in allConnectionStringValues.OrderBy( csa => csa.Name, StringComparer.OrdinalIgnoreCase ) )
          {
            Object? value = attribute.GetValue( );

            fingerprintContributingValues.Add( attribute.Name );
            // A value classed as sensitive contributes null but its name still counts. Adding or
            // removing such an attribute changes the fingerprint; changing only its value does
            // not.
            fingerprintContributingValues.Add( ProviderAttributeConstants.IsSensitiveValue( owner,  executionOptions,  attribute.Name, default( ProviderAttributeValueDisplaySecurityLevel ), value )
                                             ? null
                                             : value
                                             );
          }
        }
      }

      // The method name is passed along with the values. Renaming the method changes this argument
      // and therefore every fingerprint built here.
      String fingerprint
        = StringifyFormat.GetFingerprint( owner
                              , executionOptions
                              , fingerprintContributingValues.Prepend( nameof( GetSessionDefinitionFingerprint ) ).ToArray( )
                              );

      // The caller receives the checksum of the fingerprint, not the fingerprint itself.
      return Encryption.DetermineChecksum( owner, executionOptions, fingerprint );
    }

    /// <summary>
    /// Checks whether use of the database is allowed.
    /// </summary>
    /// <param name="owner">State shared across operations.</param>
    /// <param name="executionOptions">Options to consider.</param>
    /// <param name="manager">Provider manager.</param>
    /// <exception cref="DraritixLicenceException">If not allowed under current license settings.</exception>
    public void CheckAllowed( GlobalState      owner
                            , ExecutionOptions executionOptions
                            , IProviderManager? manager
                            )
    {
      // The licence is read once into a local, so every test below sees the same object even if
      // the property is reassigned meanwhile.
      PartyDatabaseLicenseModel? licenseModel = License;

      // A missing licence throws a system exception, not a licence exception. CheckAllowed uses
      // code itgendco001 and IsUsableWithoutSubscription uses itgendco002, so the code shows which
      // check failed.
      if ( licenseModel == null )
      {
        throw new DraritixSystemException( owner
                                          , executionOptions
                                          , "itgendco001"
                                          , $"No license specified for database {DatabaseId}"
                                          );
      }

      // With no end date the agreement never expires. The check is strictly earlier than now, so
      // an end equal to the current instant still passes.
      if (    licenseModel.AgreementEndDateUtc.HasValue
           && licenseModel.AgreementEndDateUtc.Value < DateTime.UtcNow
         )
      {
        try
        {
          DraritixLicenceException licenceException
            = new DraritixLicenceException( owner
                                           , executionOptions
                                           , "itgenlic720"
                                           , ((ITranslator)Helpers.Translations).GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_lic720_user_message_par4" ).FormatSafe( licenseModel.BillingId
                                                                                                                                                                    , licenseModel.AgreementProductCode
                                                                                                                                                                    , PartyName
                                                                                                                                                                    , licenseModel.AgreementRegistrationDateUtc
                                                                                                                                                                    )
                                           , ( (ITranslator)Helpers.Translations).GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_lic720_hint" )
                                           );

          // A new identifier is made for each occurrence, so the manager can tell repeated
          // expiries apart.
          Guid exceptionId = Uuid7Utility.CreateNew( );

          // With a manager the licence exception is handed over and the method returns normally,
          // so the caller goes on. Only without a manager does it throw.
          if ( manager != null )
          {
            manager.HandleUnexpectedException( owner
                                             , executionOptions
                                             , exceptionId
                                             , licenceException
                                             );
          }
          else
          {
            throw licenceException;
          }
        }
        catch ( Exception ex  )
        {
          // The uid can be null. In that case the key is added with a null value.
          ex.Data.AddOrKeepUntyped(       owner
                                , executionOptions
                                , "draritix-database-uid"
                                , Uid
                                );
          ex.Data.AddOrKeepUntyped(       owner
                                , executionOptions
                                , "draritix-database-label"
                                , Label
                                );

          // A bare rethrow keeps the original stack trace.
          throw;
        }
      }
    }

    /// <summary>
    /// Checks whether the database can be used without a subscription.
    ///
    /// Databases whose license is not for the product "sub: Advanced Team Runtime", a.k.a. SUBAATR,
    /// are always usable.
    ///
    /// Otherwise the trial period may run for 30 days at the database level and 60 days at the party level.
    /// When beyond either end date, or when a creation date is unknown, the database is not usable.
    /// </summary>
    /// <param name="owner">State shared across operations.</param>
    /// <param name="executionOptions">Options to consider.</param>
    /// <returns>True when usable without a subscription.</returns>
    /// <exception cref="DraritixSystemException">If no license is specified.</exception>
    public bool IsUsableWithoutSubscription( GlobalState      owner
                                           , ExecutionOptions executionOptions
                                           )
    {
      PartyDatabaseLicenseModel? licenseModel = License;

      // Same rule as in CheckAllowed but with a separate code. The trial check cannot run without
      // a licence.
      if ( licenseModel == null )
      {
        throw new DraritixSystemException( owner
                                          , executionOptions
                                          , "itgendco002"
                                          , $"No license specified for database {DatabaseId}"
                                          );
      }

      // Ordinal, case-sensitive comparison. Any other product code, including null, is usable with
      // no date checks.
      if ( licenseModel.AgreementProductCode != "SUBAATR")
      {
        return true;
      }

      // Custom license is in use but subscription is missing.

      // Preconditions of party, database.

      // DateCreatedUtc can be null long ago; assume upgrade in course.
      //
      if (    DateCreatedUtc == null
           || (int)( DateTime.UtcNow - DateCreatedUtc.Value).TotalDays > MAX_DAYS_DATABASE_BEFORE_SUBSCRIPTION_REGISTRATION
         )
      {
        // The cast to int drops the fraction, so 30.9 elapsed days count as 30 and pass, while
        // 31.0 days fail. A creation date in the future gives a negative span and passes.
        return false;
      }

      // DatePartyCreatedUtc can be null long ago; assume upgrade in course.
      //
      if (    DatePartyCreatedUtc == null
           || (int)( DateTime.UtcNow - DatePartyCreatedUtc.Value).TotalDays > MAX_DAYS_PARTY_BEFORE_SUBSCRIPTION_REGISTRATION
         )
      {
        // The party window is 60 whole days, measured the same way as the database window. Both
        // windows must hold, so a 10-day-old database of a 61-day-old party is not usable.
        return false;
      }

      // Reached only for the trial product code with both creation dates known and inside their
      // windows.
      return true;
    }

    /// <summary>
    /// Decorate the exception with this database connection's identifying information.
    /// </summary>
    /// <param name="owner">State shared across operations.</param>
    /// <param name="executionOptions">Options to consider.</param>
    /// <param name="ex">Exception to decorate.</param>
    public void DecorateException( GlobalState      owner
                                 , ExecutionOptions executionOptions
                                 , Exception        ex
                                 )
    {
      // Dates are written as 17 characters, year first down to milliseconds, so the strings sort
      // in time order. There is no zone marker, and a null date stores a null value.
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-created",  DateCreatedUtc?.ToString("yyyyMMddHHmmssfff"));
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-party-created",  DatePartyCreatedUtc?.ToString("yyyyMMddHHmmssfff"));
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-modified", DateModifiedUtc?.ToString("yyyyMMddHHmmssfff"));

      // Replacing, not keeping, means the last database to decorate an exception wins for these
      // keys.
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-name",              Name);
      // The identifier is stored as a number, not as text.
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-database-id",       DatabaseId);
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-uid",               Uid);
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-url",               DatabaseUrlSegment);
      // The demo-mode start uses the same 17-character format as the other dates.
      ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-database-connection-demo-mode-start-utc", DemoModeStartDateUtc?.ToString("yyyyMMddHHmmssfff"));
    }
  }
}
