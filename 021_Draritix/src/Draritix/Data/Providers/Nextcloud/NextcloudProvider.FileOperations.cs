using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger.Http;

using Newtonsoft.Json;


namespace Draritix.Data.Providers.Nextcloud;

/// <summary>
/// Draritix Data Provider that gives access to the REST APIs of Nextcloud.
/// </summary>
public partial class NextcloudProvider : SwaggerHttpProvider, IFileManagementProvider, IFileManagementWebAddressProvider
{
  /// <summary>
  /// Performs an insertion action against Nextcloud.
  /// </summary>
  /// <param name="owner">Owner of the connection.</param>
  /// <param name="executionOptions">Options for execution of the SQL statement.</param>
  /// <param name="sqlExecutionStep">Text to show in feedback.</param>
  /// <param name="objectDefinition">Object to act on.</param>
  /// <param name="trace">Indicates if the HTTP protocol exchange should be written to the trace output.</param>
  /// <param name="parameters">Parameters to the action.</param>
  /// <param name="additionalNotQueryColumnsFilter">Filter criterium that are passed but should not throw an exception.</param>
  /// <returns>The status of the action and the inserted data (if any).</returns>
  private (ActionResultStatus, InsertResponse) InsertEntry(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    Draritix.Basics.SqlExecutionStep                     sqlExecutionStep,
    ObjectDefinition                                      objectDefinition,
    Boolean                                               trace,
    ParameterList                                         parameters,
    String                                                additionalNotQueryColumnsFilter)
  {
    // The path column is required for any insert; its name is matched with the SQL column name
    // comparer.
    var pathParameter = parameters?.FirstOrDefault(
      parameter => SqlUtility.ColumnNameComparer.Equals(parameter.Name, "path"));

    if (pathParameter == null)
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenodr038",
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr011_user_message"));
    }

    // Only a value that converts to true creates a folder. False or an absent is_folder leads to a
    // file upload.
    var isFolder = DataUtility.ConvertToBoolean(
      owner, executionOptions,
      parameters?.FirstOrDefault(parameter => SqlUtility.ColumnNameComparer.Equals(parameter.Name, "is_folder"))?.Value);

    if (isFolder is true)
    {
      // The path value is formatted to a string, so a null value becomes an empty path.
      var (status, id) = CreateFolderRequest(owner, executionOptions, sqlExecutionStep, objectDefinition, $"{pathParameter.Value}",
        trace, additionalNotQueryColumnsFilter);

      // The id returned by the folder request is always 1.
      return (status, new InsertResponse(null, id, null));
    }

    // A missing file_contents, or a value that is not a byte array, is passed on as null.
    var fileContents = parameters?.FirstOrDefault(
        parameter => SqlUtility.ColumnNameComparer.Equals(parameter.Name, "file_contents"))
      ?.Value as byte[];

    var (status1, id1) = UploadFileContent(owner, executionOptions, sqlExecutionStep, objectDefinition,
      $"{pathParameter.Value}", fileContents,
      trace, additionalNotQueryColumnsFilter);

