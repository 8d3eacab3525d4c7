/*
 * Presents Postman collection JSON files, read from local directories or downloaded from URLs, as
 * a fixed set of relational tables under the schema "Postman". Connection attributes for
 * directories, extension and URLs go through setters that check each entry, store the lists in fed
 * and fee, and clear the parsed cache fef. ProcessCollections rebuilds fef only when it is null.
 * It maps each file path or URL either to a deserialized collection or to an error code and text,
 * so one bad source does not stop the others. FetchYieldUnfilteredInternal resolves the requested
 * table, sends known Postman tables to their row builders and wraps the result with
 * ReturnCollectionices; any other table goes to the HTTP base provider. Directory and extension
 * settings depend on the license manager allowing OS access, and SetDirectories checks that again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Authentication;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// A provider for retrieving Postman data as if it were a relational database.
/// </summary>
public partial class PostmanProvider : HttpBasedProvider
{
    private readonly object _ValueLockCollections = new object();
    private readonly object _ValueLockAttributes = new object();

    /// <summary>
    /// ODBC-style constructor.
    /// </summary>
    /// <param name="owner">
    /// System context object.
    /// </param>
    /// <param name="executionOptions">
    /// Execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// Step in possibly parallel executing block.
    /// </param>
    public PostmanProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Adds a column to the object definition.
    /// </summary>
    private void AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string name, string dotnetDataType, bool isNullable, string documentation = null)
    {
        // Only the .NET type name is supplied by callers; the database type is derived from it so
        // the two stay consistent for every generated column.
        string databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);

        // Apart from name, types, documentation and nullability, the column is built with fixed
        // defaults (nulls, false flags and right text padding), so all fields added this way share
        // the same remaining settings.
        objectDefinition.AddField(owner, executionOptions,
            new DatabaseColumn(owner, executionOptions, 0, name, dotnetDataType, databaseDataType, null, false, documentation, null, null, null, null, null, null, null, null, null, null, isNullable, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null));
    }

    /// <summary>
    /// Returns attributes of the current provider.
    /// </summary>
    /// <param name="owner">
    /// System context object.
    /// </param>
    /// <param name="executionOptions">
    /// Execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// Step in possibly parallel executing block.
    /// </param>
    /// <returns>
    /// Attributes of the current provider, including caching options.
    /// </returns>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Starting from the base attributes keeps the inherited HTTP settings; the
        // Postman-specific attributes are appended to that list.
        ProviderAttributes attributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // Directories and the file pattern reach the local file system, so these two attributes
        // are only offered when OS property access is allowed.
        if (DraritixLicenseManager.AllowAccessToOsProperties(owner, executionOptions))
        {
            // The directories attribute has no starting value: its default-value delegate yields
            // null, so a new connection reads no local files until directories are set.
            attributes.Add(owner, executionOptions,
                new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep,
                      typeof(PostmanProvider),
                      "directories",
                      "{res:fenladex_postman_directories}",
                      "{res:fenladex_provider_attribute_postman_directories_description}",
                      null,
                      (state2, options2, step2) => null,
                      parseAttribute2,
                      setAttribute2,
                      true,
                      true,
                      true,
                      true,
                      ProviderAttributeValueDisplaySecurityLevel.None,
                      null,
                      10,
                      null,
                      true,
                      false,
                      false));

            // The extension attribute reports the current FileNameSearchPattern as its default
            // value instead of a fixed constant.
            attributes.Add(owner, executionOptions,
                        new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep,
                              typeof(PostmanProvider),
                              "extension",
                              "{res:fenladex_postman_file_extension}",
                              "{res:fenladex_provider_attribute_postman_extension_description}",
                              null,
                              (state1, options1, step1) => FileNameSearchPattern,
                              parseAttribute1,
                              setAttribute1,
                              true,
                              true,
                              true,
                              true,
                              ProviderAttributeValueDisplaySecurityLevel.None,
                              null,
                              20,
                              null,
                              true,
                              false,
                              false));
        }

        // The URL attribute is added outside the license check, so downloaded collections stay
        // available even where directory access is not offered.
        attributes.Add(owner, executionOptions,
            new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep,
                  typeof(PostmanProvider),
                  "urls",
                  "{res:fenladex_postman_urls}",
                  "{res:fenladex_provider_attribute_postman_urls_description}",
                  null,
                  (state3, options3, step3) => null,
                  parseAttribute3,
                  setAttribute3,
                  true,
                  true,
                  true,
                  true,
                  ProviderAttributeValueDisplaySecurityLevel.None,
                  null,
                  30,
                  null,
                  true,
                  false,
                  false));

        return attributes;
    }

    /// <summary>
    /// Name to be proposed when a new connection is created.
    /// </summary>
    public override string Name => "Postman";

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override int DiscoveryGroupSortingOrder
    {
        get
        {
            return 3000;
        }
    }

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16
    {
        get { return "business_apps_16.png"; }
    }

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32
    {
        get { return "business_apps_32.png"; }
    }

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder
    {
        get { return 2222; }
    }

    /// <summary>
    /// Name for the provider to be shown.
    /// </summary>
    public override string DisplayName => "Postman";

    /// <summary>
    /// Recommended character for an abbreviation in the -16 version for dark themes.
    /// </summary>
    public override string ShortName => "pmn";

    /// <summary>
    /// Recommended character for an abbreviation in the -32 version for light themes.
    /// </summary>
    public override string Abbreviation => "pmn";

    /// <summary>
    /// Description of the provider.
    /// </summary>
    public override string Description => "{res:fenladex_postman_provider_description_text}";

    /// <summary>
    /// Weblocatie van documentation.
    /// </summary>
    public override string Documentation => "https://www.postman.com";

    /// <summary>
    /// Weblocatie van technische documentatie.
    /// </summary>
    public override string TechnicalDocumentationURL => "https://learning.postman.com/docs/introduction/overview/";

    /// <summary>
    /// Startwaarde voor de gebruikersnaam.
    /// </summary>
    public override string DefaultUserLogonCode => null;

    /// <summary>
    /// Startwaarde voor het wachtwoord.
    /// </summary>
    public override string DefaultPassword => null;

    /// <summary>
    /// Indicatie of de gebruikersnaam aangepast mag worden.
    /// </summary>
    public override Editability UserLogonCodeMode => Editability.DenyChanges;

    /// <summary>
    /// Indicatie of het wachtwoord aangepast mag worden.
    /// </summary>
    public override Editability PasswordMode => Editability.DenyChanges;

    /// <summary>
    /// ID for the default connection.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("36FDD3B2-F35C-43DA-8825-554859FFD406");

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override string UserLogOnCodeLabel => null;

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override string PasswordLabel => null;

    /// <summary>
    /// Verborgen.
    /// </summary>
    public override string PasswordHint => null;

    /// <summary>
    /// Large image to be used as icon on dark backgrounds. Can have Animated (APNG) and transparency (32-bit ARGB PNG).
    /// <c>null</c> for none. 
    /// </summary>
    public override string IconResourceName16 => "postman_16.png";

    /// <summary>
    /// Large image to be used as icon on light backgrounds. Can have Animated (APNG) and transparency (32-bit ARGB PNG).
    /// Null for none. 
    /// </summary>
    public override string IconResourceName32 => "postman_32.png";

    /// <summary>
    /// Aanwijzing mbt de gebruikersnaam.
    /// </summary>
    public override string UserLogonCodeHint => null;

    /// <summary>
    /// URL van documentatie.
    /// </summary>
    public override string DocumentationURL => null;

    /// <summary>
    /// URL van download plek.
    /// </summary>
    public override string DownloadImplementationURL => null;

    /// <summary>
    /// Indicatie of de provider gebruikt mag worden in productie context.
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    /// Indicatie of de provider een publieke databron betreft, zijnde een databron die iedereen kan
    /// bevragen zonder gebruikersnaam en wachtwoord.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// Indicator whether the provider is applicable for the community edition of Draritix Estate. 
    /// </summary>
    public override bool IsCommunityEdition => true;

    /// <summary>
    /// Indicator whether the provider has problems with the maximum number of tables in the FROM-clause.
    /// If so, this provider is restricting the maximum number of tables (a.k.a. joins) in the FROM clause
    /// for the community edition.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <summary>
    /// Overloaded function based upon entity name.
    /// </summary>
    /// <param name="owner">
    /// System context object.
    /// </param>
    /// <param name="executionOptions">
    /// Execution options.
    /// </param>
    /// <param name="objectDefinition">
    /// The object/file relevant for the URL gets.
    /// </param>
    /// <returns>
    /// Base for the URL.
    /// </returns>
    public override string GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
    {
        // No single API base URL applies, because ProcessCollections passes each configured URL
        // whole to GetInternal; callers of this method therefore get null.
        return null;
    }

    /// <summary>
    /// Handles the state of the connection after the connect has been handled.
    /// </summary>
    /// <param name="owner">
    /// System context object.
    /// </param>
    /// <param name="executionOptions">
    /// Execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// Step in possibly parallel executing block.
    /// </param>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The base open logic runs first, so the inherited connection state exists before user
        // information and the container ID are set here.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Postman provider.", "itgenpmn001", loggingLevel: LoggingLevel.Debug);

        // The language is fixed to English and is passed to the UserInformation built below.
        UserLanguageCode = "en";

        string userId = null;

        if (String.IsNullOrEmpty(userId))
        {
            // The logon code is the only source of the user ID used here.
            userId = GetUserLogOnCode(owner, executionOptions);
        }

        if (String.IsNullOrEmpty(userId))
        {
            // An empty or missing logon code becomes "unknown", so UserInformation always gets a
            // non-empty user ID.
            userId = "unknown";
        }

        SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, null, userId, UserLanguageCode));

        // The container ID is the constant "Postman", so it does not change with the configured
        // directories or URLs.
        SetDataContainerId(owner, executionOptions,
            () =>
            {
                return "Postman";
            }
            );

        DraritixTrace.WriteLine(owner, executionOptions, $"Postman data container ID is '{DataContainerId}'.", "itgenpmn002", loggingLevel: LoggingLevel.Debug);
    }

    /// <summary>
    /// Checks the new directory list, then replaces the stored list and clears the parsed cache. A
    /// null or empty array skips every check, including the license check, and simply clears the
    /// directory sources.
    /// </summary>
    private void SetDirectories(GlobalState owner, ExecutionOptions executionOptions, string[] value)
    {
        if (value != null && value.Any())
        {
            // This gate repeats the one in GetProviderAttributes, so a non-empty list is refused
            // here even when it arrives by a path other than the attribute list.
            if (!DraritixLicenseManager.AllowAccessToOsProperties(owner, executionOptions))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpmn006", "Not allowed to set directory list on server products.");
            }

            // Entries are checked in order and the first bad one throws, so fed keeps its previous
            // value and the cache is not cleared when any entry fails.
            foreach (string directory in value)
            {
                try
                {
                    // The syntax check runs first, so a malformed name gives the itgenpmn003
                    // message and never reaches Directory.Exists.
                    if (!FileBasicUtility.CanBeValidPathName(owner, executionOptions, directory))
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpmn003", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf003_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf003_hint"), null, directory, null );
                    }

                    // Existence is checked only when the list is set; a directory removed later
                    // makes Directory.GetFiles in ProcessCollections throw instead.
                    if (!Directory.Exists(directory))
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpmn004", ((string)Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf001_user_message_par1")).FormatSafe(directory), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf001_hint"), null, directory, null);
                    }
                }
                catch (Exception ex)
                {
                    // The failing directory is attached to the exception's Data under a fixed key,
                    // so a caller can tell which entry of the list was rejected.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postman-directory-name", directory);

                    // A bare rethrow keeps the original stack trace and exception type after the
                    // data is added.
                    throw;
                }
            }
        }

        // Reached only when every entry passed, or when the list is null or empty.
        fed = value;

        // Clearing the cache makes the next ProcessCollections call rescan using the new directory
        // list.
        ResetCollections();
    }

    private string DirectoriesText
    {
        get
        {
            string[] collections = fed;

            // Sorts with the default string comparer before joining, so the text does not depend
            // on input order. For example, {"D:\b", "C:\a"} gives "C:\a, D:\b". A null list gives
            // null rather than an empty string.
            return collections == null ? null : ((string)(", ".JoinNull(collections.OrderBy(s => s))));
        }
    }

    /// <summary>
    /// De default extensie voor de bestanden.
    /// </summary>
    public string DefaultExtension
    {
        get
        {
            // This value is a search pattern with a wildcard rather than a bare extension, so it
            // is in the form that Directory.GetFiles accepts.
            return
                "*.json";
        }
    }

    /// <summary>
    /// File name search pattern for the collection files.
    /// </summary>
    public string FileNameSearchPattern
    {
        get
        {
            return O;
        }

        private set
        {
            O = value;

            // Changing the pattern changes which files match, so the parsed cache is cleared to
            // force a rescan on the next read.
            ResetCollections();
        }
    }

    /// <summary>
    /// Works like SetDirectories but has no license gate. Each entry must pass
    /// HttpHelper.IsStringUrl, and the first failure throws a DraritixSqlException with code
    /// itgenpmn017. Null or empty input is stored without checks.
    /// </summary>
    private void SetUrls(GlobalState owner, ExecutionOptions executionOptions, string[] value)
    {
        if (value != null && value.Any())
        {
            foreach (string url in value)
            {
                try
                {
                    if (!HttpHelper.IsStringUrl(owner, executionOptions, url))
                    {
                        throw new DraritixSqlException(owner, executionOptions, "itgenpmn017", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_url_invalid_dot"), null, null, url, null);
                    }
                }
                catch (Exception ex)
                {
                    // The rejected URL is attached to the exception's Data, and the rethrow keeps
                    // the original stack trace.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postman-url-name", url);

                    throw;
                }
            }
        }

        // Stored only after all entries passed, so a failed call leaves the previous URL list and
        // cache unchanged.
        fee = value;

        ResetCollections();
    }

    private string UrlsText
    {
        get
        {
            string[] collections = fee;

            return collections == null ? null : ((string)(", ".JoinNull(collections.OrderBy(s => s))));
        }
    }

    /// <summary>
    /// Reset interne state wanneer nodig, zoals na de 'open' door.
    /// </summary>
    private void ResetCollections()
    {
        // A null fef is the only signal that the cache is stale; ProcessCollections rebuilds only
        // in that state, so every setter that changes a source must call this.
        fef = null;
    }

    /// <summary>
    /// Read the file names from disk. Invoke every function calling this builder to reset the state.
    /// </summary>
    [MemberNotNull(nameof(fef))]
    private void ProcessCollections(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Returns at once when fef is already built. Otherwise it rebuilds the whole cache from
        // the current directories and URLs. MemberNotNull tells the compiler that fef is non-null
        // after the call.
        if (fef == null)
        {
            // Keys are file paths and URLs. A successful entry holds a collection with null code
            // and text, and a failed one holds a null collection with both set. The same file
            // found through two listed directories collapses to one entry.
            var collections = new Dictionary<string, (PostmanCollection postmanCollection, string errorMessageCode, string errorMessageText)>();

            string[] directories = fed;
            List<(string header, string body)> postmanHeadLines = new List<(string header, string body)>();

            if (directories != null)
            {
                // Check the existence of all directories and build collection.

                string searchPattern = FileNameSearchPattern ?? "*";

                foreach (string directory in directories)
                {
                    // AllDirectories also searches subfolders. An exception from GetFiles itself,
                    // for example for a directory that no longer exists, is not caught here; it
                    // leaves the method before fef is assigned.
                    foreach (string filePath in Directory.GetFiles(directory, searchPattern, SearchOption.AllDirectories))
                    {
                        PostmanCollection postmanCollection;
                        string errorMessageCode;
                        string errorMessageText;

                        // The outer catch covers reading the file (code itgenpmn008), and the
                        // inner try covers parsing and schema checks (code itgenpmn007, which
                        // includes the exception message).
                        try
                        {
                            string content = FileBasicUtility
                                .ReadAllTextFromFile(owner, executionOptions, filePath);

                            // Empty content gets its own code, itgenpmn015, and is not passed to
                            // the JSON parser.
                            if (String.IsNullOrEmpty(content))
                            {
                                postmanCollection = null;
                                errorMessageCode = "itgenpmn015";
                                errorMessageText = Helpers
                                  .Translations
                                  .GetTranslationOfKey(owner, executionOptions, "fenladex_postman_empty_file");
                            }
                            else
                            {
                                try
                                {
                                    // Newtonsoft returns null for JSON text that is just null, and
                                    // AssertCollection then reports that as itgenpmn012.
                                    postmanCollection = JsonConvert.DeserializeObject<PostmanCollection>(content);

                                    // On an accepted schema the out values are null, which marks
                                    // the entry as usable. On rejection the parsed collection is
                                    // still stored next to the error.
                                    AssertCollection(owner, executionOptions, postmanCollection, out errorMessageCode, out errorMessageText);
                                }
                                catch (Exception ex)
                                {
                                    postmanCollection = null;
                                    errorMessageCode = "itgenpmn007";
                                    errorMessageText = Helpers
                                        .Translations
                                        .GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_deserialize_json_par1")
                                        .FormatSafe(ex.Message);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            postmanCollection = null;
                            errorMessageCode = "itgenpmn008";
                            errorMessageText = Helpers
                                .Translations
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_read_file");
                        }

                        // The indexer overwrites an existing key, so a later duplicate replaces
                        // the earlier entry and does not throw.
                        collections[filePath] = (postmanCollection, errorMessageCode, errorMessageText);
                    }
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Processed {postmanHeadLines.Count:N0} URLs, or files with extension '{FileNameSearchPattern}' from {directories.Length:N0} directories.", "itgenpmn005", dataContainerAlias: DataContainerAlias, yieldedRows: postmanHeadLines.Count, providerName: Name);
            }

            string[] urls = fee;

            if (urls != null)
            {
                // Download the URLs and build collection.

                foreach (string url in urls)
                {
                    PostmanCollection postmanCollection;
                    string errorMessageCode;
                    string errorMessageText;

                    try
                    {
                        try
                        {
                            // Downloads the URL asking for JSON. It uses the predefined
                            // all-enabled one-day cache settings, merged with the execution
                            // options as a volatile cache, so an earlier response may be reused
                            // instead of a new request.
                            string content = GetInternal(owner, executionOptions, sqlExecutionStep, url, null, "application/json", null, null, null, PredefinedCacheSettings.AllEnabledMax1DaySettings.ClonePredefinedAndMerge(executionOptions, CacheType.Volatile), url, true, true, null, null, true, out var executionStatistics, out ODataErrorProcessingInstructions errorProcessingInstructions);

                            // Only non-empty content is parsed; an empty response is recorded as
                            // itgenpmn011.
                            if (!String.IsNullOrEmpty(content))
                            {
                                postmanCollection = JsonConvert.DeserializeObject<PostmanCollection>(content);

                                AssertCollection(owner, executionOptions, postmanCollection, out errorMessageCode, out errorMessageText);
                            }
                            else
                            {
                                postmanCollection = null;
                                errorMessageCode = "itgenpmn011";
                                errorMessageText = Helpers
                                    .Translations
                                    .GetTranslationOfKey(owner, executionOptions, "fenladex_postman_empty_response")
                                    .FormatSafe();
                            }
                        }
                        catch (ValidationException ex)
                        {
                            postmanCollection = null;
                            errorMessageCode = ex.MessageCode;
                            errorMessageText = ex.ErrorMessage;
                        }
                        catch (Exception ex)
                        {
                            postmanCollection = null;
                            errorMessageCode = "itgenpmn009";
                            errorMessageText = Helpers
                                .Translations
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_deserialize_json_par1")
                                .FormatSafe(ex.Message);
                        }
                    }
                    catch (ValidationException ex)
                    {
                        postmanCollection = null;
                        errorMessageCode = ex.MessageCode;
                        errorMessageText = ex.ErrorMessage;
                    }
                    catch (Exception)
                    {
                        postmanCollection = null;
                        errorMessageCode = "itgenpmn010";
                        errorMessageText = Helpers
                            .Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_download_file");
                    }

                    // URLs are added after files, so if a URL equals a file path, the URL's entry
                    // replaces the file's entry.
                    collections[url] = (postmanCollection, errorMessageCode, errorMessageText);
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Processed {urls.Length:N0} URLs.", "itgenpmn016", dataContainerAlias: DataContainerAlias, yieldedRows: postmanHeadLines.Count, providerName: Name);
            }

            // The cache is assigned only after both sources are processed, so a build that throws
            // part way leaves fef null and the next call starts over.
            fef = collections;
        }
    }

    /// <summary>
    /// Compares Info.Schema with exactly two accepted schema identifiers, for collection format
    /// v2.0.0 and v2.1.0, using case-sensitive string equality. A trailing slash or any other
    /// version counts as unknown. Returns true with both outs null, or false with both outs set
    /// (NotNullWhen(false)).
    /// </summary>
    private bool AssertCollection(GlobalState owner, ExecutionOptions executionOptions, PostmanCollection postmanCollection, [NotNullWhen(false)] out string errorMessageCode, [NotNullWhen(false)] out string errorMessageText)
    {
        bool result;

        if (postmanCollection != null)
        {
            // A missing Info object gives a null schema and so takes the default branch, like an
            // absent schema.
            switch (postmanCollection.Info?.Schema)
            {
                case "https://schema.getpostman.com/json/collection/v2.0.0/collection.json":
                case "https://schema.getpostman.com/json/collection/v2.1.0/collection.json":
                    result = true;
                    errorMessageCode = null;
                    errorMessageText = null;
                    break;
                default:
                    result = false;

                    // A non-empty but unrecognised schema is quoted in the message (itgenpmn014).
                    // Null or empty gives itgenpmn013.
                    if (!String.IsNullOrEmpty(postmanCollection.Info?.Schema))
                    {
                        errorMessageCode = "itgenpmn014";
                        errorMessageText = $"Unknown schema '{postmanCollection.Info.Schema}'.";
                    }
                    else
                    {
                        errorMessageCode = "itgenpmn013";
                        errorMessageText = "No schema defined.";
                    }
                    break;
            }
        }
        else
        {
            // A null collection, for example from JSON text that is just null, is reported as
            // itgenpmn012.
            result = false;
            errorMessageCode = "itgenpmn012";
            errorMessageText = "Collection is empty.";
        }

        return result;
    }

    /// <summary>
    /// Fetch all rows. This function will be overloaded by dedicated subclasses and must *not* be wrapped in parallel invocations.
    /// </summary>
    /// <param name="owner">
    /// System context object.
    /// </param>
    /// <param name="executionOptions">
    /// Execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// Step in possibly parallel executing block.
    /// </param>
    /// <param name="entityFields">
    /// Referenced columns in the query for this table.
    /// </param>
    /// <param name="queryObject">
    /// Filters on the query.
    /// </param>
    /// <param name="parameters">
    /// Table function parameters.
    /// </param>
    /// <param name="fetchSingle">
    /// <c>True</c> when only a single row should be returned as early as possible.
    /// </param>
    /// <param name="fetchCountFirst">
    /// Should a count(*) be executed upfront.
    /// </param>
    /// <param name="pagingSteps">
    /// Number of rows to be processed per step.
    /// </param>
    /// <param name="fetchCount">
    /// Should a total count of records be included in the returned rows?
    /// </param>
    /// <returns>
    /// Processing status and yielded rows.
    /// </returns>
    protected override (ActionResultStatus ActionResultStatus, YieldedResultSet YieldedResultSet)
        FetchYieldUnfilteredInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameters,
            bool fetchSingle,
            bool fetchCountFirst,
            int pagingSteps,
            bool fetchCount)
    {
        // Table definitions come from the container metadata, looked up by the query's full
        // qualified name. An unknown name goes straight to the base provider.
        IDataContainerMetadata iMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        ObjectDefinition objectDefinition = iMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.FullQualifiedName);
        if (objectDefinition == null)
        {
            return base.FetchYieldUnfilteredInternal(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                queryObject,
                parameters,
                fetchSingle,
                fetchCountFirst,
                pagingSteps,
                fetchCount
                );
        }

        // The definition's columns become the result set's fields, so each row builder's output
        // must follow that column layout.
        DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // Required table parameters are checked before any rows are built, so a missing parameter
        // fails before any collection data is read.
        CheckRequiredTableParameter(owner, executionOptions, objectDefinition, parameters);

        string schemaName = objectDefinition.SchemaName;
        string tableName = objectDefinition.TableName;

        // Dispatch uses exact, case-sensitive matches on the schema and table names. A table in
        // the Postman schema with no matching case still reaches the base call at the end.
        if (schemaName == "Postman")
        {
            switch (tableName)
            {
                case "Collections":
                    // Each case returns status Full with every row from its builder. The
                    // fetchSingle, fetchCountFirst, pagingSteps and fetchCount arguments go only
                    // to the base fallback. A new table needs both an object definition and a case
                    // here.
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetCollectionSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "AuthProperties":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetCollectionAuthPropertiesSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "Variables":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetCollectionVariableSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ProtocolProfileBehaviors":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetCollectionProtocolProfileBehaviorSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "Events":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetCollectionEventSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "EventExecs":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetCollectionEventExecSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemGroups":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemGroupSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemGroupAuthProperties":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemGroupAuthPropertiesSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemGroupVariables":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemGroupVariableSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemGroupProtocolProfileBehaviors":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemGroupProtocolProfileBehaviorSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemGroupEvents":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemGroupEventSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemGroupEventExecs":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemGroupEventExecSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "Items":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemVariables":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemVariableSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemProtocolProfileBehaviors":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemProtocolProfileBehaviorSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemEvents":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemEventSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ItemEventExecs":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetItemEventExecSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "RequestAuthProperties":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetRequestAuthPropertiesSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "RequestCertificateMatches":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetRequestCertificateMatchSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "RequestHeaders":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetRequestHeaderSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "Responses":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetResponseSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ResponseHeaders":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetResponseHeaderSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));

                case "ResponseCookies":
                    return (
                        ActionResultStatus.Full,
                        ReturnCollectionices(
                            owner,
                            executionOptions,
                            fields,
                            GetResponseCookieSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)
                        ));
            }
        }

        // Handles any Postman-schema table without a case above, and any other schema.
        return base.FetchYieldUnfilteredInternal(
            owner,
            executionOptions,
            sqlExecutionStep,
            entityFields,
            queryObject,
            parameters,
            fetchSingle,
            fetchCountFirst,
            pagingSteps,
            fetchCount
            );
    }

    /// <summary>
    /// Packs one row source into a result set with a single partition named "DEFAULT". It uses the
    /// provider's page size, its data container ID and its abbreviation "pmn".
    /// </summary>
    private YieldedResultSet ReturnCollectionices(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumnDefinitionCollection fields,
        IEnumerable<ISparseArray> sparseArrays)
    {
        // Only the first value of the pair, the worker limit, is used; the second is discarded.
        var (maximumWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

        // The worker limit is passed to the result set, but all rows still sit in the one
        // partition built below.
        YieldedResultSet yieldSet = new YieldedResultSet(owner, executionOptions, this.Manager, PageSize, maximumWorkers);
        yieldSet.Fields = fields;
        // The sparse arrays are handed to the partition as they are and are not enumerated here,
        // so any row building they defer happens when the partition is read.
        yieldSet.Data =
              new PartitionData[]
              {
                  new PartitionData(
                      owner,
                      executionOptions,
                      this.DataContainerId,
                      Abbreviation,
                      "DEFAULT",
                      this,

                      sparseArrays
                      )
              };
        return yieldSet;
    }
}
