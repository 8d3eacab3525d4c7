using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Nextcloud;

/// <summary>
/// For access to Nextcloud.
/// </summary>
///
public partial class NextcloudProvider : SwaggerHttpProvider, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
{
    /// <summary>
    /// Reads the server capabilities and the enabled applications after successful connection.
    /// </summary>
    ///
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    ///
    /// <param name="sqlExecutionStep">Step in current statement being executed.</param>
    private void LoadServerInfo(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep)
    {
      JsonValueRef? capabilitiesToken =
        GetAndDeserializeJsonPlace(
          owner,
          executionOptions,
          sqlExecutionStep,
          CapabilitiesUrlPath,
          null,
          null,
          null,
          HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
            owner,
            executionOptions,
            IsPublicDataSource),
          false,
          false,
          null,
          out ExecutionStatistics capabilitiesStatistics,
          "capabilities")
        ?["ocs"]?["data"];

      // The null-propagating lookup yields null when the response, "ocs" or "data" is missing. All
      // these cases are refused with the same error.
      if (capabilitiesToken == null)
      {
        throw new
          DraritixSqlException(
            owner,
            executionOptions,
            "itgenncl008",
            String.Join(
              " ",
              ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_nextcloud_ncl008_msg"),
              ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_nextcloud_ncl008_cause"),
              ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_nextcloud_ncl008_2fa")),
            ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_nextcloud_ncl008_hint"));
      }

      ServerVersion = capabilitiesToken["version"]?["string"]?.ToObject<String>();

      Int32 major = capabilitiesToken["version"]?["major"]?.ToObject<Int32?>() ?? 0;

      // A missing major version counts as 0 and is refused like any version below 33. The message
      // shows the version string, or the major number when the server gave no string.
      if (major < 33)
      {
        throw new
          DraritixSqlException(
            owner,
            executionOptions,
            "itgenncl009",
            StringifyFormat.FormatSafe(
              ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_ncl009_msg_par2"),
              ServerVersion ?? major.ToString(CultureInfo.InvariantCulture),
              33.ToString(CultureInfo.InvariantCulture)));
      }

      // Read (and cache) the set of enabled applications.

      HashSet<String> applications =
        new HashSet<String>(StringComparer.OrdinalIgnoreCase);

      // We don't want to refuse an already working connection here;
      // if we could not get the applications the option merely does not work and all data is shown.

      try
      {
        // A "data" member that is not an array gives null, and so no applications.
        JArray? appsData =
          GetAndDeserializeJson<JToken>(
            owner,
            executionOptions,
            sqlExecutionStep,
            AppConfigUrlPath,
            null,
            null,
            null,
            HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
              owner,
              executionOptions,
              IsPublicDataSource),
            false,
            false,
            null,
            out ExecutionStatistics applicationsStatistics,
            "apps")
          ?[
            "ocs"]?[
            "data"]?[
            "data"] as JArray;

        if (appsData != null)
        {
          foreach (JToken appToken in appsData)
          {
            // Entries that are null or empty strings are skipped. Duplicates that differ only in
            // case collapse because the set compares case-insensitively.
            String? applicationName = appToken.Value<String?>();

            if (!String.IsNullOrEmpty(applicationName))
            {
              applications.Add(applicationName!);
            }
          }
        }
      }
      catch (Exception e)
      {
        // A failure is only traced at Information level. The connection itself is not refused
        // because of it.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Could not read the installed applications from " +
          $"'{HttpHelper.AnonymizeUrl(owner, executionOptions, AppConfigUrlPath)}', " +
          $"so N-2 of chapter 11 will not narrow any table on this connection: " +
          $"{e.GetAllMessages(owner, executionOptions)}",
          "itgenncl020",
          LoggingLevel.Info);
      }

