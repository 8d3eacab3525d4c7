/*
 * Configures a Postman-based provider: it checks and stores lists of source directories and URLs,
 * loads Postman collection JSON from them into a cache, publishes those settings as provider
 * attributes, describes the provider, and sets user details after a connection opens. The
 * directory, URL and search-pattern setters each clear the cache, so the next LoadCollections call
 * reads every source again. LoadCollections builds one dictionary keyed by file path or URL. Each
 * entry holds the parsed collection plus an error code and text, so a failing source is recorded
 * and does not stop the others. ValidateCollection decides which schema versions are accepted.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using Newtonsoft.Json;
using NJsonSchema;
using NSwag;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.Json;
using Encoding = System.Text.Encoding;
using System.IO.Compression;

namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider : HttpBasedProvider
{
  /// <summary>
  /// Every entry of a non-empty list is checked before the list is stored. The caller needs a
  /// licence that allows OS access, and each name must be a valid path to an existing directory. A
  /// failing check throws a ValidationException, and the offending name is attached to the
  /// exception's data before it is rethrown.
  /// </summary>
  private void SetDirectories(GlobalState     owner,
                              ExecutionOptions executionOptions,
                              String[]         value)

  {
    // A null or empty list skips both the licence check and the per-entry checks, so clearing the
    // directory list is never refused.
    if (value is not null && value.Any())
    {
      // The licence is checked once for the whole list, before any directory is looked at, so one
      // refusal covers all entries.
      if (!LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpmn006", "Not allowed to set directory list on server products.");
      }

      foreach (var directoryName in value)
      {
        // The try wraps both checks so that whichever exception is raised carries the directory
        // name that caused it.
        try
        {
          if (!FileBasicUtility.CanBeValidPathName(owner, executionOptions, directoryName))
          {
            throw new ValidationException(owner                                                                                  , executionOptions,
                                          "itgenpmn003",
                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf003_user_message"    ),
                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf003_hint"            ),
                                          null                                                                                           ,
                                          directoryName);
          }

          // Existence is checked only at set time; a directory removed later only matters when
          // LoadCollections lists its files.
          if (!Directory.Exists(directoryName))
          {
            throw new ValidationException(owner, executionOptions,
                                          "itgenpmn004",
                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf001_user_message_par1").FormatSafe(directoryName),
                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xpf001_hint"           ),
                                          null,
                                          directoryName);
          }
        }
        catch (Exception exception)
        {
          // The rethrow keeps the original stack trace, and the data key lets callers report which
          // directory failed.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postman-directory-name", directoryName);

          throw;
        }
      }
    }

    // The list is stored only after all entries pass, so a rejected list leaves the previous list
    // and cache as they were.
    secondaryNames = value;

    // Clearing the cache makes the next LoadCollections scan the new directories instead of
    // returning stale entries.
    ResetCollections();
  }


  /// <summary>
  /// Gives null when no directory list is set; otherwise the names are sorted and joined with ", ",
  /// so { "b", "a" } yields "a, b".
  /// </summary>
  private string? DirectoriesText
  {
    get
    {
      if (secondaryNames == null)
      {
        return null;
      }

      // Sorting a clone keeps the stored order that LoadCollections iterates unchanged.
      var sorted = (String[]) secondaryNames.Clone();

      Array.Sort(sorted);

      return StringifyFormat.JoinNull(", ", sorted);
    }
  }

  public string? DefaultExtension => "*.json";

  /// <summary>
  /// Backed by catalogName; setting it clears the cache because the pattern decides which files
  /// LoadCollections reads. A null pattern makes LoadCollections match every file with "*".
  /// </summary>
  public String? FileNameSearchPattern
  {
    get => catalogName;
    private set
    {
      catalogName = value;

      ResetCollections();
    }
  }

  /// <summary>
  /// Same flow as SetDirectories, but there is no licence check, and each entry only has to pass
  /// HttpHelper.IsStringUrl. Nothing is downloaded here, so reachability is first tested in
  /// LoadCollections. A rejected URL raises a DraritixSqlException carrying the URL in its data.
  /// </summary>
  private void SetUrls(GlobalState     owner,
                       ExecutionOptions executionOptions,
                       String[]?        value)

  {
    if (value is not null && value.Any())
    {
      foreach (var url in value)
      {
        try
        {
          if (!HttpHelper.IsStringUrl(owner, executionOptions, url))
          {
            throw new DraritixSqlException(owner, executionOptions,
                                            "itgenpmn017",
                                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_url_invalid_dot"),
                                            null,
                                            null,
                                            url);
          }
        }
        catch (Exception exception)
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postman-url-name", url);

          throw;
        }
      }
    }

    // Stored only after every URL passes, then the cache is cleared so the new list is used on the
    // next load.
    tertiaryNames = value;

    ResetCollections();
  }

  /// <summary>
  /// Null when no URL list is set; otherwise a sorted copy joined with ", ", leaving the stored
  /// order untouched.
  /// </summary>
  private string? UrlsText
  {
    get
    {
      if (tertiaryNames == null)
      {
        return null;
      }

      var sorted = (String[])tertiaryNames.Clone();

      Array.Sort(sorted);

      return StringifyFormat.JoinNull(", ", sorted);
    }
  }

  /// <summary>
  /// This is the only place the cache is invalidated; rebuilding is deferred until LoadCollections
  /// is next called.
  /// </summary>
  private void ResetCollections()
  {
    collectionCache = null;
  }

  /// <summary>
  /// Builds the cache lazily, at most once per reset; the MemberNotNull attribute tells callers
  /// collectionCache is non-null afterwards. Directory files are read first, then URLs are
  /// downloaded. Each source becomes one entry of collection, error code and error text, with null
  /// codes for a valid collection.
  /// </summary>
  [MemberNotNull(nameof(collectionCache))]
  void LoadCollections(GlobalState     owner,
                       ExecutionOptions executionOptions,
                       SqlExecutionStep sqlExecutionStep)
  {
    // An existing cache is returned as is until a setter calls ResetCollections.
    if (collectionCache is not null)
    {
      return;
    }

    // The dictionary is created before any source is read, and entries are added as each file or
    // URL is processed.
    collectionCache = new Dictionary<String, (PostmanCollection?, String?, String?)>();

    var directoryNames = secondaryNames;

    var locationsProcessed = new List<(String, string?)>();

    if (directoryNames is not null)
    {
      // Without a search pattern every file in the directories is considered.
      var searchPatternInUse = FileNameSearchPattern ?? "*";

      foreach (var directoryName in directoryNames)
      {
        // SearchOption.AllDirectories makes the listing recurse into subdirectories of each
        // configured directory.
        foreach (var file in FileBasicUtility.GetDirectoryFiles(owner                           , executionOptions,
                                                                directoryName                   , searchPatternInUse,
                                                                SearchOption.AllDirectories     , false             ,
                                                                true))
        {
          String?           errorMessageCode;
          String?           errorMessageText;
          PostmanCollection? collection;

          // The outer try covers reading the file; a read failure is recorded as itgenpmn008
          // without an exception message.
          try
          {
            var collectionPackageData = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions,
                                                                          file                       ,
                                                                          FileShare.Read             );

            // An empty file is recorded as itgenpmn015 and is not passed to the JSON parser.
            if (String.IsNullOrEmpty(collectionPackageData))
            {
              collection       = null;
              errorMessageCode = "itgenpmn015";
              errorMessageText = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_empty_file");
            }
            else
            {
              try
              {
                // JSON text of null deserializes to a null collection, which ValidateCollection
                // then reports as itgenpmn012.
                collection = JsonConvert.DeserializeObject<PostmanCollection>(collectionPackageData, BasicJsonUtility.DefaultJsonSerializerSettings);

                // The boolean result is not used; the out parameters carry the outcome. The parsed
                // collection is stored even when its schema is rejected, next to the error code.
                ValidateCollection(owner,
                                   executionOptions,
                                   collection!,
                                   out errorMessageCode,
                                   out errorMessageText);
              }
              catch (Exception exception)
              {
                // A parse failure is recorded as itgenpmn007 with the parser's message; the JSON,
                // cut to 4096 characters, is added to the exception data.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postman-json", collectionPackageData?.CutOutWithEllipsis(4096));

                collection       = null;
                errorMessageCode = "itgenpmn007";
                errorMessageText = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_deserialize_json_par1")
                                               .FormatSafe(exception.Message);
              }
            }
          }
          catch (Exception)
          {
            collection       = null;
            errorMessageCode = "itgenpmn008";
            errorMessageText = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_read_file");
          }

          // The indexer overwrites any earlier entry, so a file reached through two overlapping
          // directories ends up stored once.
          collectionCache[file] = (collection, errorMessageCode, errorMessageText);
        }
      }

      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Processed {locationsProcessed.Count:N0} URLs, or files with extension '{FileNameSearchPattern}' from {directoryNames.Length:N0} directories.",
                               "itgenpmn005",
                               providerName: Name,
                               dataContainerAlias:DataContainerAlias,
                               quantity: locationsProcessed.Count);
    }


    // URLs are processed after the directories, into the same dictionary, so the file path and URL
    // keys share one lookup.
    var urls = tertiaryNames;

    if (urls is not null)
    {
      foreach (var url in urls)
      {
        String?           errorMessageCode;
        String?           errorMessageText;
        PostmanCollection? collection;

        try
        {
          try
          {
            // The download asks for application/json and uses a response cache built from the
            // predefined one-day settings, merged as a temporary cache with the provider's
            // IsPublicDataSource value.
            var collectionPackageData =
            HttpWorker.GetInternal(owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    this,
                                    url,
                                    null,
                                    "application/json",
                                    null               ,
                                    null               ,
                                    null               ,
                                    PredefinedCacheSettings.AllUserEnabledMax1DaySettings
                                                          .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource),
                                    url,
                                    true               ,
                                    true               ,
                                    null               ,
                                    DataContainerAlias ,
                                    null,
                                    true,
                                    out _              ,
                                    out _              ,
                                    null               ,
                                    false);

            // A non-empty response is parsed and validated the same way as a file's content.
            if (!String.IsNullOrEmpty(collectionPackageData))
            {
              collection = JsonConvert.DeserializeObject<PostmanCollection>(collectionPackageData, BasicJsonUtility.DefaultJsonSerializerSettings);

              ValidateCollection(owner,
                                 executionOptions,
                                 collection!,
                                 out errorMessageCode,
                                 out errorMessageText);
            }
            else
            {
              // An empty response is recorded as itgenpmn011.
              collection       = null;
              errorMessageCode = "itgenpmn011";
              errorMessageText = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_empty_response").FormatSafe();
            }
          }
          catch (ValidationException se)
          {
            collection       = null;
            errorMessageCode = se.MessageCode;
            errorMessageText = se.ErrorMessage;
          }
          catch (Exception exception)
          {
            collection       = null;
            errorMessageCode = "itgenpmn009";
            errorMessageText = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_deserialize_json_par1")
                                           .FormatSafe(exception.Message);
          }
        }
        catch (ValidationException se)
        {
          collection       = null;
          errorMessageCode = se.MessageCode;
          errorMessageText = se.ErrorMessage;
        }
        catch (Exception)
        {
          collection       = null;
          errorMessageCode = "itgenpmn010";
          errorMessageText = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_postman_could_not_download_file");
        }

        // Keyed by the URL exactly as configured, so two identical URLs produce one entry.
        collectionCache[url] = (collection, errorMessageCode, errorMessageText);
      }

      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Processed {urls.Length:N0} URLs.",
                               "itgenpmn016",
                               providerName: Name,
                               dataContainerAlias:DataContainerAlias,
                               quantity: locationsProcessed.Count);
    }
  }

  /// <summary>
  /// Checks whether the Postman collection uses a supported schema.
  /// </summary>
  private bool ValidateCollection(GlobalState         owner,
                                  ExecutionOptions    executionOptions,
                                  PostmanCollection?  collectionPackage,
                                 [NotNullWhen(false)] out String?         errorMessageCode,
                                 [NotNullWhen(false)] out String?         errorMessageText)
  {
    // The collection is valid only when its schema identifier matches one of two exact strings,
    // the v2.0.0 and v2.1.0 collection schemas. In that case the method returns true and both outs
    // are null. In every other case it returns false with both outs set, as the NotNullWhen
    // attributes state.
    if (collectionPackage is not null)
    {
      // The switch compares strings exactly, so an identifier with another version number or a
      // trailing change falls to the default branch and gets itgenpmn014.
      switch (collectionPackage.Info?.Schema)
      {
        case "https://schema.getpostman.com/json/collection/v2.0.0/collection.json":
          errorMessageCode = errorMessageText = null;

          return true;
        case "https://schema.getpostman.com/json/collection/v2.1.0/collection.json":
          errorMessageCode = errorMessageText = null;

          return true;
        default:
          // A missing Info, a null schema and an empty schema are all treated as undefined and get
          // itgenpmn013; only a non-empty unknown value is quoted in the message.
          if (!String.IsNullOrEmpty(collectionPackage.Info?.Schema))
          {
            errorMessageCode = "itgenpmn014";
            errorMessageText = $"Unknown schema '" + collectionPackage.Info.Schema + "'.";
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
      // A null collection, for example from JSON text of null, gets itgenpmn012.
      errorMessageCode = "itgenpmn012";
      errorMessageText = "Collection is empty.";
    }

    return false;
  }

  /// <summary>
  /// The database type is derived from the .NET type name through DotnetDataTypeToDatabaseDataType,
  /// and the column is added to the given object with the requested nullability and optional
  /// documentation.
  /// </summary>
  private void AddColumn(GlobalState         owner,
                         ExecutionOptions    executionOptions,
                         SqlExecutionStep    sqlExecutionStep,
                         ObjectDefinition    currentObject,
                         String              name,
                         String              dotNetPropertyType,
                         bool                isNullable,
                         string?             documentation = null)

  {
    var databasePropertyType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotNetPropertyType);

    currentObject.AddField(owner, executionOptions,
                           new DatabaseColumn(owner          , executionOptions,
                                              0              , name,
                                              dotNetPropertyType, databasePropertyType,
                                              nullable: isNullable, documentation: documentation));
  }

  /// <summary>
  /// Extends the base attribute list. The directory and extension attributes appear only when the
  /// licence allows OS access, which is the same condition SetDirectories enforces, while the URL
  /// attribute is always offered. Display orders 10, 20 and 30 fix their sequence.
  /// </summary>
  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    if (LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
    {
      // Marked as a directory list so the value is treated as several directory names rather than
      // one string.
      result.Add(owner, executionOptions, new ProviderAttribute<String>(owner                                          , executionOptions, sqlExecutionStep, typeof(PostmanProvider), "directories",
                                                                        "{res:fenladex_postman_directories}"        ,
                                                                        "{res:fenladex_provider_attribute_postman_directories_description}",
                                                                        null                                           ,
                                                                        (_          , _          , _           ) => null,
                                                                        GetSourceDirectories                       ,
                                                                        SetSourceDirectories                       ,
                                                                        true, true, true,
                                                                        valueKind: ProviderAttributeValueKind.DirectoryList,
                                                                        displayOrder: 10));
      // Unlike the other two attributes, this one supplies GetExtensionFilter in place of a
      // delegate that returns null.
      result.Add(owner, executionOptions, new ProviderAttribute<String>(owner                                          , executionOptions, sqlExecutionStep, typeof(PostmanProvider), "extension",
                                                                        "{res:fenladex_postman_file_extension}"     ,
                                                                        "{res:fenladex_provider_attribute_postman_extension_description}",
                                                                        null                                           ,
                                                                        GetExtensionFilter                         ,
                                                                        GetNameSearchPattern                       ,
                                                                        SetNameSearchPattern                       ,
                                                                        true, true, true,
                                                                        displayOrder: 20));
    }

    // Offered without the licence check, matching SetUrls, which has none; its value kind marks it
    // as a list of URLs.
    result.Add(owner, executionOptions, new ProviderAttribute<String>(owner                                     , executionOptions, sqlExecutionStep, typeof(PostmanProvider), "urls",
                                                                      "{res:fenladex_postman_urls}"            ,
                                                                      "{res:fenladex_provider_attribute_postman_urls_description}"        ,
                                                                      null                                      ,
                                                                      (_          , _          , _           ) => null,
                                                                      GetDirectoryFilter                    ,
                                                                      SetDirectoryFilter                    ,
                                                                      true, true, true,
                                                                      valueKind: ProviderAttributeValueKind.UrlList,
                                                                      displayOrder: 30));

    return result;
  }

  #region Provider description
  public override String    Name => "Postman";

  public override string DisplayName => "Postman";

  public override string ShortName => "pmn";

  public override string Abbreviation => "pmn";

  public override string Description => "{res:fenladex_postman_provider_description_text}";

  public override string Documentation => "https://www.postman.com";

  public override string? PlatformTechnicalDocumentationURL => "https://learning.postman.com/docs/introduction/overview/";

  public override string? PlatformTechnicalSupportEmailAddress => null;

  public override string? PlatformTechnicalSupportUrl => null;

  public override string? PlatformTechnicalSupportPhoneNumber => null;

  public override string? PlatformTechnicalSupportDiscordCommunity => null;

  public override string? PlatformFunctionalDocumentationURL => null;

  public override string? PlatformFunctionalSupportEmailAddress => null;

  public override string? PlatformFunctionalSupportUrl => null;

  public override string? PlatformFunctionalSupportPhoneNumber => null;

  public override string? PlatformFunctionalSupportDiscordCommunity => null;

  public override string? PlatformMarketplaceUrl => "https://www.postman.com/product/integrations/";

  public override String? DefaultUserLogonCode => null;

  public override String? DefaultPassword => null;

  public override Editability UserLogonCodeMode => Editability.Auto;

  public override Editability PasswordMode => Editability.Auto;

  public override Guid DefaultConnectionId => new ("36FDD3B2-F35C-43DA-8825-554859FFD406");

  public override string? UserLogOnCodeLabel => null;

  public override string? PasswordLabel => null;

  public override string? PasswordHint => null;

  public override string? IconResourceName16 => "postman_16.png";

  public override string? IconResourceName32 => "postman_32.png";

  public override String? UserLogonCodeHint => null;

  public override String? DocumentationURL => null;

  public override String? DownloadImplementationURL => null;

  public override Boolean IsProductionUseAllowed => true;

  /// <summary>
  /// False here; this value is also merged into the download cache settings used for URLs in
  /// LoadCollections.
  /// </summary>
  public override Boolean IsPublicDataSource => false;

  public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => DiscretionTypeAssessments;

  public override bool IsCommunityEdition => true;

  public override bool IsInfluencerMaximumNumberOfJoins => true;

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  public override int DiscoveryGroupSortingOrder => 3000;

  public override string? DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  public override string? DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  public override int DiscoveryDatabaseSortingOrder => 2222;

  #endregion // Provider description

  /// <summary>
  /// No state is set beyond the base class; the cache starts null, so the first LoadCollections
  /// call reads every source.
  /// </summary>
  public PostmanProvider([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [NotNull] SqlExecutionStep sqlExecutionStep ) : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  private readonly Object directoriesLock = new();
  private readonly Object domainsLock = new();

  /// <summary>
  /// Always returns null, whatever object definition is passed.
  /// </summary>
  public override string? GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
  {
    return null;
  }

  /// <summary>
  /// Core open of the client.
  /// </summary>
  /// <param name="executionOptions">ODBC executionOptions of this connection. Can be influenced by a session by connecting using the SSO Single Sign On provider.</param>
  /// <param name="sqlExecutionStep">Optional step in the parent execution tree.</param>
  /// <param name="context">Execution context, such as the DML.</param>
  protected override void OnAfterOpenInternal(GlobalState               owner,
                                              ExecutionOptions          executionOptions,
                                              SqlExecutionStep          sqlExecutionStep,
                                              String                    context)
  {
    // The base open runs first, and then the Postman-specific user details and data container ID
    // are set.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Postman provider.", "itgenpmn001");

    // The language is fixed to "en" and read back through GetUserLanguageCode when the user
    // information is built.
    SetUserLanguageCode(owner, executionOptions, "en");

    var userLogonCode = GetUserLogOnCode(owner, executionOptions);

    // An empty or missing logon code is replaced by "unknown", so the user information always has
    // a non-empty code.
    if (String.IsNullOrEmpty(userLogonCode))
    {
      userLogonCode = "unknown";
    }

    SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, null, userLogonCode, GetUserLanguageCode(owner, executionOptions)));

    // The ID is supplied as a lambda, so the logon code is read inside SetDataContainerId rather
    // than here; it has the form of that code followed by "@postman".
    SetDataContainerId(owner, executionOptions, () => $"{DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions)}@postman");

    var dataContainerId = DataContainerId;

    DraritixTrace.WriteLine(owner, executionOptions, $"Postman data container ID is '{dataContainerId}'.", "itgenpmn002");
  }
}
