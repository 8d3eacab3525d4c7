using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.MicrosoftOneNote.Users;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;

namespace Draritix.Data.Providers.MicrosoftOneNote;

/// <summary>
/// Data provider for generic use of consumption on the web (eg. the Microsoft One API).
/// </summary>
public class MicrosoftOneNoteProvider : ODataV4WithOAuthProviderBase
{
    #region Constants

    private static readonly DateTime DRIVER_CREATED_ON        = new DateTime(2017, 12, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

    #endregion Constants

    /// <summary>
    /// Name of the main catalog.
    /// </summary>
    protected override string MainCatalog
    {
        // This catalog name is used both to qualify table names and to build the metadata cache
        // key.
        get { return "OneNote"; }
    }

    /// <summary>
    /// Get the set of tables to consider in the data model discovery.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="sqlExecutionStep">SQL execution steo.</param>
    /// <param name="connection">Calling connection.</param>
    /// <param name="dataContainerMetadata">Meta data container to add the metadata to.</param>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        // The base class registers its tables first. The OneNote tables from the metadata are
        // added after it.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        string catalogName = MainCatalog;

        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve metadata for '{catalogName}'.", "itgenmoa001", LoggingLevel.Debug);

        int i = 0;
        int j = 0;

        try
        {
            // The OData service document describing all entity sets is read from "$metadata" under
            // the API base URL.
            string baseUrl = GetApiBaseUrlTrimSlash(owner, executionOptions, null) + "/$metadata";

            String name   = catalogName;
            String schema = null;

            // Metadata caching is merged with the all-user cache type. IsPublicDataSource is false
            // for this provider and is passed along with it.
            CacheSettings cacheSettingsMetadata = GetMetadataCacheSettings(owner, executionOptions).
                CloneAndMerge(
                    owner
                    , executionOptions
                    , CacheType.Temporary
                    , IsPublicDataSource
                );

            // First retrieve metadata.

            foreach (
                EdmEntityInformation ei in
                RetrieveMetadataFromUrl(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , baseUrl
                    , "Metadata" + name + schema
                    , cacheSettingsMetadata
                    , GetTableNameFuncs(owner, executionOptions)
                    , 5
                )
            )
            {
                // Each table is handled in its own try block. An exception while building or
                // adding one table is logged and skips only that table, and the remaining tables
                // are still registered.
                try
                {
                    DatabaseColumnDefinitionCollection selectedColumns = ei.Fields;

                    // The lower-cased entity name serves both as the table name in the definition
                    // and as the name that gets qualified below. Two entities differing only in
                    // case therefore map to the same name.
                    string tableName     = ei.Name.ToLower();
                    string url           = ei.Url;
                    string applicationId = null;
                    string refreshPrimer = null;
                    string tenantId      = null;
                    string lastUpdatedBy = null;
                    string subPath       = null;

                    ODataObjectDefinition objectDefinition =
                        new ODataObjectDefinition(
                            owner
                            , executionOptions
                            , url
                            , url
                            , url
                            , url
                            , null
                            , null
                            , null
                            , ODataFieldSelectionMethod.NotRequired
                            , null
                            , name
                            , schema
                            , tableName
                            , ei.ObjectType
                            , refreshPrimer
                            , tableName
                            , null
                            , tenantId
                            , null
                            , lastUpdatedBy
                            , null
                            , null
                            , null
                            , null
                            , true
                            , ei.CanInsert
                            , ei.CanUpdate
                            , ei.CanDelete
                            , null
                            , applicationId
                            , true
                            , false
                            , null
                            , GenericProvider.STATIC_AVG_LATENCY_MS
                            , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                            , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                            , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                            , tableFunctionParameterList: ei.Parameters
                            , null
                            , technicalDocumentation: subPath
                            , true
                            , false
                            , ei.CanFilter
                            , null
                            , null
                        );

                    // Every column is marked nullable, whatever the metadata says, so no
                    // discovered column is treated as mandatory.
                    foreach (var p in selectedColumns) { p.Nullable = true; }

                    objectDefinition.SetFields(owner, executionOptions, selectedColumns);

                    // Qualifies the table under the "OneNote" catalog with a null schema.
                    string qualifiedName = ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, catalogName, schema, tableName, this, true);

                    dataContainerMetadata.Add(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , qualifiedName
                        , objectDefinition
                    );

                    i++;
                }
                catch (Exception e)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of one table failed: Ignoring exception: {e.Message}.", "itgenmoa002", LoggingLevel.Warning);

                    j++;
                }
            }
        }
        catch (Exception e)
        {
            // A cancellation is rethrown here before the error is logged and swallowed, so
            // cancelling is never hidden as a discovery warning.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // After a failure of the metadata retrieval as a whole, the container keeps only what
            // the base class registered at the start.
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of tables failed: Ignoring exception: {e.Message}", "itgenmoa003", LoggingLevel.Warning);

            j++;
        }
    }

    /// Determine if a property should be used.
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="tableName">Name of the table in the provider.</param>
    /// <param name="edmProperty">EDM proüerty.</param>
    /// <param name="parentEdmProperty">Parent proüerty.</param>
    protected override bool ShouldUseProperty(GlobalState owner, ExecutionOptions executionOptions, string tableName, IEdmProperty edmProperty, IEdmProperty parentEdmProperty)
    {
        // Properties nested under createdByUser are left out of the table. Top-level properties
        // have a null parent, and for them both checks are false.
        if (parentEdmProperty?.Name == "createdByUser")
        {
            return false;
        }

        // Properties nested under lastModifiedByUser are excluded in the same way.
        if (parentEdmProperty?.Name == "lastModifiedByUser")
        {
            return false;
        }

        return true;
    }

    #region Connection provider information

    /// <summary>
    /// Platform name.
    /// </summary>
    public override string Name
    {
        get { return "MicrosoftCloudOneNote"; }
    }

    /// <summary>
    /// Product display name, bedrijfsnaam of product (DNS), toonnaam van het verbindingstype of element dat het type van een databron descibet (DDL).
    /// </summary>
    public override string DisplayName
    {
        get { return "Microsoft OneNote"; }
    }

    /// <summary>
    /// Korte naam van het data platform.
    /// </summary>
    public override string ShortName
    {
        get { return "onenote"; }
    }

    /// <summary>
    /// Afkorting van de naam van het data platform.
    /// </summary>
    public override string Abbreviation
    {
        get { return "one"; }
    }

    /// <summary>
    /// Detailed information about the data platform.
    /// </summary>
    public override string Description
    {
        get { return "{res:fenladex_microsoft_onenote_provider_description}"; }
    }

    /// <summary>
    /// Locatie, URL, waar de technische documentatie in de introductie van het platform te vinden is.
    /// </summary>
    public override string Documentation
    {
        get { return null; }
    }

    /// <summary>
    /// Locatie, URL, waar de technische documentatie van het platform te vinden is.
    /// </summary>
    public override String PlatformTechnicalDocumentationURL
    {
        get { return "https://graph.microsoft.io/en-us/"; }
    }

    /// <summary>
    /// Het emailadres van de technische helpdesk voor dit platform inclusief de eigenaar van de databron.
    /// </summary>
    public override String PlatformTechnicalSupportEmailAddress
    {
        get { return null; }
    }

    /// <summary>
    /// Het Internet adres (URL) van de technische helpdesk, onlinechat, forum, of nieuwsgroep voor dit platform.
    /// </summary>
    public override String PlatformTechnicalSupportUrl
    {
        get { return null; }
    }

    /// <summary>
    /// Het telefoonnummer (land, netnummer en nummer) van de technische helpdesk, voor dit platform.
    /// </summary>
    public override String PlatformTechnicalSupportPhoneNumber
    {
        get { return null; }
    }

    /// <summary>
    /// Het Discord community adres (https://discord.gg/...) van de technische helpdesk, voor dit platform.
    /// </summary>
    public override String PlatformTechnicalSupportDiscordCommunity
    {
        get { return null; }
    }

    /// <summary>
    /// Locatie, URL, waar de functionele documentatie in de introductie van het platform te vinden is.
    /// </summary>
    public override string PlatformFunctionalDocumentationURL
    {
        get { return null; }
    }

    /// <summary>
    /// Het emailadres van de functionele helpdesk voor dit platform inclusief de eigenaar van de databron.
    /// </summary>
    public override String PlatformFunctionalSupportEmailAddress
    {
        get { return null; }
    }

    /// <summary>
    /// Het Internet adres (URL) van de functionele helpdesk, onlinechat, forum, of nieuwsgroep voor dit platform.
    /// </summary>
    public override String PlatformFunctionalSupportUrl
    {
        get { return null; }
    }

    /// <summary>
    /// Het telefoonnummer (land, netnummer en nummer) van de fucntionele helpdesk, voor dit platform.
    /// </summary>
    public override String PlatformFunctionalSupportPhoneNumber
    {
        get { return null; }
    }

    /// <summary>
    /// Het Discord community adres (https://discord.gg/...) van de functionele helpdesk, voor dit platform.
    /// </summary>
    public override String PlatformFunctionalSupportDiscordCommunity
    {
        get { return null; }
    }

    /// <summary>
    /// Locatie, URL, waar de informatie rond deze drivers op de marktplaats van het platform te vinden is.
    /// </summary>
    public override string PlatformMarketplaceUrl
    {
        get { return null; }
    }

    /// <summary>
    /// Standaard logoncode. Null indien er geen voorstel gedaan wordt.
    /// </summary>
    public override string DefaultUserLogonCode
    {
        get { return null; }
    }

    /// <summary>
    /// Standaard wachtwoord. Null indien er geen voorstel gedaan wordt.
    /// </summary>
    public override string DefaultPassword
    {
        get { return null; }
    }

    /// <summary>
    /// Aangeven of een ingevoerde logoncode overruled mag worden in de verbinding.
    /// </summary>
    public override Editability UserLogonCodeMode
    {
        get { return Editability.Auto; }
    }

    /// <summary>
    /// Aangeven of een ingevoerde wachtwoord overruled mag worden in de verbinding.
    /// </summary>
    public override Editability PasswordMode
    {
        get { return Editability.Auto; }
    }

    /// <summary>
    /// Standaard identifier voor de verbinding.
    /// </summary>
    public override Guid DefaultConnectionId
    {
        get { return Guid.Parse("8FE06994-DCC7-4A95-8724-EE7841237321"); }
    }

    #endregion Connection provider information

    #region Authentication

    /// <summary>
    /// Producteigenschap: de naam van de hint voor de logoncode.
    /// </summary>
    public override String UserLogOnCodeLabel
    {
        get { return null; }
    }

    /// <summary>
    /// Producteigenschap: de naam van de hint voor het wachtwoord.
    /// </summary>
    public override string PasswordLabel
    {
        get { return null; }
    }

    /// <summary>
    /// Producteigenschap: de hint voor het wachtwoord tijdens authenticatie.
    /// </summary>
    public override String PasswordHint
    {
        get { return null; }
    }

    /// <summary>
    /// De bestandsnaam van het bijbehorend pictogram voor de provider op 16x16.
    /// </summary>
    public override string IconResourceName16
    {
        get { return "one_note_16.png"; }
    }

    /// <summary>
    /// De bestandsnaam van het bijbehorend pictogram voor de provider op 32x32.
    /// </summary>
    public override string IconResourceName32
    {
        get { return "one_note_32.png"; }
    }

    /// <summary>
    /// Producteigenschap: de hint voor de logoncode tijdens authenticatie.
    /// </summary>
    public override String UserLogonCodeHint
    {
        get { return null; }
    }

    /// <summary>
    /// Locatie (URL) van de documentatie van het product.
    /// </summary>
    public override String DocumentationURL
    {
        get { return null; }
    }

    /// <summary>
    /// Locatie (URL) waar de installatie van dit product in te schakelen is (via een kleinere aankoop bijvoorbeeld).
    /// </summary>
    public override String DownloadImplementationURL
    {
        get { return null; }
    }

    #endregion Authentication

    #region Product capabilities

    /// <summary>
    /// Geeft aan of dit platform in productie gebruikt mag worden.
    /// </summary>
    public override bool IsProductionUseAllowed
    {
        get { return true; }
    }

    /// <summary>
    /// Geeft aan dat databronnen die beschikbaar zijn voor iedereen, zonder beperkingen (bijv. wereldwijde IP adressen lijst versus Exact Online).
    /// </summary>
    public override bool IsPublicDataSource
    {
        // False here also feeds the cache settings merged during metadata discovery and on reading
        // the user profile.
        get { return false; }
    }

    /// <summary>
    /// Geeft aan of dit product in het bijzonder voor de ontwikkelaarsservice uitgewerkt is.
    /// </summary>
    public override bool IsCommunityEdition
    {
        get { return false; }
    }

    /// <summary>
    /// Geeft aan of de in- of outputrijen van een join met door deze databron een vermenigvuldiging hebben, zoals tussen bestelregels en leveringen.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
        get { return true; }
    }

    /// <summary>
    /// De organisatie waar het product bij ingedeeld wordt in de weergave van het startscherm.
    /// </summary>
    public override Guid DiscoveryGroupId
    {
        get { return SerializableDatabaseGroup.GroupBusinessAppsDefaultId; }
    }

    /// <summary>
    /// De naam van de organisatie waar het product bij ingedeeld wordt in de weergave van het startscherm.
    /// </summary>
    public override string DiscoveryGroupName
    {
        get { return "{res:fenladex_business_apps}"; }
    }

    /// <summary>
    /// De gewenste sorteervolgorde van het product binnen de groep in de weergave van het startscherm.
    /// </summary>
    public override int DiscoveryGroupSortingOrder
    {
        get { return 3000; }
    }

    /// <summary>
    /// De naam van het icoontje bij de organisatie waar het product bij ingedeeld wordt in de weergave van het startscherm.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16
    {
        get { return "business_apps_16.png"; }
    }

    /// <summary>
    /// De naam van het icoontje bij de organisatie waar het product bij ingedeeld wordt in de weergave van het startscherm.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32
    {
        get { return "business_apps_32.png"; }
    }

    /// <summary>
    /// De gewenste volgorde van de productie  in de weergave van het startscherm.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder
    {
        get { return 1501; }
    }

    #endregion Product capabilities

    #region Provider instance

    /// <summary>
    /// Initialize the provider in local memory only. Methods are:
    /// <ul>
    /// <li>
    /// <see cref="Create" /> to create the database.
    /// </li>
    /// <li>
    /// <see cref="Open" />  to connect to the previously initialized database.
    /// </li>
    /// <li>
    /// <see cref="Abandon" /> to free all locks on database objects.
    /// </li>
    /// <li>
    /// <see cref="Close" /> to close a previously opened provider.
    /// </li>
    /// <li>
    /// <see cref="Destroy" /> to permanently remove the database.
    /// </li>
    /// </ul>
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="sqlExecutionStep">SQL execution steo.</param>
    public MicrosoftOneNoteProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) :
        base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Check the URLs and port numbers.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="sqlExecutionStep">SQL execution steo.</param>
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Microsoft OneNote provider.", "itgenmoa004", LoggingLevel.Debug);

        // The base URL must be set before the base check runs, so that the check sees the OneNote
        // API address.
        SetApiBaseUrl(owner, executionOptions, "https://www.onenote.com/api/v1.0/");

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    #region OAUTH

    /// <summary>
    /// The authentication endpoint for OAUTH requests.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="sqlExecutionStep">SQL execution steo.</param>
    /// <param name="apiUrl">The API URL.</param>
    /// <param name="connectionAttributes">Connection attributes.</param>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
        GlobalState                 owner
      , ExecutionOptions            executionOptions
      , SqlExecutionStep            sqlExecutionStep
      , string                      apiUrl
      , ConnectionStringAttributes  connectionAttributes
    )
    {
        // The endpoint needs an initialized connection manager. Calling it earlier throws instead
        // of returning a partial endpoint.
        if (Manager == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmoe002", "The connection manager has not yet been initialized.", "Please initialize first and then get the OAuth authentication endpoint again.");
        }

        string cs = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

        if (string.IsNullOrEmpty(cs))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No overridden client secret.", "itgenmoa005", LoggingLevel.Debug);

            // A missing secret becomes an empty string, so ClientSecret is never null below.
            cs = "";
        }

        if (!string.IsNullOrEmpty(cs))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Non-empty client secret set.", "itgenmoa006", LoggingLevel.Debug);
        }

        OAuthAuthEndpoint oAuthAuthEndpoint = new OAuthAuthEndpoint();

        oAuthAuthEndpoint.ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);

        // The fallback applies both when the client id attribute is absent and when it is empty.
        if (string.IsNullOrEmpty(oAuthAuthEndpoint.ClientId))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No client ID specified in connection attributes. Fallback to standard client ID when available.", "itgenmoa007", LoggingLevel.Debug);

            oAuthAuthEndpoint.ClientId = "CLIENT_ID_PLACEHOLDER";
        }

        oAuthAuthEndpoint.ClientSecret = cs;

        oAuthAuthEndpoint.RedirectUrl   = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

        // As with the client id, a null or empty redirect URL from the connection attributes falls
        // back to the fixed value.
        if (string.IsNullOrEmpty(oAuthAuthEndpoint.RedirectUrl))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No redirect URL specified in connection attributes. Fallback to standard redirect URL when available.", "itgenmoa008", LoggingLevel.Debug);

            oAuthAuthEndpoint.RedirectUrl = "https://clientredirect.example";
        }

        // An empty client secret selects the implicit grant flow and a non-empty one the
        // authorization code grant flow. Whether a secret is supplied on the connection therefore
        // decides which OAuth flow the sign-in uses.
        oAuthAuthEndpoint.SetResponseType(owner, executionOptions, String.IsNullOrEmpty(cs) ? OAuthTokenResponseType.ImplicitGrantFlow : OAuthTokenResponseType.AuthorizationCodeGrantFlow);

        // The token and authorize endpoints use the "common" tenant segment of the Microsoft
        // identity platform, so sign-in is not bound to a single tenant.
        oAuthAuthEndpoint.TokenUrl = "https://login.microsoftonline.com/common/oauth2/token";

        oAuthAuthEndpoint.SetAuthenticationUrl(owner, executionOptions, "https://login.microsoftonline.com/common/oauth2/authorize");

        // No TOTP secret is used for this provider.
        oAuthAuthEndpoint.TotpSecret = null;

        return oAuthAuthEndpoint;
    }

    #endregion OAUTH

    #endregion Provider instance

    #region No-rights mode

    /// <summary>
    /// The current user information.
    /// </summary>
    private User userInformation;

    /// <summary>
    /// Checks whether use of a data object is licensed.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="objectDefinition">Definition of the object to check.</param>
    /// <param name="queryObject">Associated query object or null when not applicable or unknown.</param>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        // Every object of this provider counts as licensed, without looking at the object or
        // query.
        return true;
    }

    #endregion No-rights mode

    #region Open logic

    /// <summary>
    /// Initialiseer na de login.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="sqlExecutionStep">SQL execution steo.</param>
    /// <param name="context">Context (schema) for the database.</param>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Microsoft OneNote provider.", "itgenmoa009", LoggingLevel.Debug);

        ParameterList serviceRootOptionalParameterList = null;
        QueryObject   serviceRootQueryObject           = null;

        // Silent mode with nullIfFailed turns any failure to read "/me" into null. A failed call
        // then ends in the authentication exception at the bottom of this method instead of
        // surfacing the raw call error.
        User user;
        try
        {
            user = GetAndDeserializeJson<User>(owner, executionOptions, sqlExecutionStep, "/me", null, serviceRootQueryObject
            , null
            , PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge
                  (
                      owner
                      , executionOptions
                      , CacheType.Temporary
                      , IsPublicDataSource
                  )
            , false
            , true
            , serviceRootOptionalParameterList
            , out _
            , "Me");
        }
        catch (Exception)
        {
            user = null;
        }

        if (user != null)
        {
            // Keeps the deserialized profile on the instance. It is assigned only when the call
            // returned a user, so a failed open leaves any earlier value in place.
            this.userInformation = user;

            // Joins the business phones with ", ", so two numbers "1" and "2" become "1, 2". A
            // missing list gives null rather than an empty string.
            string phone = this.userInformation.businessPhones == null ? null : StringifyFormat.JoinNull(", ", this.userInformation.businessPhones);

            DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}', phones {phone}, mobile {this.userInformation.mobilePhone}, email {this.userInformation.mail}.", "itgenmoa010", LoggingLevel.Debug);

            // Keeps only the first two characters of the preferred language, so "nl-NL" becomes
            // "nl". A null, empty or one-character value falls back to "en".
            SetUserLanguageCode(owner, executionOptions, String.IsNullOrEmpty(this.userInformation.preferredLanguage) || this.userInformation.preferredLanguage.Length < 2 ? "en" : this.userInformation.preferredLanguage.Substring(0, 2));

            // The logon name prefers userPrincipalName and falls back to EmailAddress only when it
            // is null. The language passed in is the one set just above, so SetUserLanguageCode
            // must run first.
            SetUserInformation(
                owner
                , executionOptions
                , new UserInformation(
                      owner
                      , executionOptions
                      , this.userInformation.displayName
                      , this.userInformation.userPrincipalName ?? this.userInformation.EmailAddress
                      , GetUserLanguageCode(owner, executionOptions)
                      )
                  {
                      EmailAddress        = this.userInformation.mail
                      , Id                = this.userInformation.id
                      , FirstName         = this.userInformation.givenName
                      , LastName          = this.userInformation.surname
                      , Title             = this.userInformation.jobTitle
                      , PhoneNumber       = phone
                      , MobileNumber      = this.userInformation.mobilePhone
                      , CompanyId         = this.userInformation.id
                  }
            );

            // Reads the stored user information back so that the check and the container ID use
            // what SetUserInformation actually kept.
            UserInformation userInformationFinal = GetUserInformation(owner, executionOptions);

            // CompanyId is filled from the user id above, so a profile without an id stops the
            // open here rather than producing a container ID ending in a bare slash.
            if (String.IsNullOrEmpty(userInformationFinal?.CompanyId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmoe001", "Can not determine data container ID due to missing company ID.");
            }

            SetDataContainerId(owner
            , executionOptions
            , () => GetApiBaseUrlTrimSlash(owner, executionOptions, null) + "/" + userInformationFinal?.CompanyId
            );

            DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.", "itgenmoa011", LoggingLevel.Debug);

            return;
        }

        // Only reached when "/me" gave no user, which is treated as a failed sign-in.
        throw
            CreateAuthenticationException(
                owner
                , executionOptions
                , sqlExecutionStep
                , "itgenmoe003"
                , null, null, null, null, null, null
            );
    }

    /// <summary>
    /// Generates a link to start authentication using the OAuth handshake.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="sqlExecutionStep">SQL execution steo.</param>
    /// <param name="connectionAttributes">Connection attributes.</param>
    /// <param name="state">State.</param>
    /// <param name="redirectUri">Redirect URL</param>
    /// <param name="forceLogOff">True forces a call to the off URL.</param>
    /// <param name="oAuthAuthEndpoint">Set to OAUTH endpoint.</param>
    protected override string GetAuthenticationUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes, string state, string redirectUri, bool forceLogOff, out OAuthAuthEndpoint oAuthAuthEndpoint)
    {
        // Adds the percent-encoded OneNote resource identifier as an extra query parameter. The
        // leading '&' requires that the base authentication URL already carries a query string.
        return base.GetAuthenticationUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes, state, redirectUri, forceLogOff, out oAuthAuthEndpoint) + "&resource=https%3A%2F%2Fonenote.com%2F";
    }

    /// <summary>
    /// Geeft de URL voor afmelden in OAUTH.
    /// </summary>
    protected override string GetAuthenticationLogOffUrl()
    {
        return null;
    }

    /// <summary>
    /// Retrieve the message to use when the user is incorrectly authentication.
    /// </summary>
    protected override String GetInvalidPasswordMessage()
    {
        return "fenladex_microsoft_onenote_incorrect_user_pwd";
    }

    #endregion Open logic

    #region Partition logic

    /// <summary>
    /// Indicates the provider supports the concept of a selected partition.
    /// </summary>
    public override bool SupportsPartitions
    {
        get { return false; }
    }

    /// <summary>
    /// Indicates no selected partitions is supported by this provider.
    /// <p>
    /// This setting applies from the moment the database is opened.
    /// </p>
    /// </summary>
    public override bool SupportsNoSelectedPartitions
    {
        get { return false; }
    }

    /// <summary>
    /// Indicates multiple selected partitions are supported by this provider.
    /// <p>
    /// This setting applies from the moment the database is opened.
    /// </p>
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions
    {
        get { return false; }
    }

    /// <summary>
    /// Indicates the data model is static for at least the current data container. If you are not sure, return false.
    /// </summary>
    public override bool IsDataModelStatic
    {
        get { return true; }
    }

    /// <summary>Determines the set of valid partitions to switch to without caching.</summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution instance.</param>
    /// <param name="sqlExecutionStep">SQL execution steo.</param>
    /// <param name="failWhenPartitionListNotAvailable">
    /// True indicates functional failure when the partition list can
    /// not be determined; false returning empty sets.
    /// </param>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
        // Always reports success with an empty partition list, whatever
        // failWhenPartitionListNotAvailable says. This matches SupportsPartitions being false.
        return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
    }

    #endregion Partition logic
}
