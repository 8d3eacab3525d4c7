/*
 * Holds the connection flags, caches, constants and lock objects of the Exact Online provider, and
 * passes SQL text generation, identifier escaping and partition checks on to the REST provider.
 * Most SQL-facing members cast RestProvider to GenericProvider or GenericConnectionDataProvider
 * and pass their arguments through unchanged, so they behave exactly as the REST provider does.
 * The DataContainerId setter writes the same value to both the REST and XML providers, while reads
 * come from the REST provider alone. The parallel request limit starts at 32 and is lowered by the
 * brand cap and by freemium licensing, except on a development workstation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ExactOnline.Premium;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for Exact Online.
/// </summary>
public partial class ExactOnlineProvider :
  IConnectionDataProvider
, IDataProvider
, DrabeDexProvider
, IBasicProviderInfo
, IDmlProvider
, ISupportsOAuth
, IDocumentManagement
{
  /// <summary>
  /// A const of a reference type can only be null, so this names a null ExecutionOptions for call
  /// sites that pass no options.
  /// </summary>
  private const ExecutionOptions emptyExecutionOptions = null;

  /// <summary>
  /// Assigned once per instance at construction, so each provider instance keeps a distinct, stable
  /// identifier for its whole lifetime.
  /// </summary>
  private readonly Guid objectId = Guid.NewGuid();

  public Guid ObjectId => objectId;

  private EolAuthenticator authenticator;

  /// <summary>
  /// Creates the authenticator on the first call and returns that same instance on every later
  /// call, so authentication state stays with this provider instance.
  /// </summary>
  internal EolAuthenticator ObtainAuthenticator(
  ) => (authenticator ??= new EolAuthenticator());

  /// <summary>
  /// HTTP-header that specifies the maximum number of requests per minute.
  /// </summary>
  internal const string RateLimitMinutelyMaxHeader = "X-RateLimit-Minutely-Limit";

  /// <summary>
  /// HTTP-header that specifies the number of requests remaining in the limit.
  /// </summary>
  internal const string RateLimitMinutelyRemainingHeader = "X-RateLimit-Minutely-Remaining";

  /// <summary>
  /// PeriodSeconds equals PeriodDays times 86400 seconds per day: 69 * 86400 = 5961600.
  /// </summary>
  private const int PeriodDays = 69;
  /// <summary>
  /// LeapYearSeconds is derived the same way: 366 * 86400 = 31622400.
  /// </summary>
  private const int DaysInLeapYear = 366;
  private const int PeriodSeconds = 5961600;
  /// <summary>
  /// Holds the same value as PeriodSeconds, so with the present values the maximum period and the
  /// default period are equal.
  /// </summary>
  private const int PeriodSecondsMax = 5961600;
  private const int LeapYearSeconds = 31622400;

  internal const int ThresholdHigh = 2800;
  internal const int ThresholdLow = 2600;

  /// <summary>
  /// APIs for Exact Online allow 60 requests every 60 seconds.
  /// </summary>
  internal const long RateLimitRequests = 60L;
  /// <summary>
  /// Together with RateLimitRequests this gives one request per second on average, for example 60
  /// requests spread over 60 seconds.
  /// </summary>
  internal const long RateLimitIntervalSeconds = 60L;

  /// <summary>
  /// This is the starting value and the ceiling in
  /// GetDefaultMaximumNumberOfParallelNativeCallRequests; brand and freemium caps can only lower
  /// it.
  /// </summary>
  internal const int MaxParallelNativeCallRequests = 32;
  internal const int ReducedParallelNativeCallRequests = 8;

  /// <summary>
  /// Returns null unless the license constraints report a limited environment area for the REST API
  /// base URL. Only in that case is a redirect URL built for the current application.
  /// </summary>
  private string OAuthAppUrl(
    GlobalState owner
  , ExecutionOptions executionOptions)
  {
    // The lookup uses DefaultGlobalState rather than the caller's owner. The caller's owner and
    // options are passed on only when resolving the application.
    var envAppLimited = EolLicenseConstraints.GetEnvAppLimitedArea(
      DefaultGlobalState
    , null
    , RestProvider.ApiBaseUrl);

    if (!string.IsNullOrEmpty(envAppLimited))
    {
      return EolLicenseConstraints.GetOAuthRedirectUrl(
        DefaultGlobalState
      , null
      , Manager
      , envAppLimited
      , Application.GetMyApp(owner, executionOptions)
      , true
      );
    }

    return null;
  }

  /// <summary>
  /// Stores the system divisions (different environments in lingua Exact).
  /// </summary>
  internal List<Exact.Web.Api.Models.SystemDivision.Row> SystemDivisions { get => SystemDivisionRows; set => SystemDivisionRows = value; }

  /// <summary>
  /// Stores the customer cooperations.
  /// </summary>
  internal List<Exact.Web.Api.Models.CustomerCooperation.Row> CustomerCooperations { get; set; } = null;

  /// <summary>
  /// Stores the division codes.
  /// </summary>
  internal List<string> DivisionCodes { get; set; } = null;

  /// <summary>
  /// Stores the division names.
  /// </summary>
  internal List<string> DivisionNames { get; set; } = null;

  /// <summary>
  /// Stores the division details.
  /// </summary>
  internal Dictionary<Guid, DivisionDetail> DivisionCache { get; set; } = null;

  /// <summary>
  /// User information of the last logon.
  /// </summary>
  public UserInformation UserInformation => ((GenericProvider)RestProvider).UserInformation;

  /// <summary>
  /// The numeric code of the subscription with which we are connected.
  /// </summary>
  public string SubscriptionCustomerCode { get; internal set; }

  /// <summary>
  /// Gets or sets the GUID.
  /// </summary>
  public Guid? SubscriptionCustomerId { get; internal set; }

  public string SubscriptionCustomerName { get; internal set; }

  public string SubscriptionCustomerCity { get; internal set; }

  public string SubscriptionCustomerChamberOfCommerceNumber { get; internal set; }

  public string SubscriptionCustomerEmail { get; internal set; }

  public string SubscriptionCustomerPhone { get; internal set; }

  public string SubscriptionCustomerWebsite { get; internal set; }

  /// <summary>
  /// Name of the Exact-column containing the parition identifier.
  /// </summary>
  public string PartitionCodeColumnName => ((GenericProvider)RestProvider).PartitionCodeColumnName;

  /// <summary>
  /// Lets the different specific providers return information about their interfaces, allowing
  /// the main provider to append this to its interface.
  /// </summary>
  /// <param name="owner">Tracer.</param>
  /// <param name="executionOptions">Options to influnce tracing behavior.</param>
  private IEnumerable<IConnectionDataProvider> ProcessImplementedInterface(
    GlobalState owner
  , ExecutionOptions executionOptions
  )
  {
    // The iterator is lazy, so each provider property is read when enumeration reaches it, not
    // when this method is called. Callers see the providers in the fixed order REST, XML, Premium.
    yield return RestProvider;
    yield return XmlProvider;
    yield return PremiumProvider;
  }

  private object syncLock = new object();
  private readonly object knownParameterCheckLock = new object();
  private readonly object validateConstraintsCompactionLock = new object();
  private readonly object validateConstraintsOneResponsibleLock = new object();
  private readonly object namingConventionMinutesLock = new object();

  /// <summary>
  /// Maps integer codes to display labels. Several codes share one label; for example 20, 21, 84
  /// and 121 all give "Sales". A code that is not listed, such as 60, has no entry, so reading it
  /// through the indexer throws KeyNotFoundException, while TryGetValue returns false.
  /// </summary>
  private readonly Dictionary<int, string> _salesForumPaymentTransCodeMapping = new Dictionary<int, string>()
    {
      { 10, "Processing" }
    , { 20, "Sales" }
    , { 21, "Sales" }
    , { 30, "Purchase" }
    , { 31, "Purchase" }
    , { 40, "Cash flow" }
    , { 50, "VAT" }
    , { 70, "Asset" }
    , { 71, "Asset" }
    , { 72, "Asset" }
    , { 73, "Asset" }
    , { 74, "Asset" }
    , { 75, "Asset" }
    , { 76, "Asset" }
    , { 80, "Revaluation" }
    , { 82, "Difference" }
    , { 83, "Difference" }
    , { 84, "Sales" }
    , { 85, "Revaluation" }
    , { 86, "Purchase" }
    , { 87, "VAT" }
    , { 90, "Other" }
    , { 91, "Other" }
    , { 120, "Delivery" }
    , { 121, "Sales" }
    , { 130, "Receipt" }
    , { 131, "Purchase" }
    , { 140, "Shop order" }
    , { 141, "Shop order" }
    , { 142, "Shop order" }
    , { 145, "Shop order" }
    , { 146, "Shop order" }
    , { 147, "Shop order" }
    , { 148, "Shop order" }
    , { 150, "Shop order" }
    , { 151, "Shop order" }
    , { 152, "Shop order" }
    , { 155, "Shop order" }
    , { 156, "Shop order" }
    , { 158, "Shop order" }
    , { 159, "Shop order" }
    , { 162, "Shop order" }
    , { 170, "Payroll" }
    , { 180, "Revaluation" }
    , { 181, "Revaluation" }
    , { 195, "Difference" }
    , { 290, "Difference" }
    , { 310, "Period closing" }
    , { 320, "Processing" }
    , { 321, "Processing" }
    , { 322, "Processing" }
    , { 323, "Processing" }
    , { 324, "Processing" }
    , { 325, "Processing" }
    , { 326, "Processing" }
    , { 327, "Processing" }
    , { 328, "Processing" }
    , { 3000, "Budget" }
    };

  /// <summary>
  /// The database field name is lower case, while the column name constants below are upper case.
  /// Keep the two spellings apart where field names and result column names are compared.
  /// </summary>
  internal const string DivisionDatabaseFieldName = "division";
  internal const string DivisionColumnName = "DIVISION";
  internal const string DivisionName = "DIVISIONNAME";
  internal const string DivisionLabelColumnName = "DIVISIONLABEL";
  internal const string DivisionShortNameColumnName = "DIVISIONSHORTNAME";
  internal const string DivisionOwnerCompanyGuidColumnName = "DIVISIONOWNERCOMPANYGUID";
  internal const string DivisionOwnerCompanyNameColumnName = "DIVISIONOWNERCOMPANYNAME";
  internal const string DivisionOwnerCompanyCodeColumnName = "DIVISIONOWNERCOMPANYCODE";
  internal const string DivisionCompanyNameColumnName = "DIVISIONCOMPANYNAME";
  internal const string DivisionCompanyRsinNumberColumnName = "DIVISIONCOMPANYRSINNUMBER";
  internal const string DivisionCompanyVatNumberColumnName = "DIVISIONCOMPANYVATNUMBER";
  internal const string DivisionCompanyWageTaxNumberColumnName = "DIVISIONCOMPANYWAGETAXNUMBER";
  internal const string DivisionCompanyCocNumberColumnName = "DIVISIONCOMPANYCOCNUMBER";
  internal const string DivisionCompanyIbanNumberColumnName = "DIVISIONCOMPANYIBANNUMBER";

  private readonly object predefinedDomainsLock = new object();
  private readonly object simpleFilterMappingLock = new object();
  private readonly object predefinedQueryDefinitionsLock = new object();
  private readonly object predefinedPackagesLock = new object();

  /// <summary>
  /// These flags record the provider's lifecycle stages: initialization, connecting, connected,
  /// disconnecting and metadata loading. Each is a plain bool.
  /// </summary>
  private bool isInitialized;

  private bool isConnecting;

  private bool isConnected;

  private bool isDisconnecting;

  private bool isMetadataLoading;

  /// <summary>
  /// The Lazy wrapper defers building the combined metadata until its Value is first read. The
  /// plain combinedMetadata field holds an instance separately.
  /// </summary>
  private Lazy<CombinedDataContainerMetadata> lazyCombinedMetadata;

  private CombinedDataContainerMetadata combinedMetadata;

  private DataContainerMetadata metadata;

  private bool isDivisionsLoaded;

  private bool isSubscriptionLoaded;

  private bool isLicenseChecked;

  private bool isAccountancy;

  private bool isPremium;

  private bool isDeveloper;

  /// <summary>
  /// The initial capacity of 32 only presizes the dictionary; more entries can still be added.
  /// </summary>
  private Dictionary<string, string> abbreviatedProcessors = new Dictionary<string, string>(32);

  /// <summary>
  /// Keyed per connection provider, so request GUIDs are tracked separately for each underlying
  /// provider. The capacity of 2 is only a sizing hint.
  /// </summary>
  private Dictionary<IConnectionDataProvider, HashSet<string>> recentGuidsOfRequests = new Dictionary<IConnectionDataProvider, HashSet<string>>(2);

  private SerializableDatabase serializableDatabase;

  private SimpleFilterToTableFunctionParameterMapping simpleFilterMapping;

  private PredefinedQueryDefinitions predefinedQueryDefinitions;

  public string LastActionSql { get; private set; }

  /// <summary>
  /// Reads come from the REST provider only, so the value reported here is the one the REST
  /// provider holds.
  /// </summary>
  public string DataContainerId
  {
    get => ((GenericProvider)RestProvider).DataContainerId;
    private set
    {
      // A property-scoped GlobalState is created for tracing, because a property setter has no
      // caller-supplied owner.
      var owner = GlobalState.ForProperty("DataContainerId");
      ExecutionOptions executionOptions = null;

      ((GenericProvider)RestProvider).SetDataContainerId(owner, executionOptions, () => value);
      ((GenericProvider)XmlProvider).SetDataContainerId(owner, executionOptions, () => value);
    }
  }

  /// <summary>
  /// The cast throws InvalidCastException if RestProvider is not a GenericProvider. The same
  /// applies to the other members that forward this way.
  /// </summary>
  public bool IdentifierNeedsEscaping(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , string identifier
  ) => ((GenericProvider)RestProvider).IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, identifier);

  public ICollection<char> GetLegalSqlCharacters(
    GlobalState owner
  , ExecutionOptions executionOptions
  ) => ((GenericProvider)RestProvider).GetLegalSqlCharacters(owner, executionOptions);

  public ICollection<char> GetLegalSqlFirstCharacters(
    GlobalState owner
  , ExecutionOptions executionOptions
  ) => ((GenericProvider)RestProvider).GetLegalSqlFirstCharacters(owner, executionOptions);

  /// <summary>
  /// This forwards through GenericConnectionDataProvider rather than GenericProvider, so
  /// RestProvider must derive from that type for the call to succeed.
  /// </summary>
  public bool IsHiddenColumn(
    GlobalState owner
  , ExecutionOptions executionOptions
  , string columnName
  ) => ((GenericConnectionDataProvider)RestProvider).IsHiddenColumn(owner, executionOptions, columnName);

  public string ValueAsSqlValue(
    GlobalState owner
  , ExecutionOptions executionOptions
  , object value
  , string columnDataType
  ) => ((GenericProvider)RestProvider).ValueAsSqlValue(owner, executionOptions, value, columnDataType);

  public string SqlCreateTableText(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , IEnumerable<DatabaseColumn> entityFields
  , ExportSettings exportSettings
  ) => ((GenericConnectionDataProvider)RestProvider).SqlCreateTableText(owner, executionOptions, sqlExecutionStep, entityFields, exportSettings);

  /// <summary>
  /// The splitOften default of true is passed on unchanged, so callers that omit it get the REST
  /// provider's split behaviour.
  /// </summary>
  public string SqlInsertText(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , IEnumerable<DatabaseColumn> entityFields
  , List<ISparseArray> data
  , ExportSettings exportSettings
  , bool splitOften = true
  ) => ((GenericConnectionDataProvider)RestProvider).SqlInsertText(owner, executionOptions, sqlExecutionStep, entityFields, data, exportSettings, splitOften);

  public string SqlSelectText(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , IEnumerable<DatabaseColumn> entityFields
  , ExportSettings exportSettings
  , bool splitOften = true
  ) => ((GenericConnectionDataProvider)RestProvider).SqlSelectText(owner, executionOptions, sqlExecutionStep, entityFields, exportSettings, splitOften);

  public string GetEscapedIdentifier(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , string identifier
  , bool allowStandardize
  , bool identifierMightBeFqn
  ) => ((GenericProvider)RestProvider).GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, identifier, allowStandardize, identifierMightBeFqn);

  /// <summary>
  /// With the default exceptionOnFail of true, the REST provider decides whether a failed check
  /// throws. Passing false leaves the outcome to its return value.
  /// </summary>
  public Partition ValidatePartitionUse(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , string partitionCode
  , ObjectDefinition objectDefinition
  , QueryObject queryObject
  , ParameterList parameters
  , bool exceptionOnFail = true
  ) => ((GenericProvider)RestProvider).ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, exceptionOnFail);

  public int GetDefaultMaximumNumberOfParallelNativeCallRequests(
    GlobalState owner
  , ExecutionOptions executionOptions
  )
  {
    // On a development workstation this returns 32 before the brand and freemium caps are applied.
    // The trace message is written only once per instance, because unlimitedParallelRequestsTraced is set after the first
    // write.
    if (LicenseUtility.RunsOnDraritixDevelopmentWorkstation(owner, executionOptions))
    {
      if (!unlimitedParallelRequestsTraced)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "No limit on parallel requests since running on a development work station.", "itgeneor487");
        unlimitedParallelRequestsTraced = true;
      }

      return MaxParallelNativeCallRequests;
    }

    // Example: a brand cap of 8 gives Math.Min(8, 32) = 8, a brand cap of 64 leaves 32, and no
    // brand cap leaves 32. Freemium then forces 1 in every case.
    int result = MaxParallelNativeCallRequests;

    // ProductBrand.GetApplicationBrand is dereferenced directly, so it must return a brand for
    // this line to work.
    int? brandMaxParallelRequests = ProductBrand.GetApplicationBrand(owner, executionOptions).MaxParallelRequests;

    if (brandMaxParallelRequests.HasValue)
    {
      result = Math.Min(brandMaxParallelRequests.Value, result);
    }

    if (SoftLicenseValidation.IsFreemium)
    {
      result = Math.Min(1, result);
    }

    return result;
  }

  /// <summary>
  /// Both partition limits are nullable and taken straight from the REST provider, so a null there
  /// comes through as null here.
  /// </summary>
  public int? DefaultMaxAvailablePartitionsPaidProduct => ((GenericProvider)RestProvider).DefaultMaxAvailablePartitionsPaidProduct;

  public int? DefaultMaxUsablePartitionsNoSpecificLimitDeveloper => ((GenericProvider)RestProvider).DefaultMaxUsablePartitionsNoSpecificLimitDeveloper;
}
