/*
 * Configures an HTTP JSON provider for a public meeting-data API that needs no login. It sets
 * fixed metadata and rate limits, keeps a date window for events, builds URLs, fetches responses
 * with error translation, and declares the table model for people and dossiers. The window enters
 * through the events-from-date and events-to-date provider attributes, whose text ParseDateSetting
 * checks; EffectiveEventsToDate closes an open end. Requests pass through BuildApiUrl into
 * GetResponseText or GetResponseBytes, and GetJson parses the text. An HTTP error that carries a
 * payload goes to RefusalOf, which either turns it into the provider's own exception or lets the
 * original be rethrown.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using ExecutionContext = Draritix.Basics.SqlExecutionStep;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
{
  /// <summary>
  /// One config per provider instance, handed out by the HttpWorkerConfig override. Because it is a
  /// field initialiser, C# assigns it before the base constructor runs, so a base constructor that
  /// reads HttpWorkerConfig already gets this object.
  /// </summary>
  private readonly HttpWorkerConfig workerConfig = new NotubizHttpWorkerConfig();

  /// <summary>
  /// Backing store for EventsToDate. Null means no end was set; EffectiveEventsToDate then uses the
  /// last day of the year after the current UTC year.
  /// </summary>
  private DateTime? WindowEnd;
  /// <summary>
  /// Backing store for EventsFromDate. It starts at DefaultWindowStart, the same value the
  /// events-from-date attribute reports as its default text.
  /// </summary>
  private DateTime eventsFromDateValue = DefaultWindowStart;

  /// <summary>
  /// Readonly, so every lock taken on it within this instance uses the same monitor; being private,
  /// no outside code can lock on it.
  /// </summary>
  private readonly object partitionLock = new object();

  /// <summary>
  /// Concurrent map usable from parallel threads without a lock. The ordinal comparer matches keys
  /// only on exact characters, so keys that differ in case are kept apart.
  /// </summary>
  private readonly ConcurrentDictionary<String, Boolean> nonActiveLogged =
    new ConcurrentDictionary<String, Boolean>(StringComparer.Ordinal);

  /// <summary>
  /// Adds no logic of its own; setup comes from the base class and the field initialisers above.
  /// </summary>
  public NotubizProvider(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// The name of the provider.
  /// </summary>
  public override String Name => "Notubiz";

  /// <summary>
  /// The display name of the provider.
  /// </summary>
  public override String DisplayName => "Notubiz";

  /// <summary>
  /// Abbreviation for provider. Used in SQL and with -p argument for command line interface.
  /// </summary>
  public override string ShortName => "nbz";

  /// <summary>
  /// Returns the same code as ShortName; keep the two in step when changing one.
  /// </summary>
  public override String Abbreviation => "nbz";

  /// <summary>
  /// Exposes the per-instance config, so the base HTTP machinery and GetCacheSettings read the same
  /// object.
  /// </summary>
  protected override HttpWorkerConfig HttpWorkerConfig => workerConfig;

  /// <summary>
  /// Puts the provider in the shared default public-data discovery group; the sorting values below
  /// place the group and this database in discovery lists.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;

  public override String DiscoveryGroupName => "{res:fenladex_public_data}";

  public override int DiscoveryGroupSortingOrder => 8000;

  public override String DiscoveryGroupIconResourceName16 => "open_data_16.png";

  public override String DiscoveryGroupIconResourceName32 => "open_data_32.png";

  public override int DiscoveryDatabaseSortingOrder => 2404;

  protected override bool UseNewJsonPathSyntax => true;

  /// <summary>
  /// Both JSON switches are on, which matches GetJson returning a System.Text.Json.Nodes.JsonNode.
  /// </summary>
  public override bool UseSystemTextJson => true;

  /// <summary>
  /// The base class gets a page size of 200.
  /// </summary>
  public override int PageSize => 200;

  /// <summary>
  /// The description of the provider.
  /// </summary>
  public override String Description => "{res:fenladex_nbz_provider_description}";

  /// <summary>
  /// The product/platform documentation URL.
  /// </summary>
  public override String Documentation => "https://www.notubiz.nl";

  /// <summary>
  /// The URL of the technical documentation.
  /// </summary>
  public override String PlatformTechnicalDocumentationURL => "https://api.notubiz.nl/docs";

  /// <summary>
  /// The email address for technical support on the platform.
  /// </summary>
  public override String PlatformTechnicalSupportEmailAddress => null;

  /// <summary>
  /// The URL for technical support on the platform.
  /// </summary>
  public override String PlatformTechnicalSupportUrl => "https://www.notubiz.nl/contact";

  /// <summary>
  /// The phone number for technical support on the platform.
  /// </summary>
  public override String PlatformTechnicalSupportPhoneNumber => null;

  /// <summary>
  /// The Discord community for technical support on the platform.
  /// </summary>
  public override String PlatformTechnicalSupportDiscordCommunity => null;

  /// <summary>
  /// The URL of the general documentation.
  /// </summary>
  public override String PlatformFunctionalDocumentationURL => "https://www.notubiz.nl";

  /// <summary>
  /// The email address for functional support on the platform.
  /// </summary>
  public override String PlatformFunctionalSupportEmailAddress => null;

  /// <summary>
  /// The URL for functional support on the platform; may only be specified once contract.
  /// </summary>
  public override String PlatformFunctionalSupportUrl => null;

  /// <summary>
  /// The phone number for funtional support on the platform; may only be specified when contracted.
  /// </summary>
  public override String PlatformFunctionalSupportPhoneNumber => null;

  /// <summary>
  /// The Discord community for functional support on the platform; may only be specified when contracted.
  /// </summary>
  public override String PlatformFunctionalSupportDiscordCommunity => null;

  /// <summary>
  /// The URL of the marketplace.
  /// </summary>
  public override string PlatformMarketplaceUrl => null;

  /// <summary>
  /// Default logon code of the user.
  /// </summary>
  public override String DefaultUserLogonCode => null;

  /// <summary>
  /// Default password of the user.
  /// </summary>
  public override String DefaultPassword => null;

  /// <summary>
  /// Mode for modifying the user logon code by the user on its connections.
  /// </summary>
  public override Editability UserLogonCodeMode => Editability.Hidden;

  /// <summary>
  /// Mode for modifying the password by the user on its connections.
  /// </summary>
  public override Editability PasswordMode => Editability.Hidden;

  /// <summary>
  /// The default connection ID for this provider which is fixed and hence does not need to be looked up.
  /// </summary>
  public override Guid DefaultConnectionId => new Guid("3E7B5C21-94D0-4A6F-B1C8-5D2E7F90A413");

  /// <summary>
  /// No labels or hints are given for the logon code and password, since both are hidden by
  /// UserLogonCodeMode and PasswordMode.
  /// </summary>
  public override String UserLogOnCodeLabel => null;

  public override String PasswordLabel => null;

  public override String PasswordHint => null;

  public override String IconResourceName16 => "notubiz_16.png";

  public override String IconResourceName32 => "notubiz_32.png";

  public override String UserLogonCodeHint => null;

  public override String DocumentationURL => null;

  public override String DownloadImplementationURL => null;

  public override bool IsProductionUseAllowed => true;

  /// <summary>
  /// IsPublicDataSource is also passed to both cache-settings methods below, so it affects caching
  /// as well as labelling.
  /// </summary>
  public override bool IsPublicDataSource => true;

  public override bool IsCommunityEdition => false;

  public override bool IsInfluencerMaximumNumberOfJoins => true;

  public override int? SupportedEdmVersion => null;

  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions,
    ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    // Every object is reported as licensed, whatever the definition or query object.
    return true;
  }

  /// <summary>
  /// The rate limit is 60 slots per window of 60 * 1000 = 60,000 ms, for data calls and for the
  /// specification variant alike. If each request takes one slot, that averages one request per
  /// second.
  /// </summary>
  public override int? DefaultSlotbasedRateLimitSlots => 60;
  public override int? DefaultSlotbasedRateLimitSlotsSpecification => 60;

  /// <summary>
  /// The cast makes the multiplication long to match the property type.
  /// </summary>
  public override long DefaultSlotbasedRateLimitLengthMs => (long)60 * 1000;
  public override long DefaultSlotbasedRateLimitLengthSpecificationMs => (long)60 * 1000;

  public DateTime EventsFromDate
  {
    // Stores the value as given, with no format check and no comparison to EventsToDate.
    get => eventsFromDateValue;
    set => eventsFromDateValue = value;
  }

  public DateTime? EventsToDate
  {
    // Null leaves the window open-ended; readers that need a concrete end use
    // EffectiveEventsToDate.
    get => WindowEnd;
    set => WindowEnd = value;
  }

  /// <summary>
  /// With no end date set, builds 31 December of the next UTC year at midnight, with Kind
  /// Unspecified. A read made in year Y gives the last day of Y+1. It is computed on each read, so
  /// the end moves forward when the year changes.
  /// </summary>
  internal DateTime EffectiveEventsToDate => EventsToDate ?? new DateTime(DateTime.UtcNow.Year + 1, 12, 31);

  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions,
    ExecutionContext sqlExecutionStep)
  {
    // Starts from the base class's attributes, so they are kept, then appends the two date-window
    // settings.
    ProviderAttributes attributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
    // events-from-date: its default text is DefaultWindowStart written as yyyy-MM-dd in the
    // invariant culture. It therefore reads the same in any locale and has the exact format
    // ParseDateSetting accepts. Reading and writing go through GetEventsFromDateText and
    // SetEventsFromDateText.
    attributes.Add(owner, executionOptions,
      new
        ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(NotubizProvider), "events-from-date", null,
          "{res:fenladex_nbz_events_from_date_desc}", null, (n, o, _sqlExecutionStep) =>
            DefaultWindowStart.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), GetEventsFromDateText, SetEventsFromDateText, true, true,
          true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null, null, null, true, false,
          false, false, false, ProviderAttributeValueKind.Text, null,
          false));
    // events-to-date: the default is empty text rather than a day, matching the null start value
    // of WindowEnd. Reading and writing go through GetEventsToDateText and SetEventsToDateText.
    attributes.Add(owner,
      executionOptions,
      new ProviderAttribute<String>(owner, executionOptions,
        sqlExecutionStep, typeof(NotubizProvider), "events-to-date", null,
        "{res:fenladex_nbz_events_to_date_desc}", null,
        (n, o, _sqlExecutionStep) => String.Empty, GetEventsToDateText, SetEventsToDateText, true, true, true,
        false, ProviderAttributeValueDisplaySecurityLevel.Show, null, null, null, true, false, false, false,
        false, ProviderAttributeValueKind.Text, null,
        false));

    return attributes;
  }

  /// <summary>
  /// Turns the text of one date setting into a day. p serves only to name the setting in the error
  /// message.
  /// </summary>
  static DateTime? ParseDateSetting(GlobalState owner, ExecutionOptions executionOptions, string p, string value)
  {
    // Null, empty and whitespace-only text all mean no date and return null instead of failing.
    if (string.IsNullOrWhiteSpace(value))
    {
      return null;
    }

    // Requires exactly yyyy-MM-dd after trimming. Surrounding spaces are accepted, but a one-digit
    // month or day, a time part or a slashed form fails. The invariant culture keeps the parse
    // independent of the machine locale, and DateTimeStyles.None yields a DateTime of Kind
    // Unspecified.
    if (DateTime.TryParseExact(value.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None,
          out DateTime parsed))
    {
      return parsed;
    }

    // Any other text raises a ValidationException with code itgennbz015. The translated template
    // receives the setting name as {0} and the raw text as {1}, filled in through FormatSafe.
    throw new ValidationException(owner, executionOptions, "itgennbz015",
      StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_nbz_window_invalid_par2",
        "The value '{1}' of '{0}' is no day; write it as 2010-01-01."),
      p, value));
  }

  /// <summary>
  /// Configure the URL for the connection.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions,
      "Configure URLs of Notubiz provider.", "itgennbz001",
      Draritix.Basics.LoggingLevel.Debug);

    // Fills the default base address only when none is configured, so an address set by the user
    // is kept. It runs before base.CheckUrls, so the base class receives the filled value.
    if (String.IsNullOrEmpty(ApiBaseUrl))
    {
      SetApiBaseUrl(owner, executionOptions, "https://api.notubiz.nl");
    }

    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Builds an absolute address from a path below the base address.
  /// </summary>
  /// <param name="path">A path below the base address.</param>
  /// <returns>The absolute address.</returns>
  internal String BuildApiUrl(String path)
  {
    // Falls back to the same default as CheckUrls when ApiBaseUrl is null. Trailing slashes are
    // stripped so that a path starting with '/' joins with exactly one slash: a base ending in '/'
    // plus '/events/7' gives the base without its slash followed by '/events/7'. An empty
    // ApiBaseUrl is not null, so it is not replaced and the result is just the path.
    return (ApiBaseUrl ?? "https://api.notubiz.nl").TrimEnd('/') + path;
  }

  /// <summary>
  /// Builds the address of a GET operation, with the format and the version of the contract.
  /// </summary>
  /// <param name="path">A path below the base address.</param>
  /// <param name="query">The parameters of the operation, in order.</param>
  /// <returns>The address.</returns>
  internal static String BuildQueryUrl(String path, params (String name, String value)[] query)
  {
    // The capacity is only a starting size for the builder. A null path throws on path.Length
    // before anything is appended.
    StringBuilder builder = new StringBuilder(path.Length + 64);
    builder.Append(path);
    // format and version always come first, so every caller parameter follows with '&'.
    builder.Append("?format=json&version=");
    builder.Append("1.17.0");

    // Parameters are added in the given order. For ("page", "2") and ("q", null) the result is
    // path?format=json&version=<version>&page=2.
    foreach ((String name, String value) in query)
    {
      // A null value drops the whole parameter, name included, so optional filters can be passed
      // without checking them first. An empty string is kept and yields name=.
      if (value == null)
      {
        continue;
      }

      builder.Append('&');
      // The name is appended unescaped, so it must already be URL-safe. Only the value goes
      // through Uri.EscapeDataString, which turns a space into %20 and '&' into %26.
      builder.Append(name);
      builder.Append('=');
      builder.Append(Uri.EscapeDataString(value));
    }

    return builder.ToString();
  }

  /// <summary>
  /// Login, not required for public data.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="credentials"></param>
  /// <returns></returns>
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep, Credentials credentials)
  {
    // No credentials are needed, so login succeeds without sending a request.
    return true;
  }

  protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep, string context)
  {
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    DraritixTrace.WriteLine(owner, executionOptions,
      "Retrieve post login info on Notubiz provider.", "itgennbz002",
      Draritix.Basics.LoggingLevel.Debug);

    // The language is set before the next statement reads GetUserLanguageCode, so the user
    // information receives nl rather than an earlier value.
    SetUserLanguageCode(owner, executionOptions, "nl");

    // The two values before the language are null because this connection has no known user.
    SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, null, null,
      GetUserLanguageCode(owner, executionOptions)));

    // The container id is a constant supplied through a delegate, so every connection gets the
    // same id.
    SetDataContainerId(owner, executionOptions, () => "notubiz.nl");

    // This trace reads DataContainerId after it was set, so it logs the value just supplied.
    DraritixTrace.WriteLine(owner, executionOptions,
      $"Notubiz data container ID is '{DataContainerId}'.", "itgennbz003",
      Draritix.Basics.LoggingLevel.Debug);
  }

  /// <summary>
  /// Call add the authentication to the request. Notubiz needs none, not even a key.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="request"></param>
  /// <returns></returns>
  protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep, IDraritixHttpRequest request)
  {
    // Sets only the user agent, the product one plus a fixed suffix; no header or key carries
    // credentials.
    request.UserAgent = HttpHelper.GetDraritixProductUserAgent(owner, executionOptions) +
                        " (+https://www.vendor.example/)";
  }

  internal CacheSettings GetCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Cache settings come from the execution options, with the public-data flag passed along.
    return HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, this.IsPublicDataSource);
  }

  internal CacheSettings GetPredefinedCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Clones the predefined user-immutable settings and merges them for a temporary cache, again
    // passing the public-data flag.
    return PredefinedCacheSettings.AllUserInmutableSettings.ClonePredefinedAndMerge(owner, executionOptions,
      CacheType.Temporary, new bool?(this.IsPublicDataSource));
  }

  internal string GetResponseText(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep, string path, string contentType,
    CacheSettings cacheSettings, ObjectDefinition objectDefinition, QueryObject queryObject,
    ParameterList parameters, string partitionCode, out ExecutionStatistics statistics, String callSafeName = null)
  {
    try
    {
      // BuildApiUrl makes the path absolute. contentType, partitionCode and callSafeName pass
      // straight through, and the statistics come back through the out parameter.
      return HttpWorker.GetInternal(owner, executionOptions, sqlExecutionStep, this, BuildApiUrl(path), null, contentType, objectDefinition, queryObject, partitionCode, cacheSettings, callSafeName, true,
        false, parameters, null, null, true, out statistics, out var _, null, true);
    }
    catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
    {
      // Only HTTP errors that carry a payload reach this line; others propagate untouched because
      // of the filter. RefusalOf builds the provider's exception from the payload. When it returns
      // null, the '?? throw exception' branch throws the original DraritixHttpException, so the
      // caller gets either the translated error or the raw one.
      throw RefusalOf(owner, executionOptions, sqlExecutionStep, exception, objectDefinition, queryObject, parameters, partitionCode, BuildApiUrl(path), callSafeName) ?? throw exception;
    }
  }

  /// <summary>
  /// An error answer of Notubiz as the provider raises it: with the message code and text of GetErrorFromResponseContent,
  /// whose codes IsReadWithoutRows and IsOrganisationUnavailable look for; null for one it gives none for, which is raised as
  /// it came. The HTTP worker rethrows the answer's DraritixHttpException.
  /// </summary>
  private Exception RefusalOf(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep, DraritixHttpException exception,
    ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string partitionCode, string url, string callSafeName)
    => GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, exception.ResponsePayload.Payload, objectDefinition, queryObject, partitionCode,
         exception.ResponsePayload, parameters, url, DateTime.UtcNow)?.GetException(owner, executionOptions, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? callSafeName);

  /// <summary>
  /// Wraps GetResponseText with an application/json content type. n, o, p, q and r go to
  /// GetResponseText as its step, object definition, query object, parameters and call name.
  /// </summary>
  internal System.Text.Json.Nodes.JsonNode GetJson(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext n, String path,
    CacheSettings cacheSettings, ObjectDefinition o, QueryObject p, ParameterList q, string partitionCode, String r = null)
  {
    // GetResponseText fills these statistics, and they are discarded here.
    ExecutionStatistics t;
    string s = GetResponseText(owner, executionOptions, n, path,
      "application/json", cacheSettings, o, p, q, partitionCode, out t, r);
    // Parsing is left to NotubizJson.TryParse; its result is returned as is.
    return NotubizJson.TryParse(s);
  }

  /// <summary>
  /// Fetches raw bytes. n, o, p and q play the same roles as in GetJson, and r returns the
  /// statistics.
  /// </summary>
  internal byte[] GetResponseBytes(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext n, String path,
    CacheSettings cacheSettings, ObjectDefinition o, QueryObject p, ParameterList q, out ExecutionStatistics r)
  {
    try
    {
      return GetBytes(owner, executionOptions, n, BuildApiUrl(path), o, p, "*/*", "DEFAULT", cacheSettings, true, true, false, null,
        q, false, null, out r, null);
    }
    catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
    {
      // Same error translation as GetResponseText, with the DEFAULT partition and no call name.
      // The exception is named after the object definition's qualified name when o is given.
      throw RefusalOf(owner, executionOptions, n, exception, o, p, q, "DEFAULT", BuildApiUrl(path), null) ?? throw exception;
    }
  }

  #region Model

  /// <summary>
  /// Declares four People tables on the metadata. Each AddNotubizEntity result is kept only long
  /// enough to add its columns.
  /// </summary>
  private void AddPeopleTables(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // Speakers reads an organisation-scoped path whose {id} is one selected organisation, as its
    // description states. Like the other per-organisation tables it passes true here, while
    // SpeakerIndexationsByEventId passes false and an explicit event_id parameter.
    ODataObjectDefinition q = AddNotubizEntity(owner, executionOptions, sqlExecutionStep,
        dataContainerMetadata, "People",
        "Speakers",
        global::Discretion.ColumnKind2.Value39,
        "/organisations/{id}/speakers", true, "id", null, null, 300 * 1000L,
        "Everybody who spoke in a meeting of every selected organisation, " +
           "inactive speakers included; a person who spoke in several roles has a row per role. " +
           "Up to 950 KB per organisation. Holds names and addresses of public officials as Notubiz " +
           "publishes them, which is personal data. One request per selected organisation; narrow it " +
           "with use, for instance use 1550@nbz.");

    // The third argument of AddFieldWithDescription is false for columns that are always present,
    // such as id and organisation_id, and true where the descriptions allow an empty value.
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "id", "int64", false,
      "The id of the speaker; SpeakerIndexationsByEventId names it as speaker_id.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "person_id", "int64", true,
      "The person; the same in every role.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "organisation_id", "int64", false,
      "The organisation.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "active", "boolean", true,
      "Whether the speaker is active.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "initials", "string", true,
      "The initials.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "first_name", "string", true,
      "The first name.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "last_name", "string", true,
      "The last name.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "sex", "string", true,
      "m, v or n as Notubiz writes it; empty when not given.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "function", "string", true,
      "The role, such as burgemeester or gespreksleider.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "party", "string", true,
      "The party as text; empty in every row measured, see PartyMembers.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "email", "string", true,
      "The e-mail address as published.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "photo_url", "string", true,
      "Where the photo is published.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "url", "string", true,
      "The public page of the speaker.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "last_modified", "datetime", true,
      "When it last changed, UTC.");

    // Parties and PartyMembers are declared on the same /organisations/{id}/parties path. Parties
    // passes null where Speakers and Folders pass id, in line with the group of members without a
    // party having no id.
    ODataObjectDefinition r = AddNotubizEntity(owner, executionOptions, sqlExecutionStep,
        dataContainerMetadata, "People",
        "Parties",
        global::Discretion.ColumnKind2.Value40,
        "/organisations/{id}/parties", true, null, null, null, 4 * 1000L,
        "The parties of every selected organisation. The group of members without a party has " +
           "no id. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "organisation_id", "int64", false,
      "The organisation.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "id", "int64", true,
      "The id of the party; empty for the members without a party.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "name", "string", true,
      "The name of the party.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "active", "boolean", true,
      "Whether the party is active.");
    // Apart from organisation_id, member_count is the only column here with false as its third
    // argument.
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "member_count", "int32", false,
      "The number of members.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "last_modified", "datetime", true,
      "When it last changed, UTC.");

    // PartyMembers reads the same path as Parties and yields one row per person and party, so one
    // person can appear under several parties.
    ODataObjectDefinition s = AddNotubizEntity(owner, executionOptions, sqlExecutionStep,
        dataContainerMetadata, "People",
        "PartyMembers",
        global::Discretion.ColumnKind2.Value41,
        "/organisations/{id}/parties", true, null, null, null, 40 * 1000L,
        "The members of the parties; a person can be a member of more than one party. " +
           "Holds names and addresses of public officials as Notubiz publishes them, which is personal " +
           "data. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "organisation_id", "int64", false,
      "The organisation.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "party_id", "int64", true,
      "The party; empty for the members without a party.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "party_name", "string", true,
      "The name of the party.");
    // person_id is false here but true on Speakers, so Speakers rows with an empty person_id find
    // no member when joined.
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "person_id", "int64", false,
      "The person, the person_id of Speakers.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "initials", "string", true,
      "The initials.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "full_name", "string", true,
      "The full name.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "first_name", "string", true,
      "The first name.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "last_name_prefix", "string", true,
      "The prefix of the last name, such as van der.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      s,
      "last_name", "string", true,
      "The last name.");

    // The only event-scoped table. It passes false instead of true, and CreateIdParameters adds an
    // event_id parameter that picks the one meeting each call reads.
    ODataObjectDefinition t = AddNotubizEntity(owner, executionOptions, sqlExecutionStep,
        dataContainerMetadata, "People",
        "SpeakerIndexationsByEventId",
        global::Discretion.ColumnKind2.Value42,
        "/events/{id}", false, "id", null, CreateIdParameters(owner, executionOptions, "event_id",
            "The id of the meeting."), 100L,
        "Who spoke when in one meeting, per agenda item, from the older XML layer of Notubiz: " +
           "one row per moment a speaker starts. Only organisations that record speakers answer rows; " +
           "see Organisations.speaker_indexations_enabled. About 300 KB for a council meeting. Holds names " +
           "and addresses of public officials as Notubiz publishes them, which is personal data. " +
           "One request per call; an id Notubiz does not know answers no rows.");

    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "id", "int64", false,
      "The id of the moment.");
    // event_id is false, as the meeting selected by the parameter is always known.
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "event_id", "int64", false,
      "The meeting.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "agenda_item_id", "int64", true,
      "The agenda item discussed.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "speaker_id", "int64", true,
      "The speaker, a row of Speakers.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "speaker_name", "string", true,
      "The name of the speaker as the meeting names it.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "speaker_function", "string", true,
      "The role of the speaker in the meeting.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "speaker_party", "string", true,
      "The party of the speaker in the meeting.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "start_seconds", "int32", true,
      "Where the speaker starts, in seconds from the start of the recording.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "url", "string", true,
      "The public page of the moment.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      t,
      "description", "string", true,
      "A description of the moment, when given.");
  }

  #endregion

  #region Model

  /// <summary>
  /// Declares the two Folders tables in the same way as AddPeopleTables.
  /// </summary>
  private void AddFolderTables(GlobalState owner, ExecutionOptions executionOptions, ExecutionContext sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // Folders passes id in the same position as Speakers, on a per-organisation path.
    ODataObjectDefinition q = AddNotubizEntity(owner, executionOptions, sqlExecutionStep,
        dataContainerMetadata, "Folders",
        "Folders",
        global::Discretion.ColumnKind2.Value43,
        "/organisations/{id}/folders", true, "id",
        null, null, 50 * 100L,
        "The dossiers of every selected organisation, top level only: Notubiz does not answer the " +
           "sub-folders and the documents of a dossier. Most organisations have none. A count is answered " +
           "by Notubiz. One request per selected organisation; narrow it with use, for " +
           "instance use 1550@nbz.");

    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "id", "int64", false,
      "The id of the dossier.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "organisation_id", "int64", false,
      "The organisation.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "title", "string", true,
      "The title, field 1.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "description", "string", true,
      "The description, field 3.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "connection_type", "int32", true,
      "1 at the top level.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "connection_id", "int64", true,
      "At the top level the organisation.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "document_count", "int32", true,
      "The number of documents in it.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "folder_count", "int32", true,
      "The number of sub-folders.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "confidential", "int32", true,
      "0 for public.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "folder_order", "int32", true,
      "Its position.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "body", "string", true,
      "council or college.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "permission_group", "string", true,
      "Who may see it.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "last_modified", "datetime", true,
      "When it last changed, UTC.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      q,
      "last_modified_entity", "datetime", true,
      "When anything in it last changed, UTC.");

    // FolderAttributes shares the folders path with Folders and passes folder_id, field_id and
    // value_position in the array. Each of these is added below with false as its third argument.
    // A field with several values gives several rows, told apart by value_position.
    ODataObjectDefinition r = AddNotubizEntity(owner, executionOptions, sqlExecutionStep,
        dataContainerMetadata, "Folders",
        "FolderAttributes",
        global::Discretion.ColumnKind2.Value44,
        "/organisations/{id}/folders", true, null, new string[] { "folder_id", "field_id", "value_position" }, null,
        500 * 100L,
        "Every value of every numbered field of the dossiers; the names are in FolderFieldDefinitions. " +
           "One request per selected organisation; narrow it with use, for " +
           "instance use 1550@nbz.");

    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "folder_id", "int64", false,
      "The dossier.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "organisation_id", "int64", false,
      "The organisation.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "field_id", "int64", false,
      "The number of the field.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "value_position", "int32", false,
      "The position of the value, from 1.");
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "reference_model", "string", true,
      "What the value points at, when it points at something.");
    // The value is kept as text for every field, so readers must convert numbers or dates
    // themselves; reference_model tells what it points at when it is a reference.
    AddFieldWithDescription(owner, executionOptions, sqlExecutionStep,
      r,
      "value", "string", true,
      "The value as text.");
  }

  #endregion
}