    return (status1, new InsertResponse(null, id1, null));
  }

  /// <summary>
  /// Creates a folder (WebDAV MKCOL).
  /// </summary>
  private (ActionResultStatus, Int64) CreateFolderRequest(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    Draritix.Basics.SqlExecutionStep                     sqlExecutionStep,
    ObjectDefinition                                      objectDefinition,
    String                                                path,
    Boolean                                               trace,
    String                                                additionalNotQueryColumnsFilter)
  {
    var url = GetResourceUrl(owner, executionOptions, path);

    // Write requests start from the predefined settings with user caching disabled, merged with
    // the duration cache type and the public-data-source flag.
    CacheSettings coachSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
      owner, executionOptions,
      CacheType.Temporary, IsPublicDataSource);

    // Post sends the verb given further down, here MKCOL, instead of a plain POST.
    HttpWorker.Post(
      owner, executionOptions, sqlExecutionStep, this,
      "WRITE", url, null,
      null, null, coachSettings, objectDefinition, null,
      trace,
      null, out _, out _,
      "application/json", null,
      true, false,
      additionalNotQueryColumnsFilter,
      "MKCOL",
      null, true, null, null);

    // The result is always Ok with one row once Post returns; the response is not inspected.
    return (ActionResultStatus.Successful, 1L);
  }

  /// <summary>
  /// Modifies a file or folder (WebDAV MOVE for a (re)naming, PUT for the file contents).
  /// </summary>
  /// <param name="owner">Owner of the connection.</param>
  /// <param name="executionOptions">Options for execution of the SQL statement.</param>
  /// <param name="sqlExecutionStep">Text to show in feedback.</param>
  /// <param name="objectDefinition">Object to act on.</param>
  /// <param name="queryObject">Current values of the updated targets.</param>
  /// <param name="parameters">Parameters to the action.</param>
  /// <param name="additionalNotQueryColumnsFilter">Filter criterium that are passed but should not throw an exception.</param>
  /// <returns>The status of the action and the number of updates.</returns>
  private (ActionResultStatus, Int64) UpdateFile(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    Draritix.Basics.SqlExecutionStep                     sqlExecutionStep,
    ObjectDefinition                                      objectDefinition,
    QueryObject                                           queryObject,
    ParameterList                                         parameters,
    String                                                additionalNotQueryColumnsFilter)
  {
    // The key value is the current path of the row being updated.
    var path = GetRequiredKeyValue(owner, executionOptions, objectDefinition, queryObject);

    // Both modifications are optional. A changed path initiates a move; the file contents (PUT) are
    // then written to the resulting path.
    var newPath     = parameters.FirstOrDefault(parameter => SqlUtility.ColumnNameComparer.Equals(parameter.Name, "path"));
    var fileContent = parameters.FirstOrDefault(parameter => SqlUtility.ColumnNameComparer.Equals(parameter.Name, "file_contents"));

    // An update that sets neither column has nothing to send and is rejected.
    if (newPath == null && fileContent == null)
    {
      throw new ValidationException(
        owner, executionOptions, "itgenncl056",
        StringifyFormat.FormatSafe(
          TranslationsUtility.GetTranslationOfKeyWithDefault(
            owner, executionOptions, "fenladex_ncl056_msg_par1",
            "'{0}' in Nextcloud was not changed: an update of FileContents sets path, file_contents or both."),
          path));
    }

    // Leading and trailing slashes are trimmed so "/a/b/" and "a/b" denote the same target.
    var newPathString = newPath == null ? null : $"{newPath.Value}".Trim('/');

    // A new path of only slashes, or an empty one, trims to empty and is rejected instead of being
    // moved to the root.
    if (newPath != null && String.IsNullOrEmpty(newPathString))
    {
      throw new ValidationException(
        owner, executionOptions, "itgenncl057",
        StringifyFormat.FormatSafe(
          TranslationsUtility.GetTranslationOfKeyWithDefault(
            owner, executionOptions, "fenladex_ncl057_msg_par1",
            "'{0}' in Nextcloud cannot be moved: the new path is empty."),
          path));
    }

    // The move is skipped when the trimmed paths are equal. The comparison is ordinal, so a change
    // only in letter case still moves.
    if (newPathString != null && !String.Equals(newPathString, path.Trim('/'), StringComparison.Ordinal))
    {
      MoveResource(owner, executionOptions, sqlExecutionStep, objectDefinition, path, newPathString, true, additionalNotQueryColumnsFilter);
      // The upload below must go to the moved location, so the move has to come first and the path
      // is switched here.
      path = newPathString;
    }

    if (fileContent != null)
    {
      UploadFileContent(owner, executionOptions, sqlExecutionStep, objectDefinition, path, fileContent.Value as byte[],
        true, additionalNotQueryColumnsFilter);
    }

    // One row is reported whenever the steps above complete without an exception.
    return (ActionResultStatus.Successful, 1L);
  }

  /// <summary>
  /// Moves a file or folder (WebDAV MOVE).
  /// </summary>
  private void MoveResource(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    Draritix.Basics.SqlExecutionStep                     sqlExecutionStep,
    ObjectDefinition                                      objectDefinition,
    String                                                sourcePath,
    String                                                targetPath,
    Boolean                                               trace,
    String                                                additionalNotQueryColumnsFilter)
  {
    var url       = GetResourceUrl(owner, executionOptions, sourcePath);
    // The Destination header carries the API base URL in front of the resource URL, while the
    // request URL itself is passed without that prefix.
    var targetUrl = GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition) + GetResourceUrl(owner, executionOptions, targetPath);

    CacheSettings coachSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
      owner, executionOptions,
      CacheType.Temporary, IsPublicDataSource);

    // Overwrite "F" is the WebDAV rule that the move fails when the target already exists, rather
    // than replacing it.
    HttpWorker.Post(
      owner, executionOptions, sqlExecutionStep, this,
      "WRITE", url,
      new Dictionary<String, String>
      {
        ["Destination"] = targetUrl,
        ["Overwrite"]   = "F"
      },
      null, null, coachSettings, objectDefinition, null,
      trace,
      null, out _, out _,
      "application/json", null,
      true, false,
      additionalNotQueryColumnsFilter,
      "MOVE",
      null, true, null, null);
  }

  /// <summary>
  /// Composes the WebDAV URL of a file or folder.
  /// </summary>
  private String GetResourceUrl(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    String                                                path)
  {
    // Every "{path}" placeholder in the DAV files URL is replaced by the encoded path.
    return GetDavFilesUrl(owner, executionOptions).Replace("{path}", EncodePath(path));
  }

  internal static String EncodePath(String path)
  {
    // Each segment is escaped separately so the slashes stay path separators, e.g. "My Docs/a
    // b.txt" becomes "My%20Docs/a%20b.txt". Empty segments stay empty, so "/x" keeps its leading
    // slash. A null path throws on Split.
    return String.Join("/", path.Split('/').Select(el => Uri.EscapeDataString(el)));
  }

  /// <summary>
  /// Deletes a file or folder (WebDAV DELETE).
  /// </summary>
  /// <param name="owner">Owner of the connection.</param>
  /// <param name="executionOptions">Options for execution of the SQL statement.</param>
  /// <param name="sqlExecutionStep">Text to show in feedback.</param>
  /// <param name="objectDefinition">Object to act on.</param>
  /// <param name="queryObject">Values of the deleted target.</param>
  /// <param name="trace">Indicates if the HTTP protocol exchange should be written to the trace output.</param>
  /// <param name="additionalNotQueryColumnsFilter">Filter criterium that are passed but should not throw an exception.</param>
  /// <returns>The status of the action and the number of deletions.</returns>
  private (ActionResultStatus, Int64) DeleteResource(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    Draritix.Basics.SqlExecutionStep                     sqlExecutionStep,
    ObjectDefinition                                      objectDefinition,
    QueryObject                                           queryObject,
    Boolean                                               trace,
    String                                                additionalNotQueryColumnsFilter)
  {
    // The target path comes from the key value of the row being deleted.
    var path = GetRequiredKeyValue(owner, executionOptions, objectDefinition, queryObject);

    var url = GetResourceUrl(owner, executionOptions, path);

    CacheSettings coachSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
      owner, executionOptions,
      CacheType.Temporary, IsPublicDataSource);

    // A DELETE on a WebDAV folder removes the folder together with its contents.
    HttpWorker.Post(
      owner, executionOptions, sqlExecutionStep, this,
      "WRITE", url, null,
      null, null, coachSettings, objectDefinition, null,
      trace,
      null, out _, out _,
      "application/json", null,
      true, false,
      additionalNotQueryColumnsFilter,
      "DELETE",
      null, true, null, null);

    return (ActionResultStatus.Successful, 1L);
  }

  /// <summary>
  /// Checks the OCS status of a response and fails on an unsuccessful status.
  /// </summary>
  /// <param name="owner">Owner of the connection.</param>
  /// <param name="executionOptions">Options for execution of the SQL statement.</param>
  /// <param name="sqlExecutionStep">Text to show in feedback.</param>
  /// <param name="json">JSON data to check.</param>
  /// <param name="objectDefinition">Object definition to use.</param>
  /// <param name="url">URL the response was fetched from.</param>
  private void CheckOcsStatus(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    Draritix.Basics.SqlExecutionStep                sqlExecutionStep,
    JsonValueRef               json,
    ObjectDefinition           objectDefinition,
    String                     url)
  {
    // A missing meta block or statuscode gives null, which the next check treats as success, so
    // responses without OCS meta pass unchecked.
    var noEntityStatusCode = json["meta"]?["statuscode"]?.ToObject<int?>();

    // OCS meta statuscode: 100 (v1) / 200 (v2) are the success codes. 403 and the legacy 997 / 998 codes
    // denote insufficient rights on the request.
    if (noEntityStatusCode is null or 100 or 200)
    {
      return;
    }

    var message = json["meta"]?["message"]?.ToObject<string>();

    // Only the rights codes can be downgraded to a warning; every other non-success code goes
    // straight to the exception below.
    if (noEntityStatusCode is 403 or 997 or 998)
    {
      // With the setting off, the warning is traced and the method returns normally, so the caller
      // answers no rows instead of failing. With it on, control falls through to the exception.
      if (!FailOnInsufficientRights)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"No rights on '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' for '{objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}', " +
          $"OCS status {noEntityStatusCode}: {message}. Answering no rows; set 'fail-on-insufficient-rights' to fail instead.",
          "itgenncl019",
          LoggingLevel.Warning,
          parameter1: HttpHelper.AnonymizeUrl(owner, executionOptions, url, false),
          tableName    : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

        return;
      }
    }

    // Value is safe here because null returned early above.
    throw new DraritixSqlException(owner, executionOptions, "itgenncl012",
      StringifyFormat.FormatSafe(
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_ncl012_msg_par2"),
        noEntityStatusCode.Value.ToString(CultureInfo.InvariantCulture),
        message ?? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_error_sentence")),
      parameter1: HttpHelper.AnonymizeUrl(owner, executionOptions, url, false),
      tableName    : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
  }

  /// <summary>
  /// Specifies if this provider supports partitions.
  /// </summary>
  public override bool SupportsPartitions => false;

  /// <summary>
  /// Specifies if this provider is not able to handle no selected partitions.
  /// </summary>
  public override bool SupportsNoSelectedPartitions => false;

  /// <summary>
  /// Specifies if this connection supports multiple selected partitions.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions => false;

  /// <summary>
  /// Specifies if this data model is static.
  ///
  /// This implies that the result from GetPartitionsUncached() will not change depending on other (SQL) steps running in parallel.
  /// </summary>
  public override bool IsDataModelStatic => true;

  /// <summary>
  /// Obtains the partitions from the current database. In Nextcloud there are no partitions.
  /// </summary>
  /// <param name="owner">Owner of the connection.</param>
  /// <param name="executionOptions">Execution options of the provider.</param>
  /// <param name="sqlExecutionStep">Execution step for reporting purposes.</param>
  /// <param name="failWhenPartitionListNotAvailable">When true, an exception is fired when the list of partitions is not available.</param>
  /// <returns>Status and partitions of the current data provider.</returns>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    Draritix.Basics.SqlExecutionStep                     sqlExecutionStep,
    Boolean                                               failWhenPartitionListNotAvailable)
  {
    // Nextcloud has no partitions, so both partition lists are null.
    return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
  }

  /// Provides simple statements to execute against this provider.
  public override IEnumerable<String> GetSampleSqlStatements(
    GlobalState                                           owner,
    ExecutionOptions                                      executionOptions,
    Draritix.Basics.SqlExecutionStep                     sqlExecutionStep,
    Nullable<Int64>                                       productBasedLimit)
  {
    yield return @"select * from Nextcloud..Capabilities";
  }

  #region file management

  /// <summary>
  /// The tree is created on first use and then reused by all file management members of this
  /// instance.
  /// </summary>
  private FileManagementTree FileTree => fileManagementTree ??= new FileManagementTree(new NextcloudFileTree(this));

  /// <inheritdoc />
  public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, String folderPath) =>
    FileTree.ListFolder(owner, executionOptions, folderPath);

  /// <inheritdoc />
  public Byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, String filePath, String version, Int64 offset, Int32 length) =>
    FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);

  /// <inheritdoc />
  public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, String filePath, Int64 offset, Int64 size, Byte[] data, Boolean newVersion) =>
    FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

  /// <inheritdoc />
  public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, String folderPath) => FileTree.CreateFolder(owner, executionOptions, folderPath);

  /// <inheritdoc />
  public void Delete(GlobalState owner, ExecutionOptions executionOptions, String path) => FileTree.Delete(owner, executionOptions, path);

  /// <inheritdoc />
  public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, String sourcePath, String targetPath) => FileTree.Move(owner, executionOptions, sourcePath, targetPath);

  /// <inheritdoc />
  public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, String cursor) => FileTree.GetChanges(owner, executionOptions, cursor);

  /// <inheritdoc />
  public Boolean IsReadOnly(GlobalState owner, ExecutionOptions executionOptions) => FileTree.IsReadOnly;

  #endregion

  /// <inheritdoc />
  public String GetWebAddress(GlobalState owner, ExecutionOptions executionOptions, String path) => FileTree.GetWebAddress(owner, executionOptions, path);

  /// <summary>
  /// Interface to static throughput.
  /// </summary>
  public static StaticThroughputTable StaticThroughputOfNextcloudProvider => StaticThroughputDefaults.ThroughputTable;

  /// <summary />
  public override StaticThroughputTable StaticThroughput => StaticThroughputOfNextcloudProvider;
}
