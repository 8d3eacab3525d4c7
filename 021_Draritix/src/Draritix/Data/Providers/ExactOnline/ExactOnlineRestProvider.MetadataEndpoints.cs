using Draritix.Data.Providers.ExactOnline;
using Draritix.Data.Providers.OData;
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Draritix.Data;

namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Provider for ExactOnline which uses the REST API.
  /// </summary>
  public partial class ExactOnlineRestProvider:
    ODataV2WithOAuthProviderBase,
    IDmlProvider,
    IDocumentManagement
  {

    #region Metadata

    /// <summary>
    /// Settings for loading ahead by table name.
    /// </summary>
    private static readonly Dictionary<string, (PreemptiveLoadPriority priority, double variability, bool relevantFields, PreemptiveLoadKind kind)> preloadSettingsByTable;

    /// <summary>
    /// Names of applications that read a fixed set on a schedule of their own.
    /// </summary>
    private static readonly string[] selfScheduledApplications;

    private static readonly (string foreignKeyColumn, IReadOnlyList<string> foreignKeyColumns, string, string foreignKeyTable, IReadOnlyList<string> foreignKeyTableColumns, ForeignKeyKind foreignKeyKind, string aliasOrAs)[] viewForeignKeys;

    private static readonly (string foreignKeyColumn, IReadOnlyList<string> foreignKeyColumns, string, string foreignKeyTable, IReadOnlyList<string> foreignKeyTableColumns, ForeignKeyKind foreignKeyKind, string aliasOrAs)[] mailboxForeignKeys;

    private static readonly (string foreignKeyColumn, IReadOnlyList<string> foreignKeyColumns, string, string foreignKeyTable, IReadOnlyList<string> foreignKeyTableColumns, ForeignKeyKind foreignKeyKind, string aliasOrAs)[] payrollForeignKeys;

    /// <summary>
    /// Returns the metadata URLs of the REST API together with schema and catalog.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Global execution state.</param>
    /// <param name="sqlExecutionStep">Execution step to wait on for database synchronization.</param>
    /// <param name="availableObjects">All the available objects in the Exact Online REST API.</param>
    /// <returns>URL, schema name and catalog name.</returns>
    protected override IEnumerable<(string, string, string)> GetMetadataEndpoints(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      Dictionary<string, ODataObjectDefinition> availableObjects
    )
    {
      // The documentation page is cached for at most one day.
      var restSettingsForOneDay = PredefinedCacheSettings.AllUserEnabledMax1DaySettings
        .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

      var mailHandle = Get(owner, executionOptions, sqlExecutionStep,
        $"{EolLicenseConstraints.GetApiUrl(owner, executionOptions, "nl")}/docs/HlpRestAPIResources.aspx?SourceAction=10",
        "text/html", 
        null, null, null,
        restSettingsForOneDay, 
        true, true, 
        null,
        out var m1,
        "REST metadata documentation");

      var result = availableObjects.Values
        .Where(x => !string.IsNullOrEmpty(x.MetadataUrl))
        .Select(x =>
        {
          var metadataUrl = x.MetadataUrl;

          switch (metadataUrl)
          {
            case null:
              throw new DraritixSystemException(owner, executionOptions, "itgeneor910", "Missing metadata URL.");

            default:
              return (url: metadataUrl, schemaName: x.SchemaName, catalogName: x.CatalogName);
          }
        })
        .ToList();

      var urls = new HashSet<string>(
        result
          .Select(x => x.url)
          .Distinct(StringComparer.OrdinalIgnoreCase)
          .WhereNotNull(),
        StringComparer.OrdinalIgnoreCase);

      // Without the documentation page, only the URLs from the available objects and the fixed
      // list below are returned.
      if (!string.IsNullOrEmpty(mailHandle))
      {
        // Find REST API URL in documentation.
        //
        var matches = Regex.Matches(mailHandle, "<td>/api/(.*?)</td>");
        foreach (Match match in matches)
        {
          var documentationApi = $"/api/{match.Groups[1].Captures[0].Value}";

          // The API path is cut after its last slash and "$metadata" is appended, e.g.
          // "/api/v1/{division}/crm/Accounts" becomes "/api/v1/{division}/crm/$metadata", so every
          // resource of one service yields the same URL.
          var documentationUrl = $"{documentationApi.Substring(0, documentationApi.LastIndexOf('/') + 1)}$metadata";
          if (!urls.Contains(documentationUrl))
          {
            // Add to special list.
            //
            result.Add((documentationUrl, null, null)
            );

            // Add to urls as well since they can already appear in the list.
            //
            urls.Add(documentationUrl);
          }
        }
      }

      // This metadata URL is always returned, even when neither the objects nor the documentation
      // mention it.
      foreach (var url in new[]
        {
          "/api/v1/{division}/officeapp/$metadata"
        })
      {
        if (!urls.Contains(url))
        {
          // Add to special list.
          //
          result.Add((url, null, null));

          // Add to urls as well since they can already appear in the list.
          //
          urls.Add(url);
        }
      }

      // These environments do not allow asking for metadata.
      //
      var toRemoveList = new HashSet<string>(
        new[]
          {
            "/api/v1/beta/{division}/continuousmonitoring/$metadata"
          },
        StringComparer.OrdinalIgnoreCase);

      // The removal compares case-insensitively and runs after all additions, so it also drops
      // URLs found in the documentation. Distinct compares whole tuples, so one URL can remain
      // under several schema and catalog pairs.
      return result
        .Where(x => !toRemoveList.Contains(x.url))
        .Distinct();
    }

    /// <summary>
    /// Returns the incremental tables that are candidates to be loaded ahead.
    /// </summary>
    public override IEnumerable<PreemptiveLoadCandidate> GetPreemptiveLoadCandidates(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
    )
    {
      // The application reads a fixed set on a schedule of its own, so
      // nothing of Exact Online is fetched ahead.
      //
      if (IsSelfScheduledApplication(owner, executionOptions))
      {
        return null;
      }

      // Only metadata that is already loaded is used. Null is returned rather than loading it
      // here.
      if (!IsDataContainerMetadataLoaded)
      {
        return null;
      }

      var dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

      List<PreemptiveLoadCandidate> result = null;

      foreach (var objectDefinition in dataContainerMetadata.ObjectDefinitions)
      {
        if (!string.Equals(objectDefinition.SchemaName, IncrementalSchemaName, StringComparison.OrdinalIgnoreCase))
        {
          continue;
        }

        // A table qualifies only when it is in the incremental schema and its full qualified name
        // is listed as an incremental entity type.
        if (!IncrementalEntityTypeIds.ContainsKey(
            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)))
        {
          continue;
        }

        // Tables without their own settings get medium priority, 0.25 variability, no relevant
        // fields and a whole load.
        var knowledge = preloadSettingsByTable.TryGetValue(objectDefinition.TableName, out var known)
          ? known
          : (priority: PreemptiveLoadPriority.Normal, variability: 0.25, relevantFields: false, kind: PreemptiveLoadKind.WholeTable);
        // The list is created on the first candidate, so callers get null both when nothing
        // qualifies and when loading ahead is skipped.
        result ??= [];
        result.Add(new PreemptiveLoadCandidate(
          owner,
          executionOptions,
          objectDefinition,
          knowledge.kind,
          PreemptiveLoadPartitionScope.Selected,
          null,
          knowledge.priority,
          null,
          objectDefinition.EstimatedNumberOfRows,
          null,
          knowledge.relevantFields,
          600d,
          knowledge.variability)
        {
          IsKeptOnlyWhenReadWhole = knowledge.kind == PreemptiveLoadKind.WholeTable
        });
      }

      return result;
    }

    /// <summary>
    /// Whether the running application reads a fixed set on a schedule of its
    /// own, and so gets nothing of Exact Online fetched ahead for it.
    /// </summary>
    private bool IsSelfScheduledApplication(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // The GUI module name is checked before the application name. The first match logs and
      // returns true.
      foreach (var applicationName in new[]
        {
          executionOptions.GuiModuleName,
          Application.GetApplicationName(owner, executionOptions, true, null)
        })
      {
        // Empty names are skipped. A name matches when it contains any listed entry, ignoring
        // case.
        if (string.IsNullOrEmpty(applicationName)
         || !selfScheduledApplications.Any(
              exception => applicationName.Contains(exception, StringComparison.OrdinalIgnoreCase)))
        {
          continue;
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Application '{applicationName}' reads a fixed set on a schedule of its own, so nothing of Exact Online is fetched ahead for it.",
          "itgenple019",
          LoggingLevel.Info,
          tableName: this.Name);

        return true;
      }

      return false;
    }

    #endregion Metadata

    /// <summary>
    /// Returns the GUID in the field, or null when the field is missing, not a text,
    /// not a GUID or the empty GUID.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution state.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="token">JSON element.</param>
    /// <returns>GUID or null.</returns>
    private object CorrectEmptyGuidToNull(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string fieldName,
      JsonValueRef token
    )
    {
      var fieldToken = token[fieldName];

      if (fieldToken is not null && fieldToken.Kind == JsonRefKind.Text)
      {
        // An empty GUID counts as no reference and becomes null, just like a missing, non-text or
        // unparsable field.
        if (Guid.TryParse(fieldToken.ToObject<string>(), out var guid))
        {
          if (guid == Guid.Empty)
          {
            return null;
          }

          return guid;
        }
      }

      return null;
    }

    /// <summary>
    /// Retrieves the binary content of an attachment by means of an URL.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution state.</param>
    /// <param name="sqlExecutionStep">Execution step to wait on for database synchronization.</param>
    /// <param name="objectDefinition">Reference to metadata of datacontainer the objectDefinitions belong to.</param>
    /// <param name="queryObject">Parsed query object.</param>
    /// <param name="token">JSON element.</param>
    /// <param name="additionalInfo">Information with regards to a query, like the Exact Online division.</param>
    /// <param name="cacheSettings">Caching parameters.</param>
    /// <returns>Binary content of attachment.</returns>
    /// <exception cref="DraritixSystemException">Is thrown when an argument is missing.</exception>
    /// <exception cref="ValidationException">Is thrown when the download fails and errors are not ignored.</exception>
    private byte[] GetAttachmentFromUrl(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      JsonValueRef token,
      AdditionalResultInformation additionalInfo,
      CacheSettings cacheSettings
    )
    {

      if (objectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor186", "Missing object definition.");
      }

      if (token == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor187", "Missing token.");
      }

      if (cacheSettings == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor188", "Missing cache settings.");
      }

      var localUrl = token["Url"]?.ToObject<string>();
      // The division code is null when none can be determined. It is passed on to the download and
      // to the error data.
      var returnDivisionCode = exactOnlineProvider.GetDivisionCode(owner, executionOptions, additionalInfo)?.ToString();

      try
      {
        // The URL from Exact Online must be within the ecosystem-specific domain since a valid session is required.
        //
        if (!string.IsNullOrEmpty(localUrl))
        {
          // The ecosystem is defined by the URL of the API call.
          // Only then it will work since cross-domain (browser) calls are not allowed.
          //
          var restUrl = GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition);
          // Only attachment pages under this object's API base URL get "&Download=1", and only
          // once. Other URLs are requested unchanged.
          if (localUrl.StartsWith($"{restUrl}/docs/SysAttachment.aspx?ID=") && !localUrl.EndsWith("&Download=1"))
          {
            localUrl = $"{localUrl}&Download=1";
          }

          var content = GetAndReadBytesFromWebService(
            owner,
            executionOptions,
            sqlExecutionStep,
            localUrl,
            objectDefinition,
            queryObject,
            true,
            false,
            "application/octet-stream",
            returnDivisionCode,
            cacheSettings,
            DocumentAttachmentsName,
            true,
            defaultDivision,
            out var executionStatistics
          );

          // Each downloaded attachment counts as one row read.
          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep,
            executionStatistics, 1L);

          return content;
        }
        else
        {
          return null;
        }
      }
      catch (Exception e)
      {
        // Any failure inside the try, including the download, ends up here. When errors are
        // ignored the result is null, the same as for a token without a URL.
        if (!IgnoreDocumentDownloadErrors)
        {
          string url;
          try
          {
            // The record id is preferred as the reported location. Reading it as a GUID can throw,
            // in which case the URL is reported instead.
            url = token?["id"]?.ToObject<Guid>() is { } id
              ? id.ToString()
              : localUrl;
          }
          catch
          {
            // JSON sometimes has strange ETAGs.
            //
            url = localUrl;
          }

          var exception = new ValidationException(
            owner,
            executionOptions,
            "itgeneor314",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor314_user_message"),
            null,
            null,
            url,
            e);

          // The URL, division and table are attached to the exception as extra data for diagnosis.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-attachment-url-url", localUrl, false);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-attachment-url-division-code", returnDivisionCode, false);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-attachment-url-full-qualified-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);

          throw exception;
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored error on document download on '{localUrl}'.",
            "itgenexl186", LoggingLevel.Warning, null, null, null, null, null, null, null, returnDivisionCode);
          return null;
        }
      }
    }

    /// <summary>
    /// Sets the webhook topic for the given object. The columnname to derive the object count key is optional.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Global execution state.</param>
    /// <param name="sqlExecutionStep">Execution step to wait upon to see tables.</param>
    /// <param name="metadata">Reference to metadata of datacontainer the objectDefinitions belong to.</param> 
    /// <param name="objectName">Name of object to count within the data container.</param>
    /// <param name="webhookEndpoint">Topic on which to receive notifications.</param>
    /// <param name="webhookKeyField">Columnname on the topic of the key, e.g. for objectcounting.</param>
    /// <exception cref="DraritixSystemException">When the object is not found, the topic is not set or the key field is unsuitable or missing.</exception>
    private static void SetWebhookTopic(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata metadata,
      string objectName,
      string webhookEndpoint,
      string webhookKeyField = null
    )
    {
      var objectDefinition = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

      if (objectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor056",
          $"Can't set webhook topic for {objectName} since the object can't be found in the metadata.");
      }

      if (string.IsNullOrEmpty(webhookEndpoint))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor189", $"Missing webhook topic for '{objectName}'.");
      }

      // The topic is assigned before the key field is checked, so it stays set when a check below
      // throws.
      objectDefinition.WebhookTopic = webhookEndpoint;

      // An empty or missing key field falls back to the primary key for the check.
      var webhookKeyFieldToDetermineValue = string.IsNullOrEmpty(webhookKeyField)
        ? objectDefinition.PrimaryKeyField
        : webhookKeyField;

      try
      {
        var field = objectDefinition
          .GetFields(owner, executionOptions, sqlExecutionStep)
          .GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, webhookKeyFieldToDetermineValue, true);

        // The check only throws for a field that is found and cannot be filtered server-side.
        if (field is { CanFilterServerSide: false })
        {
          throw new DraritixSystemException(owner, executionOptions, "itgeneor190",
            $"The webhook identification field '{webhookKeyFieldToDetermineValue}' does not allow server-side filtering on the object with name '{objectName}'. This will probably cause major performance issues.",
            "Please correct the logic to use a field that allows server-side filtering.");
        }
      }
      catch (ValidationException ex) when (ex.MessageCode == "itgendcr011")
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor191",
          $"The webhook identification field '{webhookKeyFieldToDetermineValue}' is missing on the object with name '{objectName}'.",
          null, null, null, ex
        );
      }

      // This stores the key field as given, so it stays null or empty when the primary key was
      // used for the check.
      objectDefinition.WebhookKeyField = webhookKeyField;
    }

    private void RegisterForeignKeys(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      PredefinedQueryDefinitions queryDefinitions
    )
    {
      // Each group of foreign keys is registered for the main catalog under its own schema name:
      // views, mailbox and payroll.
      queryDefinitions.SetForeignKeys(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views",
        viewForeignKeys);

      queryDefinitions.SetForeignKeys(owner, executionOptions, sqlExecutionStep, MainCatalog, "Mailbox",
        mailboxForeignKeys);

      queryDefinitions.SetForeignKeys(owner, executionOptions, sqlExecutionStep, MainCatalog, "Payroll",
        payrollForeignKeys);
    }
  }
}
