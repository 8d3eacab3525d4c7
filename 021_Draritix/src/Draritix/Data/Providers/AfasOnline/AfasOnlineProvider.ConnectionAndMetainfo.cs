/*
 * Connects the provider to an AFAS Profit REST service with an XML token and reads the service's
 * login metadata and data pages. Requests are authenticated with a header built from the token
 * held in Password. After opening, OnAfterOpenInternal fetches 'metainfo' and 'profitversion' and
 * uses them to set the data container id, the logon code, the authorization group, the version and
 * the user information. GetResultCacheId makes the cache ids of those metadata calls depend on the
 * token, so each token gets its own cached answers. GetAndReadTextFromServiceResponse fetches one
 * page as XML or JSON and turns it into rows. It maps HTTP 403 to a validation error and tags any
 * failure with URL, path and partition details before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json.Linq;

using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.AfasOnline;

/// <summary>
/// Driver for AFAS online (<see href="https://www.afas.nl/cloud" />).
/// </summary>
public partial class AfasOnlineProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <summary>
  /// Connects the prepared request with prepared information.
  /// </summary>
  /// <param name="owner">State of execution.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="sqlExecutionStep">Step of execution.</param>
  /// <param name="request">Request to authenticate.</param>
  protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
  {
    // https://help.afas.nl/help/NL/SE/App_Connector_Auth_Token.htm

    if (string.IsNullOrEmpty(Password))
    {
      // The empty check comes first, so the StartsWith and EndsWith checks below never run on a
      // null or empty token.
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenaoe011",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe011_user_message"));
    }

    // The token must be the whole XML envelope. A bare data value or a pasted fragment fails here
    // with itgenaoe018 and a hint, before any request is sent.
    if (!Password.StartsWith("<token><version>"))
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenaoe018",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe018_user_message"),
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe018_hint"));
    }

    // The closing check is separate from the opening one, so a token cut off at its end gets its
    // own message, itgenaoe019.
    if (!Password.EndsWith("</data></token>"))
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenaoe019",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe019_user_message"),
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe019_hint"));
    }

    // The entire token, envelope included, is encoded as UTF-8 without a byte order mark and then
    // as Base64. A byte order mark would add bytes and change the encoded value.
    var encodedString = Encryption.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(Password));
    // The header value is the scheme word AfasToken, one space, then the Base64 text.
    request.Headers.Add(HeaderNames.Authorization, $"AfasToken {encodedString}");
  }

  /// <summary>
  /// Throws itgenaoe070 when looking up "getConnectors" in the metainfo answer gives null. If the
  /// entry is present, its content is not inspected. The English text is the default used when the
  /// translation key has no translation.
  /// </summary>
  private static void EnsureConnectorsListed(GlobalState owner, ExecutionOptions executionOptions, JsonValueRef metaInfo)
  {
    // Document location ...\Profit\Intern\Outlook\OL_App_Connector_REST_API_Documentatie_NL.doc

    var getConnectors = metaInfo["getConnectors"];

    if (getConnectors is null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenaoe070",
        TranslationsUtility.GetTranslationOfKeyWithDefault(
          owner,
          executionOptions,
          "fenladex_aoe070_msg",
          "The answer of AFAS Profit to 'metainfo' does not list the GetConnectors."));
    }
  }

  /// <summary>
  /// Starts from the base cache id. Only for calls named exactly "MetaInfo" (an ordinal,
  /// case-sensitive comparison) does it append a shortened checksum of the token's data part.
  /// Metadata cached for one token is then not found under another token's id, and the token itself
  /// stays out of the id. Both the metainfo and the profitversion requests pass this name.
  /// </summary>
  protected override string GetResultCacheId(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    CacheSettings cacheSettings,
    string absoluteUrl,
    ObjectDefinition objectDefinition,
    string partitionCode,
    string dataContainerId,
    string prefix,
    string postfix,
    string callSafeNameOverrule,
    string originalAbsoluteUrl,
    bool eatIdenticalPrefixes)
  {
    var safeCacheId = base.GetResultCacheId(
      owner,
      executionOptions,
      sqlExecutionStep,
      cacheSettings,
      absoluteUrl,
      objectDefinition,
      partitionCode,
      dataContainerId,
      prefix,
      postfix,
      callSafeNameOverrule,
      originalAbsoluteUrl,
      eatIdenticalPrefixes);

    // For "metainfo".
    string result;

    // For anonymizing API key, checksum must be included instead.

    if (string.Equals("MetaInfo", callSafeNameOverrule))
    {
      // Without a token no per-token suffix can be formed, so the call stops with system exception
      // itgenaoe041.
      if (string.IsNullOrEmpty(Password))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenaoe041", "Missing API key");
      }

      // Only the text between <data> and </data> is taken, so the fixed envelope text does not
      // enter the checksum.
      var loginInfo = ExtractDataFromToken(owner, executionOptions, Password);

      var loginInfoChecksum = Encryption.DetermineChecksum(owner, executionOptions, loginInfo.CutOutWithEllipsis(10));

      // For example, a base id "x" becomes "x" followed by the checksum as shortened by
      // CutOutWithEllipsis(10).
      result = safeCacheId + loginInfoChecksum.CutOutWithEllipsis(10);
    }
    else
    {
      // Every other call name keeps the base id unchanged.
      result = safeCacheId;
    }

    return result;
  }

  /// <summary>
  /// Wraps the metaInfoCache field. In this file it is assigned only after a non-null metainfo
  /// answer in OnAfterOpenInternal.
  /// </summary>
  private Metainfo.RootObject MetaInfo
  {
    get => metaInfoCache;
    set => metaInfoCache = value;
  }

  /// <summary>
  /// Metainfo is fetched first because the container id, the application name and the group all
  /// come from it. Then come the version, the language and the user information. A missing
  /// application name or group aborts the open with a validation error. A null answer ends in an
  /// authentication exception.
  /// </summary>
  protected override void OnAfterOpenInternal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string context)
  {
    // The base open runs first, so the connection is ready before the metainfo request is sent.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    // Source: "CRD_NL_AppConnector_Concept_handleiding_versie_1.pdf".

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Retrieve post login info on AfasOnline provider.",
      "itgenaoe030");

    ParameterList parameters = null;
    QueryObject queryObject = null;

    Metainfo.RootObject metaInfo;

    try
    {
      // The metadata cache settings are merged into a temporary cache. The "MetaInfo" call name
      // makes GetResultCacheId add the token checksum to the cache id.
      var getAndDeserializeJson = GetAndDeserializeJson<Metainfo.RootObject>(
        owner,
        executionOptions,
        sqlExecutionStep,
        "metainfo",
        null,
        queryObject,
        null,
        GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(
          owner,
          executionOptions,
          CacheType.Temporary,
          IsPublicDataSource),
        true,
        false,
        parameters,
        out var executionStatistics,
        "MetaInfo");

      metaInfo = getAndDeserializeJson;
    }
    catch (ValidationException exception) when (exception.MessageCode == "itgenoda220")
    {
      // Exceptions with code itgenoda220 pass through unwrapped, so their own code and message
      // reach the user instead of the generic itgenaoe058.
      throw;
    }
    catch (Exception exception)
    {
      // The path is recorded on the original exception, which then travels as the inner exception
      // of the wrapper thrown below.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-afas-get-metadata-path", "metainfo");

      throw new ValidationException(
        owner,
        executionOptions,
        "itgenaoe058",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe058_msg"),
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe058_hint")
                   .FormatSafe("metainfo"),
        null,
        null,
        exception);
    }

    // A null answer skips all setup and falls through to the authentication exception at the end
    // of the method.
    if (metaInfo != null)
    {
      MetaInfo = metaInfo;

      var dataContainerIdBuilder = new StringBuilder(240);

      switch (SubscriptionNumber)
      {
        // Only for this subscription number the configured base URL is not used. The host is built
        // from fixed text plus the first four lowercase characters of the password checksum.
        case 87793:

          // Generate the parts of the ISV endpoint, for example:
          //
          // https://87793.rest.fhris-1234-clientnaam.afas.online/ProfitRestServices/connectors

          var checksum = Encryption.DetermineChecksum(owner, executionOptions, Password) ?? "undetermined";

          dataContainerIdBuilder.Append("https://87793.rest.fhris-");
          // If no checksum can be determined, the text "undetermined" is used, so "unde" ends up
          // in the host.
          dataContainerIdBuilder.Append(checksum.Substring(0, 4).ToLower());
          dataContainerIdBuilder.Append("-afas.online/profitrestservices");
          break;

        default:

          // Data container ID.

          dataContainerIdBuilder.Append(GetApiBaseUrlTrimSlash(owner, executionOptions, null));
          // Every other subscription starts from the configured API base URL without its trailing
          // slash, so the '/' appended next is not doubled.
          break;
      }

      // Env. group code.

      dataContainerIdBuilder.Append('/');

      if (metaInfo.Info != null && !string.IsNullOrEmpty(metaInfo.Info.EnvironmentId))
      {
        dataContainerIdBuilder.Append(metaInfo.Info.EnvironmentId);
      }
      else
      {
        // The fallback id is derived from the token, so a token is required; without one the open
        // stops with itgenaoe040.
        if (string.IsNullOrEmpty(Password))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenaoe040", "Missing API key");
        }

        // For "t-<first 8 chars auth token SHA1>", see "CRD_NL_AppConnector_Concept_handleiding_versie_1.pdf"

        dataContainerIdBuilder.Append("t-");

        // For example, a checksum starting "a1b2c3d4e5" gives the suffix "t-a1b2c3d4". Substring
        // needs at least eight characters of checksum.
        var shortAuthenticationToken = Encryption
                                       .DetermineChecksum(owner, executionOptions, Password)
                                       .Substring(0, 8);

        dataContainerIdBuilder.Append(shortAuthenticationToken);
      }

      // The id is handed over as a delegate. Nothing is appended to the builder after this point.
      SetDataContainerId(
        owner,
        executionOptions,
        () => dataContainerIdBuilder.ToString());

      // Application name.

      if (metaInfo.Info == null || string.IsNullOrEmpty(metaInfo.Info.ApplicationName))
      {
        // Raised when Info is absent or has no application name. Passing this check guarantees
        // metaInfo.Info is non-null for the steps below, which read it without checking.
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenaoe024",
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe024_user_message"),
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe024_hint"));
      }
      else
      {
        // The application name becomes the logon code and later appears in the final trace and as
        // its user name.
        UserLogonCode = metaInfo.Info.ApplicationName;
      }

      // Role ID.

      if (string.IsNullOrEmpty(metaInfo.Info.Group))
      {
        // An empty group stops the open with itgenaoe025, because the role description and the
        // authorization group are taken from it.
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenaoe025",
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe025_user_message"),
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe025_hint"));
      }
      else
      {
        // The group from metainfo is kept beside the token, which every later request still sends.
        authorizationGroup = metaInfo.Info.Group;
      }

      //
      // Fill in remaining properties.
      //

      var roleDescription = GetUserLogOnCode(owner, executionOptions);

      // A configured logon code is preferred. Otherwise the code is parsed out of the group
      // description with ExtractUserLogOnCode.
      if (string.IsNullOrEmpty(roleDescription))
      {
        roleDescription = ExtractUserLogOnCode(metaInfo.Info.Group);
      }

      if (!string.IsNullOrEmpty(roleDescription))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"User: logon code '{roleDescription}'.",
          "itgenaoe031");
      }
      else
      {
        // The fallback "unknown" means the role description passed to UserInformation below is
        // never empty.
        roleDescription = "unknown";
      }

      //
      // Obtain version first. This information is essential to deal with AFAS'
      // constant change.
      //

      var profitVersion = GetProfitVersion(
        owner,
        executionOptions,
        sqlExecutionStep);

      // An empty version, for example when the 'profitversion' call failed, leaves the database
      // version unset instead of failing the open.
      if (!string.IsNullOrEmpty(profitVersion))
      {
        SetDatabaseVersion(owner, executionOptions, $"AFAS Profit {profitVersion}");
        SetDatabaseVersionNumber(owner, executionOptions, profitVersion);
      }

      // Setup culture.

      SetUserLanguageCode(owner, executionOptions, "nl");

      if (string.IsNullOrEmpty(roleDescription))
      {
        roleDescription = GetUserLogOnCode(owner, executionOptions);
      }

      // The configured logon code is used if there is one, else the role description. CompanyId is
      // the metainfo environment id, which may be empty when the "t-" fallback built the container
      // id.
      var userInformation = new UserInformation(
        owner,
        executionOptions,
        GetUserLogOnCode(owner, executionOptions) ?? roleDescription,
        roleDescription,
        GetUserLanguageCode(owner, executionOptions))
      {
        CompanyId = metaInfo.Info.EnvironmentId,
        CompanyName = SubscriptionOwnerId
      };

      SetUserInformation(
        owner,
        executionOptions,
        userInformation);

      //
      // Log final information.
      //

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Data container ID is '{DataContainerId}', app is '{UserLogonCode}', group is '{authorizationGroup}'.",
        "itgenaoe032",
        userName: UserLogonCode);

      // The successful path ends here. Only a null metainfo answer reaches the exception below.
      return;
    }

    // Reported as authentication failure itgenaoe002, since no usable login metadata was returned.
    throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenaoe002", null, null, null, null, null, null);
  }

  /// <summary>
  /// Extracts the user logon code from the full group description.
  /// </summary>
  /// <param name="fullDescription">Full description.</param>
  /// <returns>Logon code or <code>null</code>.</returns>
  internal static string ExtractUserLogOnCode(
    string fullDescription)
  {
    // A null or empty description gives null without running the pattern.
    if (string.IsNullOrEmpty(fullDescription))
    {
      return null;
    }

    // The userCodePattern field must define a named group "user". On a match, that group's text is
    // returned; if the group took no part in the match, its Value is an empty string.
    var match = userCodePattern.Match(fullDescription);

    if (!match.Success)
    {
      return null;
    }

    return match.Groups["user"].Value;
  }

  /// <summary>
  /// Determines the environment type from the group from the metadata.
  /// </summary>
  /// <param name="envTypeCode">Environment type from metadata, for example "TST".</param>
  /// <returns>Normalized value, for example TestEnvironmentType.</returns>
  internal static string DetermineEnvironmentType(
    string envTypeCode)
  {
    if (string.IsNullOrEmpty(envTypeCode))
    {
      return null;
    }

    // Only the first character counts, compared case-insensitively. For example, "TST" gives 'T'
    // and so TestEnvironmentType, and "ont" gives production. Any other letter gives null.
    return char.ToUpperInvariant(envTypeCode[0]) switch
    {
      'O' => ProductionEnvironmentType,
      'T' => TestEnvironmentType,
      'A' => AcceptanceEnvironmentType,
      'C' => CourseEnvironmentType,
      _ => null
    };
  }

  /// <summary>
  /// Uses the same temporary metadata cache and the same "MetaInfo" call name as the metainfo
  /// request. Any failure is logged as a warning and gives null, so the open continues without a
  /// version.
  /// </summary>
  private string GetProfitVersion(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    try
    {
      var profitversion =
        GetAndDeserializeJson<ProfitVersion>(
          owner,
          executionOptions,
          sqlExecutionStep,
          "profitversion",
          null,
          null,
          null,
          GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(
            owner,
            executionOptions,
            CacheType.Temporary,
            IsPublicDataSource),
          true,
          false,
          null,
          out var executionStatistics,
          "MetaInfo");
      // A null answer or a missing Version field both give null.
      return profitversion?.Version;
    }
    catch (Exception x)
    {
      // Some users may not be permitted to execute "profitversion": ignore error.

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The Profit version could not be retrieved through 'profitversion': {x.Message}",
        "itgenaoe060",
        LoggingLevel.Warning);
      return null;
    }
  }

  /// <summary>
  /// For example,
  /// "&lt;token&gt;&lt;version&gt;1&lt;/version&gt;&lt;data&gt;ABC&lt;/data&gt;&lt;/token&gt;"
  /// gives "ABC". Null in gives null out. Non-null input still gives null when either tag is
  /// missing.
  /// </summary>
  [return: NotNullIfNotNull(nameof(tokenWithXml))]
  private string ExtractDataFromToken(GlobalState owner, ExecutionOptions executionOptions, string tokenWithXml)
  {
    if (!string.IsNullOrEmpty(tokenWithXml))
    {
      // The first "<data>" opens the value and the last "</data>" closes it, so any tags between
      // them stay in the result.
      var start = tokenWithXml.IndexOf("<data>");

      if (start == -1)
      {
        return null;
      }

      var end = tokenWithXml.LastIndexOf("</data>");

      if (end == -1)
      {
        return null;
      }

      // The length is end minus start minus six, the length of "<data>". For the example above,
      // start 27 and end 36 give length 3.
      return tokenWithXml.Substring(
        start + "<data>".Length,
        end - start - "<data>".Length);
    }

    return null;
  }

  /// <summary>
  /// A token-specific translation key is returned for the invalid-password message instead of the
  /// generic one.
  /// </summary>
  protected override string GetInvalidPasswordMessage() => "fenladex_incorrect_token";

  /// <summary>
  /// Fetches one page from url, turns it into rows, and returns whether any text came back together
  /// with that text. rowsRetrieved and pagesRetrieved are running totals across calls.
  /// </summary>
  protected override (bool, string) GetAndReadTextFromServiceResponse(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    List<NamedArray> rows,
    string basePath,
    List<JsonWalkInfo> allFieldTypes,
    string url,
    string partitionCode,
    ObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject,
    ParameterList parameters,
    ref int pagesRetrieved,
    ref long rowsRetrieved,
    AdditionalResultInformation additionalInfo,
    string callSafeNameOverrule,
    bool allowRetry,
    bool preventRetryOnAuthenticationFailure,
    HashSet<string> selectFields,
    out ExecutionStatistics executionStatistics,
    out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
    NamedArrayPool namedArrayPool)
  {
    var httpWorkerConfig = HttpWorkerConfig;

    string data;

    try
    {
      // Logs and errors use the overrule name when one is given, otherwise the object's fully
      // qualified name.
      var callSafeName = !string.IsNullOrEmpty(callSafeNameOverrule)
        ? callSafeNameOverrule
        : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      try
      {
        var start = DateTime.UtcNow;

        CacheSettings cacheSettings;

        // With the flag set, the file, image and subject connectors get the predefined permanent
        // all-user cache, merged into a temporary cache. Every other schema, and every call
        // without the flag, uses the execution options' cache settings.
        if (ForceCacheBinaryConnectorsIndefinitely)
        {
          switch (objectDefinition?.SchemaName)
          {
            case "FileConnector":
            case "ImageConnector":
            case "SubjectConnector":

              // Cache always effective (TryCacheThenServiceThenExit), no throttling and kept forever.

              cacheSettings = PredefinedCacheSettings.AllUserPermanentSettings
               .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
              break;

            default:

              cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                owner,
                executionOptions,
                IsPublicDataSource);
              break;
          }
        }
        else
        {
          cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(
            owner,
            executionOptions,
            IsPublicDataSource);
        }

        // A provider that returns XML takes the XML reader path. Otherwise the JSON path is taken,
        // which alone counts pages and logs page timing.
        if (ServiceReturnsXml)
        {
          var xmlDocument = GetAndDeserializeXml(
            owner,
            executionOptions,
            sqlExecutionStep,
            url,
            parameters,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            objectDefinition,
            queryObject,
            partitionCode,
            cacheSettings,
            allowRetry,
            preventRetryOnAuthenticationFailure,
            "application/xml",
            callSafeNameOverrule: callSafeNameOverrule);

          if (xmlDocument != null)
          {
            data = ReadDataFromXmlDocument(
              owner,
              executionOptions,
              sqlExecutionStep,
              xmlDocument, executionStatistics,
              basePath,
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              ref rowsRetrieved,
              additionalInfo,
              url,
              partitionCode,
              selectFields,
              namedArrayPool).Item2;
          }
          else
          {
            data = null;
          }
        }
        else
        {
          var token = GetAndDeserializeJsonPlace(
            owner,
            executionOptions,
            sqlExecutionStep,
            url,
            parameters,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            objectDefinition,
            queryObject,
            partitionCode,
            cacheSettings,
            allowRetry,
            preventRetryOnAuthenticationFailure,
            "application/json",
            callSafeNameOverrule);
          
          // The page counter is raised only here, on the JSON path, before the token is read into
          // rows.
          pagesRetrieved++;

          // The elapsed time covers the cache setup, the request and the deserialization, not the
          // reading of rows.
          var elapsed = DateTime.UtcNow - start;
          var elapsedMilliseconds = elapsed.TotalMilliseconds;

          // Partitioned calls log a separate message, itgenaoe052, that names the partition.
          if (string.IsNullOrEmpty(partitionCode))
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Retrieved page {pagesRetrieved:N0} in {elapsedMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
              "itgenaoe051",
              elapsedMilliseconds: elapsedMilliseconds,
              partitionCode: partitionCode,
              callSafeName: callSafeName,
              numberOfRows: pagesRetrieved);
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {elapsedMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
              "itgenaoe052",
              elapsedMilliseconds: elapsedMilliseconds,
              partitionCode: partitionCode,
              callSafeName: callSafeName,
              numberOfRows: pagesRetrieved);
          }

          if (token is not null)
          {
            // Only the text part of the reader's result is kept. The rows go into the rows list
            // and rowsRetrieved by reference.
            data = ReadDataFromJsonToken(
              owner,
              executionOptions,
              sqlExecutionStep,
              token,
              executionStatistics,
              basePath,
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              ref rowsRetrieved,
              additionalInfo,
              url,
              partitionCode,
              selectFields,
              callSafeNameOverrule,
              namedArrayPool).Item2;
          }
          else
          {
            data = null;
          }
        }

        // rowsRetrieved is cumulative, so this trace shows the running total after this page.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
          "itgenaoe053",
          partitionCode: partitionCode,
          callSafeName: callSafeName,
          numberOfRows: rowsRetrieved);
      }
      catch (DraritixHttpException draritixHttpException)
      {
        // When the transport failure cannot be translated, or has no status code, the original
        // exception is rethrown by the throw at the end.
        var translatedDraritixHttpException =
          HttpHelper.TryTranslateTransportFailure(owner, executionOptions, draritixHttpException);

        if (translatedDraritixHttpException != null)
        {
          if (translatedDraritixHttpException.StatusCode.HasValue)
          {
            switch (translatedDraritixHttpException.StatusCode.Value)
            {
              // A 403 becomes validation error itgenaoe054 with the URL in its data. Because it is
              // thrown inside the outer try, the outer catch enriches it as well.
              case HttpStatusCode.Forbidden:

                {
                  var validationException = new ValidationException(
                    owner,
                    executionOptions,
                    "itgenaoe054",
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda275_user_message"),
                    innerException: draritixHttpException,
                    partitionCode: partitionCode,
                    tableName: callSafeName);

                  validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-afas-url", url);

                  throw validationException;
                }

              default:
                // Any other status rethrows the original exception, not the translated one.
                throw;
            }
          }
        }

        throw;
      }
    }
    catch (Exception x)
    {
      // Base path, URL and call name are attached to whatever exception escapes, including the
      // itgenaoe054 error built above.
      x.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-afas-get-and-read-data-from-service-response-base-path",
        basePath);
      x.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-afas-get-and-read-data-from-service-response-url",
        url);
      x.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-afas-get-and-read-data-from-service-response-call-safe-name-overrule",
        callSafeNameOverrule);

      // The natural key and the partition properties are added too, so the failing slice of data
      // can be identified.
      AddNaturalKeyToException(owner, executionOptions, x, partitionCode, objectDefinition, queryObject, parameters);
      AddPartitionPropertiesToException(
        owner,
        executionOptions,
        sqlExecutionStep,
        x,
        partitionCode,
        objectDefinition,
        queryObject,
        parameters);

      // A bare throw keeps the original stack trace.
      throw;
    }

    // True only for non-empty text. A null answer or an empty result gives false with null or
    // empty text.
    return (!string.IsNullOrEmpty(data), data);
  }
}