      // The set is stored even when the read above failed, so the connection stays usable. It
      // holds whatever names were added before any failure, or none.
      enabledApplicationSet = applications;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Nextcloud server reports version '{ServerVersion}' with {applications.Count:N0} enabled applications.",
        "itgenncl010",
        LoggingLevel.Debug,
        quantity: Convert.ToInt64(applications.Count));
    }

    /// <summary>
    /// True if the application with the given base path is enabled on the connected Nextcloud server.
    /// Falls back to "all enabled" if the enabled applications could not be determined;
    /// the filter then merely does not apply.
    /// </summary>
    ///
    public Boolean IsApplicationEnabled(
      GlobalState owner,
      ExecutionOptions executionOptions,
      String applicationName)
    {
      // An empty set answers true for every application. This covers both a failed read of the
      // application list and a server that listed none, so a filter built on this method then
      // narrows nothing.
      if (enabledApplicationSet.Count == 0)
      {
        return true;
      }

      return enabledApplicationSet.Contains(applicationName);
    }

    /// <summary>
    /// Gets and and reads data from a service response, possibly using an intermediate 
    /// temporary file or storage.
    /// </summary>
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    ///
    /// <param name="sqlExecutionStep">Step in current statement being executed.</param>
    /// <param name="objectDefinition">Current object definition.</param>
    /// <param name="allFieldTypes">Non-erroneous field types.</param>
    /// <param name="url">URL where the request will be made.</param>
    /// <param name="partitionCode">Partition code or null for current.</param>
    /// <param name="fields">Fields to select </param>
    /// <param name="queryObject">Object in the WHERE-clause with conditions, sorting and limits.</param>
    /// <param name="parameters">Parameters used for filtering (if Location == "query") and possibly request body.</param>
    /// <param name="basePath">Base path for cell values.</param>
    /// <param name="rows">Resulting rows added to for the current request.</param>
    /// <param name="rowsRetrieved">Total number of rows retrieved.</param>
    /// <param name="pagesRetrieved">Pages/responses retrieved.</param>
    /// <param name="additionalInfo">Structure with additional information.</param>
    /// <param name="callSafeNameOverrule">Name, if any, to use when persisting the downloaded data for REST API Calls; overrules the result table name.</param>
    /// <param name="preventRetryOnAuthenticationFailure">True if retry not allowed on authentication failure, otherwise false.</param>
    /// <param name="allowRetry">True if logging identification.</param>
    /// <param name="selectFields">Select fields or null if all should be retrieved.</param>
    /// <param name="namedArrayPool">Pool for named arrays to reduce GC pressure, or null.</param>
    ///
    /// <returns>Next page to retrieve (if any).</returns>
    protected override (Boolean, String?) GetAndReadTextFromServiceResponse(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      List<NamedArray> rows,
      String basePath,
      List<JsonWalkInfo> allFieldTypes,
      String url,
      String? partitionCode,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      ref Int32 pagesRetrieved,
      ref Int64 rowsRetrieved,
      AdditionalResultInformation additionalInfo,
      String callSafeNameOverrule,
      Boolean allowRetry,
      Boolean preventRetryOnAuthenticationFailure,
      HashSet<String>? selectFields,
      out ExecutionStatistics executionStatistics,
      out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
      NamedArrayPool? namedArrayPool)
    {
      // A tag of type TokenScope selects the avatar path. The response is taken as raw bytes
      // instead of JSON, and it always produces exactly one row and no further page.
      if (objectDefinition?.Tag is TokenScope)
      {
        // Raw binary resources (avatars): fetch the bytes and expose them as avatar/content_type pseudo columns.

        oDataErrorProcessingInstructions = null;

        Boolean dark = false;

        if (parameters != null)
        {
          foreach (var p in parameters)
          {
            if (String.Equals(p.Name, "dark", StringComparison.OrdinalIgnoreCase)
                && p.Value != null)
            {
              // The last "dark" parameter with a value wins. The value must convert to a Boolean
              // (for example true or "True"), otherwise the conversion throws.
              dark = Convert.ToBoolean(p.Value, CultureInfo.InvariantCulture);
            }
          }
        }

        String url2 = url;

        if (dark && !String.IsNullOrEmpty(url2))
        {
          // The flag is appended with "&" when the URL already has a query, and with "?"
          // otherwise.
          url2 += url2.Contains('?')
            ? "&darkTheme=true"
            : "?darkTheme=true";
        }

        // Avatars use a disk cache based on the settings with user caching disabled.
        CacheSettings cacheSettings =
          PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
            owner,
            executionOptions,
            CacheType.Temporary,
            IsPublicDataSource);

        Byte[] avatarBytes =
          GetBytes(
            owner,
            executionOptions,
            sqlExecutionStep,
            url2,
            objectDefinition,
            queryObject,
            "application/octet-stream",
            partitionCode,
            cacheSettings,
            true,
            allowRetry,
            preventRetryOnAuthenticationFailure,
            callSafeNameOverrule,
            parameters,
            true,
            null,
            out executionStatistics,
            null);

        // Build the pseudo columns avatar and content_type directly, instead of through the JSON field machinery.

        NamedArray pseudoRow = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, allFieldTypes.Count);

        pseudoRow["avatar"] = avatarBytes;
        // The content type comes from the response statistics and can be null when no statistics
        // or no content type were returned.
        pseudoRow["content_type"] = executionStatistics?.ResponseContentType;

        rows.Add(pseudoRow);
        // Each avatar request counts as one page and one row.
        pagesRetrieved++;
        rowsRetrieved++;

        return (false, null);
      }

      return
        base.GetAndReadTextFromServiceResponse(
          owner,
          executionOptions,
          sqlExecutionStep,
          rows,
          basePath,
          allFieldTypes,
          url,
          partitionCode,
          objectDefinition,
          fields,
          queryObject,
          parameters,
          ref pagesRetrieved,
          ref rowsRetrieved,
          additionalInfo,
          callSafeNameOverrule,
          allowRetry,
          preventRetryOnAuthenticationFailure,
          selectFields,
          out executionStatistics,
          out oDataErrorProcessingInstructions,
          namedArrayPool);
    }

    /// <summary>
    /// Reads data from a Nextcloud JSON response, wrapping any failure with trace context about the source.
    /// </summary>
    ///
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="sqlExecutionStep">Step in current statement being executed.</param>
    /// <param name="token">Token to read data from.</param>
    /// <param name="executionStatistics">Statistics to update with logical IO.</param>
    /// <param name="basePath">Path for relative resolution.</param>
    /// <param name="allFieldTypes">Non-erroneous field types.</param>
    /// <param name="rows">Resulting rows added to for the current request.</param>
    /// <param name="objectDefinition">Current object definition.</param>
    /// <param name="fields">Fields to select </param>
    /// <param name="queryObject">Object in the WHERE-clause with conditions, sorting and limits.</param>
    /// <param name="parameters">Parameters used for filtering.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved.</param>
    /// <param name="additionalResultInformation">Structure to fill with additional information.</param>
    /// <param name="url">Url this data is read from.</param>
    /// <param name="partitionCode">Partition this data is read from.</param>
    /// <param name="selectFields">Select fields or null if all should be retrieved.</param>
    /// <param name="fullQualifiedNameOverrule">Optional full qualified name overrule, for example to rename the table.</param>
    /// <param name="namedArrayPool">Pool for named arrays to reduce GC pressure, or null.</param>
    /// <returns>Filled record.</returns>
    protected override (Boolean, String?)
      ReadDataFromJsonToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef? token,
        ExecutionStatistics executionStatistics,
        String basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        ref Int64 rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        String url,
        String? partitionCode,
        HashSet<String>? selectFields,
        String? fullQualifiedNameOverrule,
        NamedArrayPool? namedArrayPool)
    {
      try
      {
        if (token == null)
        {
          return (false, null);
        }

        // Objects defined by the OpenAPI specification use the standard processing.

        if (objectDefinition is SwaggerObjectDefinition)
        {
          // OpenAPI-defined objects are checked first, so their tags are never taken as one of the
          // special tag types below. Of the tag checks, the first one that matches decides how the
          // token is read.
          return
            base.ReadDataFromJsonToken(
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
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);
        }

        if (objectDefinition?.Tag is ValueCache)
        {
          // Table row values.

          Int64 rowsAdded =
            ProcessDataRows(
              owner,
              executionOptions,
              sqlExecutionStep,
              token.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromTableRowValues"),
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsAdded);

          rowsRetrieved += rowsAdded;

          return (false, null);
        }

        if (objectDefinition?.Tag is QueryActionTag)
        {
          // Plain JSON array.

          Int64 rowsAdded =
            ProcessObjectList(
              owner,
              executionOptions,
              sqlExecutionStep,
              token.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromPlainJsonArray"),
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsAdded);

          rowsRetrieved += rowsAdded;

          return (false, null);
        }

        if (objectDefinition?.Tag is ColumnDescriptorSet)
        {
          // Deck: the cards of a board.

          Int64 rowsAdded =
            ProcessBoardCards(
              owner,
              executionOptions,
              sqlExecutionStep,
              token.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromCards"),
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsAdded);

          rowsRetrieved += rowsAdded;

          return (false, null);
        }

        if (objectDefinition?.Tag is RequestBuffer)
        {
          // Deck: the labels of a board.

          Int64 rowsAdded =
            ProcessLabels(
              owner,
              executionOptions,
              sqlExecutionStep,
              token.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromBoardLabels"),
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsAdded);

          rowsRetrieved += rowsAdded;

          return (false, null);
        }

        if (objectDefinition?.Tag is ConnectionScope)
        {
          // Deck: the assignments of a card.

          Int64 rowsAdded =
            ProcessCardAssignees(
              owner,
              executionOptions,
              sqlExecutionStep,
              token.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromCardAssignments"),
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsAdded);

          rowsRetrieved += rowsAdded;

          return (false, null);
        }

        // Only an object holding an "ocs" member is treated as an OCS envelope. Arrays, scalars
        // and objects without it fall back to the base processing.
        JsonValueRef? dataToken = token.IsObject ? token["ocs"] : null;

        if (dataToken == null)
        {
          return
            base.ReadDataFromJsonToken(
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
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);
        }

        // OCS envelope: status code check, then data.

        CheckOcsStatus(owner, executionOptions, sqlExecutionStep, dataToken, objectDefinition, url);

        // An OCS envelope without "data" is refused instead of yielding an empty result.
        JsonValueRef? contentsToken = dataToken["data"];

        if (contentsToken == null)
        {
          throw new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgenncl054",
              "Missing data.");
        }

        JsonValueRef dataContentsToken = contentsToken;

        ItemRouteTag? itemRouteTag = objectDefinition?.Tag as ItemRouteTag;

        // IsRequired selects the shape of "data": false reads it as a map keyed by name, true as
        // an array of objects.
        if (itemRouteTag != null)
        {
          // Keyed or array-shaped overviews.

          (Int64 RowsAdded, Int64 RawValuesCount) overviewResult =
            !itemRouteTag.IsRequired
              ? ProcessKeyedMap(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  itemRouteTag,
                  dataContentsToken.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromKeyedMap"),
                  allFieldTypes,
                  rows,
                  objectDefinition,
                  fields,
                  queryObject,
                  parameters,
                  additionalResultInformation,
                  url,
                  partitionCode,
                  selectFields,
                  fullQualifiedNameOverrule,
                  namedArrayPool)
              : ProcessObjectArray(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  itemRouteTag,
                  dataContentsToken.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromArray"),
                  allFieldTypes,
                  rows,
                  objectDefinition,
                  fields,
                  queryObject,
                  parameters,
                  additionalResultInformation,
                  url,
                  partitionCode,
                  selectFields,
                  fullQualifiedNameOverrule,
                  namedArrayPool);

          IncreaseLogicalSessionIORows(
            owner,
            executionOptions,
            sqlExecutionStep,
            executionStatistics,
            overviewResult.RowsAdded);

          rowsRetrieved += overviewResult.RowsAdded;

          // A full page of raw values means a further page may exist; request it with a shifted offset.

          if (itemRouteTag.IsFixed
              && overviewResult.RawValuesCount >= PageSize)
          {
            String nextPageUrl =
              ShiftOffsetInUrl(
                owner,
                executionOptions,
                url,
                PageSize);

            // An empty next URL from ShiftOffsetInUrl ends the fetch here, even when the page was
            // full.
            if (!String.IsNullOrEmpty(nextPageUrl))
            {
              // A further URL is returned so the caller fetches the next page with the same
              // processing.
              return (true, nextPageUrl);
            }
          }

          return (false, null);
        }

        if (objectDefinition?.Tag is ResponseBuffer)
        {
          // Reactions: nested arrays inside the data object.

          Int64 rowsAdded2 =
            ProcessReactionArrays(
              owner,
              executionOptions,
              sqlExecutionStep,
              dataContentsToken.AsTokenOrRefuse(owner, executionOptions, "ReadRowsFromReactions"),
              allFieldTypes,
              rows,
              objectDefinition,
              fields,
              queryObject,
              parameters,
              additionalResultInformation,
              url,
              partitionCode,
              selectFields,
              fullQualifiedNameOverrule,
              namedArrayPool);

          IncreaseLogicalSessionIORows(
            owner,
            executionOptions,
            sqlExecutionStep,
            executionStatistics,
            rowsAdded2);

          rowsRetrieved += rowsAdded2;

          return (false, null);
        }

        // An array gives one row per element and an object gives the rows its extraction yields.
        // Any other shape (scalar or null) adds no rows and is only traced.
        if (dataContentsToken.IsArray)
        {
          Int64 rowsAdded =
            ExtractRowsFromJsonData(
              owner,
              executionOptions,
              sqlExecutionStep,
              objectDefinition,
              queryObject,
              parameters,
              rows,
              basePath,
              allFieldTypes,
              dataContentsToken,
              fields,
              additionalResultInformation,
              partitionCode,
              selectFields,
              url,
              fullQualifiedNameOverrule,
              namedArrayPool);

          IncreaseLogicalSessionIORows(
            owner,
            executionOptions,
            sqlExecutionStep,
            executionStatistics,
            rowsAdded);

          rowsRetrieved += rowsAdded;
        }
        else if (dataContentsToken.IsObject)
        {
          foreach ((NamedArray Data, JsonValueRef Token) extractedRow
            in ExtractRowFromJsonData(
              owner,
              executionOptions,
              sqlExecutionStep,
              objectDefinition,
              queryObject,
              parameters,
              basePath,
              allFieldTypes,
              dataContentsToken,
              partitionCode,
              url,
              fullQualifiedNameOverrule,
              namedArrayPool))
          {
            FillInPseudoColumnsDuringProcess(
              owner,
              executionOptions,
              sqlExecutionStep,
              objectDefinition,
              extractedRow.Token,
              extractedRow.Data,
              fields,
              additionalResultInformation,
              selectFields,
              fullQualifiedNameOverrule);

            rows.Add(extractedRow.Data);

            IncreaseLogicalSessionIORows(
              owner,
              executionOptions,
              sqlExecutionStep,
              executionStatistics,
              1);

            rowsRetrieved++;
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Nextcloud answered no data element to interpret as rows for '{url}'.",
            "itgenncl011",
            LoggingLevel.Debug);
        }

        return (false, null);
      }
      catch (Exception e)
      {
        // Context is attached to the exception's Data, and "throw;" rethrows while keeping the
        // original stack trace.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nextcloud-read-json-base-path", basePath);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nextcloud-read-json-rows-retrieved", rowsRetrieved);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nextcloud-read-json-url", url);

        throw;
      }
    }

    /// <summary>
    /// Reads data from a Nextcloud XML (WebDAV) response document, wrapping any failure with trace context about
    /// the source. For the WebDAV file listing, one row is added per response with a successful property status.
    /// All other objects use the base-class behaviour.
    /// </summary>
    ///
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="sqlExecutionStep">Step in current statement being executed.</param>
    /// <param name="xmlDocument">Parsed XML document.</param>
    /// <param name="executionStatistics">Statistics to update with logical IO.</param>
    /// <param name="basePath">XML element name path.</param>
    /// <param name="allFieldTypes">Non-erroneous field types.</param>
    /// <param name="rows">Resulting rows added to.</param>
    /// <param name="objectDefinition">Current object definition.</param>
    /// <param name="fields">Fields to select.</param>
    /// <param name="queryObject">Object in the WHERE-clause with conditions.</param>
    /// <param name="parameters">Parameters used for filtering.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved.</param>
    /// <param name="additionalResultInformation">Structure to fill with additional information.</param>
    /// <param name="url">Url this data is read from.</param>
    /// <param name="partitionCode">Partition this data is read from.</param>
    /// <param name="selectFields">Select fields or null if all should be retrieved.</param>
    /// <param name="namedArrayPool">Pool for named arrays to reduce GC pressure, or null.</param>
    /// <returns>No further page (this object does not page).</returns>
    protected override (Boolean, String?)
      ReadDataFromXmlDocument(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        XmlDocument xmlDocument,
        ExecutionStatistics executionStatistics,
        String basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        ref Int64 rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        String url,
        String? partitionCode,
        HashSet<String>? selectFields,
        NamedArrayPool? namedArrayPool)
    {
      // Only objects tagged NextcloudTableTag are read as a WebDAV multistatus listing. This check
      // sits outside the try, so failures in the base class get no Nextcloud XML context added
      // here.
      if (objectDefinition?.Tag is not NextcloudTableTag)
      {
        return
          base.ReadDataFromXmlDocument(
            owner,
            executionOptions,
            sqlExecutionStep,
            xmlDocument,
            executionStatistics,
            basePath,
            allFieldTypes,
            rows,
            objectDefinition,
            fields,
            queryObject,
            parameters,
            ref rowsRetrieved,
            additionalResultInformation,
            url,
            partitionCode,
            selectFields,
            namedArrayPool);
      }

      try
      {
        // These prefixes must match the ones used in the field paths ("d:href",
        // "d:resourcetype/d:collection" and the paths looked up under "d:prop/"). A field path
        // with an unregistered prefix makes the XPath lookup throw.
        XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
        nsManager.AddNamespace("d", "DAV:");
        nsManager.AddNamespace("oc", "http://owncloud.org/ns");
        nsManager.AddNamespace("nc", "http://nextcloud.org/ns");
        nsManager.AddNamespace("s", "http://sabredav.org/ns");

        XmlNodeList? responseNodes = xmlDocument.SelectNodes("/d:multistatus/d:response", nsManager);

        Int64 fileRows = 0;

        // Hrefs of the user's own files start with this prefix. ToRelativeDavPath strips it to
        // give paths relative to the user's root.
        String userRootPrefix = "/remote.php/dav/files/" + GetUserLogOnCode(owner, executionOptions) + "/";

        if (responseNodes != null)
        {
          foreach (XmlNode responseNode in responseNodes)
          {
            XmlNode? okPropStat = null;

            XmlNodeList? propStatNodes = responseNode.SelectNodes("d:propstat", nsManager);

            if (propStatNodes == null)
            {
              throw new
                DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenncl051",
                  "Missing propstat nodes.");
            }

            foreach (XmlNode propStatNode in propStatNodes)
            {
              String? status = propStatNode.SelectSingleNode("d:status", nsManager)?.InnerText;

              // The first propstat whose status line holds " 200 " (for example "HTTP/1.1 200 OK")
              // is used. A response with only non-200 propstats, such as 404 for unknown
              // properties, adds no row at all.
              if (!String.IsNullOrEmpty(status) && status!.Contains(" 200 ", StringComparison.Ordinal))
              {
                okPropStat = propStatNode;
                break;
              }
            }

            if (okPropStat != null)
            {
              NamedArray row = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, allFieldTypes.Count);

              String? href = responseNode.SelectSingleNode("d:href", nsManager)?.InnerText;
              String? etag = okPropStat.SelectSingleNode("d:prop/d:getetag", nsManager)?.InnerText;

              foreach (JsonWalkInfo jwi in allFieldTypes)
              {
                // A field without a path is matched by its name instead.
                String path = !String.IsNullOrEmpty(jwi.Path) ? jwi.Path! : jwi.Name;

                Object? value;

                switch (path)
                {
                  case "d:href":
                    value = ToRelativeDavPath(href, userRootPrefix);
                    break;

                  case "d:resourcetype/d:collection":
                    // True when the resource type holds a collection element (a directory),
                    // otherwise false. The value is never null, so the converter always runs.
                    value = okPropStat.SelectSingleNode("d:prop/d:resourcetype/d:collection", nsManager) != null;
                    break;

                  case "file_contents":
                    // The contents are downloaded once per listed response, and only when this
                    // column is among the field types.
                    value = GetFileContents(owner, executionOptions, sqlExecutionStep, String.IsNullOrEmpty(href) ? url : href!, objectDefinition, partitionCode, etag);
                    break;

                  default:
                    // Any other column is looked up as a child of d:prop in the successful
                    // propstat. A missing element gives null and leaves the cell unset.
                    value = okPropStat.SelectSingleNode("d:prop/" + path, nsManager)?.InnerText;
                    break;
                }

                // Null values skip the converter and leave the cell unset rather than storing null
                // explicitly.
                if (value != null)
                {
                  if (jwi.Converter != null)
                  {
                    value = jwi.Converter.Invoke(value);
                  }

                  row[jwi.Name] = value;
                }
              }

              rows.Add(row);
              fileRows++;
            }
          }
        }

        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, fileRows);

        rowsRetrieved += fileRows;

        return (false, null);
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nextcloud-read-xml-base-path", basePath);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nextcloud-read-xml-rows-retrieved", rowsRetrieved);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nextcloud-read-xml-url", url);

        throw;
      }
    }

    /// <summary>
    /// Converts a WebDAV response href to a path relative to the root of the connected user's files: the root
    /// prefix is removed so only the path of the selected resource remains. Directories end without trailing
    /// separator; the user's files directory itself gives ".".
    /// </summary>
    ///
    /// <param name="href">Href received.</param>
    /// <param name="userRootPrefix">The user's root prefix.</param>
    /// <returns>Relative path with forward slashes.</returns>
    private static String? ToRelativeDavPath(
      String? href,
      String userRootPrefix)
    {
      if (String.IsNullOrEmpty(href))
      {
        return href;
      }

      // The href is unescaped before the prefix comparison, so the prefix must be in unescaped
      // form. For example, "/remote.php/dav/files/u/Docs/a%20b.txt" with prefix
      // "/remote.php/dav/files/u/" gives "Docs/a b.txt".
      String path = System.Uri.UnescapeDataString(href!);

      String relative =
        path.StartsWith(userRootPrefix, StringComparison.Ordinal)
          ? path.Substring(userRootPrefix.Length)
          : path;

      // Only one trailing slash is removed, so a directory "Docs/" becomes "Docs". The root
      // "/remote.php/dav/files/u/" leaves an empty string, which is returned as ".". An href
      // outside the prefix is kept whole, but still unescaped and without its trailing slash.
      if (relative.EndsWith("/", StringComparison.Ordinal))
      {
        relative = relative.Substring(0, relative.Length - 1);
      }

      return relative.Length == 0 ? "." : relative;
    }

    /// <summary>
    /// Formats a field value as text; for the WebDAV file listing the text is encoded as path.
    /// </summary>
    ///
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="value">Value to format.</param>
    /// <returns>Formatted value or null.</returns>
    private static String? FormatFieldValue(
      ObjectDefinition objectDefinition,
      Object? value)
    {
      // Null stays null. Only values of the WebDAV file listing are path-encoded, and any other
      // object gets its plain text.
      String? text = value?.ToString();

      if (text == null || objectDefinition.Tag is not NextcloudTableTag)
      {
        return text;
      }

      return EncodePath(text);
    }

    /// <summary>
    /// Downloads the contents of a file, cached by its ETag.
    /// </summary>
    ///
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="sqlExecutionStep">Step in current statement being executed.</param>
    /// <param name="url">URL of the file.</param>
    /// <param name="objectDefinition">Current object definition.</param>
    /// <param name="partitionCode">Partition code or null for current.</param>
    /// <param name="etag">ETag of the file, if any.</param>
    /// <returns>File contents.</returns>
    private Byte[] GetFileContents(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      String url,
      ObjectDefinition objectDefinition,
      String? partitionCode,
      String? etag)
    {
      CacheSettings baseCacheSettings =
        PredefinedCacheSettings.AllUserInmutableSettings.ClonePredefinedAndMerge(
          owner,
          executionOptions,
          CacheType.Temporary,
          IsPublicDataSource);

      // The new settings copy the encryption requirement, disk cache root, prefix, compression and
      // public-data flag from the base settings. All other values are set here.
      CacheSettings cacheSettings =
        new CacheSettings(
          false,
          false,
          null,
          true,
          true,
          Int32.MaxValue,
          Int32.MaxValue,
          baseCacheSettings.RequireEncryption,
          baseCacheSettings.UserDiskCacheRootDirectory,
          baseCacheSettings.DiskCachePrefix,
          baseCacheSettings.Compression,
          baseCacheSettings.IsPublicData);

      // The ETag becomes part of the URL, so a changed file gives a different URL and is not
      // served from the entry of an older version. ETags usually contain quotes, hence the
      // escaping. Without an ETag the plain URL is used.
      String fileUrl =
        String.IsNullOrEmpty(etag)
          ? url
          : url + "?etag=" + Uri.EscapeDataString(etag!);

      return
        GetBytes(
          owner,
          executionOptions,
          sqlExecutionStep,
          fileUrl,
          objectDefinition,
          null,
          "application/octet-stream",
          partitionCode,
          cacheSettings,
          true,
          true,
          false,
          null,
          null,
          true,
          null,
          out ExecutionStatistics fileExecutionStatistics,
          null);
    }

    /// <summary>
    /// Reads a column holding a Unix timestamp as UTC date/time; the timestamp is in milliseconds or seconds,
    /// depending on the data format of the column.
    /// </summary>
    ///
    /// <param name="owner">Owning state for exception handling, etc.</param>
    /// <param name="executionOptions">Runtime execution options for exception handling.</param>
    /// <param name="sqlExecutionStep">The SQL expression step where the data is extracted for, if any.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="jsonValueRef">Optional current JSON token.</param>
    /// <param name="fieldName">Name of the current field to extract.</param>
    /// <param name="additionalResultInformation">Structure with additional information.</param>
    /// <param name="namedArray">The named array.</param>
    /// <param name="fields">List of field definitions.</param>
    /// <param name="jsonDatabaseColumnDefinition">Definition of the current field.</param>
    /// <returns>Converted value.</returns>
    private Object? ReadUnixTimestampColumn(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      ObjectDefinition objectDefinition,
      JsonValueRef? jsonValueRef,
      String fieldName,
      AdditionalResultInformation additionalResultInformation,
      NamedArray namedArray,
      JsonDatabaseColumnDefinitionCollection fields,
      JsonDatabaseColumnDefinition jsonDatabaseColumnDefinition)
    {
      // Without a source path on the column definition there is nothing to read, and the result is
      // null.
      JsonValueRef? epochToken =
        !String.IsNullOrEmpty(jsonDatabaseColumnDefinition?.SourcePath)
          ? jsonValueRef?[jsonDatabaseColumnDefinition.SourcePath]
          : null;

      // A missing token, JSON null and 0 all mean "no value" and give null rather than the epoch
      // start.
      if (epochToken == null || epochToken.IsNull
          || epochToken.ToObject<Int64?>() is null or 0)
      {
        return null; // 0 means no value -> null
      }

      // The value is not null here because the check above returned for null.
      Int64 epoch = epochToken.ToObject<Int64?>() !.Value;

      DateTime datum = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

      // The epoch value counts from midnight UTC at the start of 1970. For example, 86400 read as
      // seconds adds one day, while the same number read as milliseconds adds only 86.4 seconds.
      // Columns without the milliseconds format are read as seconds.
      DateTime converted =
        jsonDatabaseColumnDefinition.DataFormat == DataFormat.DateTimeAsUnixMilliEpoch
          ? datum.AddMilliseconds(epoch)
          : datum.AddSeconds(epoch);

      return converted;
    }
  }
