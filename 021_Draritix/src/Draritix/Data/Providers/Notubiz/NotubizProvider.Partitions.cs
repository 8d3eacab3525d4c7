/*
 * Turns Notubiz HTTP failures into provider error instructions, loads the Notubiz organisations as
 * partitions, sends every file-management call to a file tree built on first use, and offers
 * helpers for fetching JSON and reading filters out of a query. GetErrorFromResponseContent gives
 * each failure a message code. MatchesErrorCodeOrStatus and the Is… predicates look for the same
 * codes (and HTTP statuses) along an exception chain, so that the fetch helpers can leave out a
 * meeting or an organisation instead of failing the whole read. State shared across calls is the
 * Partitions collection, loaded once under partitionLock, the nonActiveLogged set that limits
 * warnings to one per organisation, and the cached fileTree.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using System.Data.Common;
using System.Collections.Concurrent;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Discretion;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using System.Runtime.CompilerServices;
using System.Text.Json;


namespace Draritix.Data.Providers.Notubiz;



   /// <summary>
   /// Draritix Data Providers OData-connector voor Notubiz.
   /// </summary>
   public partial class NotubizProvider
      : JsonProviderFromHttpBase
      , IFileManagementProvider
      , IFileManagementWebAddressProvider
   {
      /// <summary>
      /// Assigns the error codes documented by Notubiz to the error codes of the provider.
      /// </summary>
      /// <param name="owner">Owner of the session.</param>
      /// <param name="executionOptions">Options for executing the request.</param>
      /// <param name="sqlExecutionStep">The current execution step.</param>
      /// <param name="responseText">The response text.</param>
      /// <param name="objectDefinition">The definition of the object for which the exception applies</param>
      /// <param name="queryObject">The query</param>
      /// <param name="partitionCode">The partition</param>
      /// <param name="httpWebResponse">The response</param>
      /// <param name="parameters">The parameters</param>
      /// <param name="url">The url of the request that failed</param>
      /// <param name="occurredUtc">The moment the condition occurred, in UTC</param>
      /// <returns>Null if unknown.</returns>
      public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
         GlobalState owner,
         ExecutionOptions executionOptions,
         SqlExecutionStep? sqlExecutionStep,
         string? responseText,
         ObjectDefinition? objectDefinition,
         QueryObject? queryObject,
         string? partitionCode,
         HttpWebResponsePayload? httpWebResponse,
         ParameterList parameters,
         string? url,
         DateTime occurredUtc)
      {
         // A missing response or status becomes 0, and the guard below treats 0 as "no
         // instructions". Otherwise the enum status is read as its number, such as 429.
         int status = (int)(httpWebResponse?.StatusCode ?? 0);
         // body stays null when the response text does not parse as JSON. The 400 and 404 branches
         // below use a null body to tell a bare error page from a JSON error answer.
         JsonNode? body = NotubizJson.TryParse(responseText);
         // message and errorCode are read from the JSON body and are null when the body or the
         // property is absent. Both feed the detail text and the trace line further down.
         string? message = NotubizJson.GetString(body, "message");
         string? errorCode = NotubizJson.GetString(body, "error_code");

         // A 500 that names 'archive_state' is treated as a refused parameter.
         bool unknownArchiveState = status == 500
                                    && message is not null
                                    && message.Contains("archive_state", StringComparison.Ordinal);

         // Returns null for status 0 and for every status of 500 or higher except 503 and the 500
         // that names archive_state. For example, 502 gives null, 503 goes on to the retry branch,
         // and a 500 whose message contains "archive_state" goes on and ends in the
         // invalid-parameter branch.
         if (status == 0 || (status >= 500 && status != 503 && !unknownArchiveState))
         {
            // No status or a server error: nothing added.
            return null;
         }

         // Each branch below assigns both texts. Only the 429 and 503 branches change the two
         // flags, so every other mapped error is neither retried nor delayed.
         string messageCode;
         string errorMessage;
         bool isRetryable = false;
         bool isDelayRequired = false;

         // The branches are tried in order and the first match wins. A 404 with no body therefore
         // lands on the unknown-route code before the general 404. A 403 on a document path is
         // caught before the organisation-message checks. A 403 elsewhere without a known message
         // falls to the final refused branch.
         if (status == 429)
         {
            // HTTP 429 'Too Many Requests'.

            messageCode = "itgennbz005";
            // A text is taken from the translation key with the English text as its default. The
            // 429 branch is one of two that ask for a retry after a delay.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_too_many_requests",
                                     "Notubiz asks to send fewer requests; the request is repeated after the time it names.");
            // With both flags set, the caller may repeat the request after waiting instead of
            // failing at once.
            isRetryable = true;
            isDelayRequired = true;
         }
         else if (status == 503)
         {
            // 'Service Temporarily Unavailable'.

            messageCode = "itgennbz006";
            // A 503 gets the same retry-with-delay treatment as 429, under its own message code.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_unavailable",
                                     "Notubiz is not available at the moment; the request is repeated after a pause.");
            // The same flag pair as for 429. The 503 gets this far only because the guard above
            // excludes it from the server errors that return null.
            isRetryable = true;
            isDelayRequired = true;
         }
         else if ((status == 403 || (status == 400 && body is null))
                  && url is not null && DocumentPathRegex.IsMatch(url))
         {
            // A document version that Notubiz does not publish.

            messageCode = "itgennbz009";
            // This code, itgennbz009, is shared with the 401 branch, so IsNoRights and
            // IsReadWithoutRows treat a withheld document version like unpublished content. The
            // branch is reached for a 403, or a 400 without a JSON body, on a url that
            // DocumentPathRegex matches.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_version_withheld",
                                     "Notubiz does not publish this version of the document; only its current version is public.");
         }
         else if (status == 404 && body is null)
         {
            // A 404 without a body is the answer to a path that does not exist.

            messageCode = "itgennbz017";
            // The url fills the {0} of the message through FormatSafe and becomes an empty string
            // when the caller passed none.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_route_unknown_par1",
                                     "Notubiz does not know the address {0}; this is a defect of the driver, report it to Draritix.").FormatSafe(url ?? string.Empty);
         }
         else if (status == 404)
         {
            // 'not_found'.

            messageCode = "itgennbz008";
            // itgennbz008 is the code IsNotFound looks for. Only a 404 that does carry a JSON body
            // gets it; a bare 404 got itgennbz017 above.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_not_found",
                                     "Notubiz does not hold what was asked for.");
         }
         else if (status == 401)
         {
            // Content that is not published.

            messageCode = "itgennbz009";
            // The 401 gets itgennbz009, so callers that test IsNoRights match it both by this code
            // and by the HTTP status 401.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_no_rights",
                                     "Notubiz does not publish this content; only members of the council may see it.");
         }
         else if (string.Equals(message, "This organisation is non-active.", StringComparison.Ordinal))
         {
            // 'This organisation is non-active.'.

            messageCode = "itgennbz004";
            // An exact, case-sensitive comparison with the Notubiz message. It is reached only for
            // statuses that no branch above caught, such as a 400 or a 403 off a document path.
            // Its code itgennbz004 is one of the two that IsOrganisationUnavailable matches.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_organisation_non_active",
                                     "The organisation no longer uses Notubiz; select another one with use.");
         }
         else if (string.Equals(message, "This organisation does not exist.", StringComparison.Ordinal))
         {
            // 'This organisation does not exist.'.

            messageCode = "itgennbz026";
            // itgennbz026 is the second code IsOrganisationUnavailable matches.
            // GetOrganisationCode raises the same code for a partition that is not numeric.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_organisation_unknown",
                                     "Notubiz does not know the organisation; take an id of the table Organisations.");
         }
         else if (status == 400 || unknownArchiveState)
         {
            // 'invalid_parameter', including the 500 naming 'archive_state'.

            messageCode = "itgennbz007";
            // Takes every remaining 400 and the 500 about archive_state that the guard let
            // through.
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_invalid_parameter",
                                     "Notubiz refused a value of the request; correct the filter or the parameter named in its message.");
         }
         else
         {
            // The catch-all for every other status below 500 that no branch above matched, such as
            // a 403 off a document path or a 409.
            messageCode = "itgennbz010";
            errorMessage = Translate(owner,
                                     executionOptions,
                                     "fenladex_nbz_request_refused",
                                     "Notubiz refused the request.");
         }

         // The detail joins the translated text, Notubiz's own message (or the raw answer cut to
         // 256 characters when there is no message), the status and the error code. For example,
         // status 400, message "x" and no error_code give "<text> Notubiz: x (HTTP 400, -)".
         string detail = $"{errorMessage} Notubiz: {message ?? responseText?.CutOutWithEllipsis(256)} (HTTP {status}, {errorCode ?? "-"})";

         // The instructions carry the error, with the provider name, the qualified name of the
         // object and the partition, together with the two flags set by the branch above.
         ODataErrorProcessingInstructions errorProcessingInstructions
            = new(new OData4Error(owner,
                                  executionOptions,
                                  messageCode,
                                  detail,

                                  null,
                                  null,
                                  null,

                                  occurredUtc,
                                  Name,
                                  objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),

                                  partitionCode),
                  isRetryable,
                  isDelayRequired);

         // A debug trace of the mapping. When error_code was absent, the quotes in this line stay
         // empty.
         DraritixTrace.WriteLine(owner,
                                  executionOptions,
                                  $"Mapped Notubiz HTTP {status} '{errorCode}' to {messageCode}.",
                                  "itgennbz011",
                                  LoggingLevel.Debug);

         // Reached for every status the guard above let through. The null result is only for the
         // statuses excluded there.
         return errorProcessingInstructions;
      }

      /// <summary>
      /// Creates the exception for a refused authentication. Notubiz needs no credentials: the refusal means
      /// that the content is not published.
      /// </summary>
      public override Exception CreateAuthenticationException(GlobalState owner,
                                                              ExecutionOptions executionOptions,
                                                              SqlExecutionStep? sqlExecutionStep,
                                                              string? messageCode,
                                                              Exception? ex,

                                                              string? errorMessage,
                                                              string? kindRequest,
                                                              string? url,

                                                              ObjectDefinition? objectDefinition,
                                                              string? partitionCode)
      {
         // Empty arguments fall back to the no-rights defaults: code itgennbz009, the no-rights
         // text, and a hint that no log-on is needed. Any value the caller passes is kept as
         // given.
         return new ValidationException(owner,
                                        executionOptions,
                                        string.IsNullOrEmpty(messageCode)
                                           ? "itgennbz009"
                                           : messageCode,
                                        string.IsNullOrEmpty(errorMessage)
                                           ? Translate(owner,
                                                       executionOptions,
                                                       "fenladex_nbz_no_rights",
                                                       "Notubiz does not publish this content; only members of the council may see it.")
                                           : errorMessage,
                                        string.IsNullOrEmpty(kindRequest)
                                           ? Translate(owner,
                                                       executionOptions,
                                                       "fenladex_nbz_no_rights_hint",
                                                       "Notubiz needs no log-on. Choose a meeting, document or register the organisation publishes.")
                                           : kindRequest,
                                        innerException: ex,
                                        partitionCode: partitionCode,
                                        naturalKey: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      }

      /// <summary>
      /// Every user-facing text in this provider goes through this helper: a translation key plus
      /// the English text used by default.
      /// </summary>
      internal static string Translate(GlobalState owner,
                                       ExecutionOptions executionOptions,
                                       string key,
                                       string defaultValue)
      {
         return TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, key, defaultValue);
      }

      /// <summary>
      /// Provides the singular term for partitions.
      /// </summary>
      /// <param name="owner">Owner of the session.</param>
      /// <param name="executionOptions">Options for executing the request.</param>
      /// <returns>The singular term for partitions.</returns>
      public override string GetPartitionsLabelSingular(GlobalState owner,
                                                        ExecutionOptions executionOptions)
      {
         return Translate(owner,
                          executionOptions,
                          "fenladex_nbz_organisation",
                          "Organisation");
      }

      /// <summary>
      /// Provides the plural term for partitions.
      /// </summary>
      /// <param name="owner">Owner of the session.</param>
      /// <param name="executionOptions">Options for executing the request.</param>
      /// <returns>The plural term for partitions.</returns>
      public override string GetPartitionsLabelPlural(GlobalState owner,
                                                      ExecutionOptions executionOptions)
      {
         return Translate(owner,
                          executionOptions,
                          "fenladex_nbz_organisations",
                          "Organisations");
      }

      /// <summary>
      /// Indication of data source's partition support.
      /// </summary>
      public override bool SupportsPartitions => true;

      /// <summary>
      /// Indication whether the data source can be used without any selected partition.
      /// </summary>
      public override bool SupportsNoSelectedPartitions => false;

      /// <summary>
      /// Indication whether multiple partitions can be selected at once.
      /// </summary>
      public override bool SupportsMultipleSelectedPartitions => true;

      /// <summary>
      /// Indication that the data model is static.
      /// </summary>
      public override bool IsDataModelStatic => true;

      /// <inheritdoc />
      public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
         GlobalState owner,
         ExecutionOptions executionOptions,
         SqlExecutionStep? sqlExecutionStep,
         bool failWhenPartitionListNotAvailable)
      {
         // Before the provider is opened there is no partition list. The call reports Disconnected
         // with null info instead of reaching Notubiz.
         if (!IsOpened)
         {
            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     "Get partitions uncached not possible since provider not open.",
                                     "itgennbz019",
                                     LoggingLevel.Debug);

            return (ActionResultStatus.Disconnected, null);
         }

         // Double-checked locking: the outer test skips the lock once the list exists, and the
         // inner test stops a second thread that waited on the lock from loading the organisations
         // again.
         if (Partitions is null)
         {
            lock (partitionLock)
            {
               if (Partitions is null)
               {
                  Partitions = LoadPartitions(owner, executionOptions, sqlExecutionStep);
               }
            }
         }

         // Partitions is set by this point. The ids follow the order of the collection, which is
         // the order Notubiz listed the organisations in.
         List<string> ids = new(Partitions.Count);

         foreach (Partition partition in Partitions)
         {
            ids.Add(partition.Code);
         }

         // The info pairs the full collection with the array of codes that was just built.
         PartitionInfo partitionInfo
            = new(owner,
                  executionOptions,
                  Manager,
                  this,
                  Partitions,
                  ids.ToArray());

         return (ActionResultStatus.Successful, partitionInfo);
      }

      /// <summary>
      /// Reads /organisations through GetJson under the fixed context name "DEFAULT", with the
      /// metadata cache settings merged as a temporary cache. The list is unwrapped from its
      /// "organisations"/"organisation" envelope.
      /// </summary>
      private PartitionCollection LoadPartitions(GlobalState owner,
                                                 ExecutionOptions executionOptions,
                                                 SqlExecutionStep? sqlExecutionStep)
      {
         // The organisations listed by Notubiz are the partitions.

         List<JsonNode> organisations
            = new(NotubizJson.GetWrappedList(GetJson(owner,
                                                     executionOptions,
                                                     sqlExecutionStep,
                                                     BuildQueryUrl("/organisations", Array.Empty<(string, string)>()),
                                                     GetMetadataCacheSettings(owner, executionOptions).
                                                        CloneAndMerge(owner, executionOptions,
                                                                      CacheType.Temporary,
                                                                      IsPublicDataSource),
                                                     null,
                                                     null,
                                                     null,
                                                     "DEFAULT",
                                                     "organisations"),
                                             "organisations",
                                             "organisation"));

         // The capacity is the number of organisations listed. Entries without an id are skipped
         // below, so the collection can end up smaller.
         PartitionCollection partitionObjectCollection
            = new(organisations.Count);

         foreach (JsonNode organisation in organisations)
         {
            // An organisation without a numeric id cannot serve as a partition code and is left
            // out.
            long? id = NotubizJson.GetLong(organisation, "id");

            if (!id.HasValue)
            {
               continue;
            }

            // Invariant formatting keeps the code as plain digits: id 1550 becomes "1550".
            // ParsePartitionId later reads this same text back.
            string partitionId = id.Value.ToString(CultureInfo.InvariantCulture);
            // The trimmed name, or the id itself when Notubiz gives no name.
            string name        = NotubizJson.GetTrimmed(organisation, "name")
                                   ?? partitionId;

            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     $"Register organisation '{partitionId}' as a partition.",
                                     "itgennbz020",
                                     LoggingLevel.Debug);

            // With no selection, every organisation is selected. Otherwise an organisation is
            // selected only when its code is one of the selected codes, compared as exact strings:
            // with {"1550"}, 1550 is selected and 1551 is not.
            bool isSelected = SelectedPartitionCodes is null
                              || Array.IndexOf(SelectedPartitionCodes, partitionId) >= 0;

            // The code and the name each fill two arguments, and the label shows both, such as
            // "Name (1550)".
            partitionObjectCollection.Add(owner, executionOptions,
                                          new(owner, executionOptions,
                                              partitionId, partitionId,
                                              name, name,
                                              false,
                                              isSelected,
                                              true,
                                              forcedLabel: $"{name} ({partitionId})"));
         }

         return partitionObjectCollection;
      }

      /// <summary>
      /// Logs once as a warning that a selected organisation is no longer active at Notubiz.
      /// </summary>
      internal void LogNonActiveOrganisation(GlobalState owner,
                                             ExecutionOptions executionOptions,
                                             string organisationId)
      {
         // TryAdd fails when the id was added before, so the warning is written once per
         // organisation id for as long as this provider keeps the set.
         if (!nonActiveLogged.TryAdd(organisationId, true))
         {
            return;
         }

         // The warning reuses the message code itgennbz004 of the non-active mapping and names the
         // organisation in its text.
         DraritixTrace.WriteLine(owner,
                                  executionOptions,
                                  Translate(owner,
                                            executionOptions,
                                            "fenladex_nbz_organisation_non_active_par1",
                                            "The organisation {0} no longer uses Notubiz and answers no rows; leave it out with use.").FormatSafe(organisationId),
                                  "itgennbz004",
                                  LoggingLevel.Warning);
      }

      /// <summary>
      /// The file tree is created on first use and kept in fileTree; every file operation below
      /// goes to it.
      /// </summary>
      private FileManagementTree FileTree => fileTree ??= new(new NotubizFileTreeSource(this));

      /// <inheritdoc />
      public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner,
                                                           ExecutionOptions executionOptions,
                                                           string folderPath)
      {
         // This method and the file-management methods after it pass their arguments unchanged to
         // the tree. The first call of any of them builds the tree.
         return FileTree.ListFolder(owner, executionOptions, folderPath);
      }

      /// <inheritdoc />
      public byte[] ReadFile(GlobalState owner,
                             ExecutionOptions executionOptions,
                             string filePath,
                             string? version,
                             long offset,
                             int length)
      {
         return FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);
      }

      /// <inheritdoc />
      public FileManagementEntry WriteFile(GlobalState owner,
                                           ExecutionOptions executionOptions,
                                           string filePath,
                                           long offset,
                                           long size,
                                           byte[] data,
                                           bool newVersion)
      {
         return FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
      }

      /// <inheritdoc />
      public FileManagementEntry CreateFolder(GlobalState owner,
                                              ExecutionOptions executionOptions,
                                              string folderPath)
      {
         return FileTree.CreateFolder(owner, executionOptions, folderPath);
      }

      /// <inheritdoc />
      public void Delete(GlobalState owner,
                         ExecutionOptions executionOptions,
                         string path)
      {
         FileTree.Delete(owner, executionOptions, path);
      }

      /// <inheritdoc />
      public FileManagementEntry Move(GlobalState owner,
                                      ExecutionOptions executionOptions,
                                      string sourcePath,
                                      string targetPath)
      {
         return FileTree.Move(owner, executionOptions, sourcePath, targetPath);
      }

      /// <inheritdoc />
      public FileManagementChanges GetChanges(GlobalState owner,
                                              ExecutionOptions executionOptions,
                                              string cursor)
      {
         return FileTree.GetChanges(owner, executionOptions, cursor);
      }

      /// <inheritdoc />
      public bool IsReadOnly(GlobalState owner,
                             ExecutionOptions executionOptions)
      {
         // The answer comes from the tree alone; owner and options are not used.
         return FileTree.IsReadOnly;
      }

      /// <inheritdoc />
      public string GetWebAddress(GlobalState owner,
                                  ExecutionOptions executionOptions,
                                  string path)
      {
         return FileTree.GetWebAddress(owner, executionOptions, path);
      }

      /// <summary>
      /// The throughput limits of the Notubiz provider.
      /// </summary>
      public static StaticThroughputTable StaticThroughputOfNotubizProvider => ThroughputSettings.Throughput;

      /// <inheritdoc />
      public override StaticThroughputTable StaticThroughput => StaticThroughputOfNotubizProvider;

      /// <inheritdoc />
      protected override IEnumerable<NamedArray> FetchDataOnePartition(GlobalState owner,
                                                                       ExecutionOptions executionOptions,
                                                                       string? serviceUrl,
                                                                       string partitionCode,
                                                                       string basePath,
                                                                       List<JsonWalkInfo> allFieldTypes,
                                                                       ObjectDefinition objectDefinition,
                                                                       JsonDatabaseColumnDefinitionCollection fields,
                                                                       QueryObject? queryObject,
                                                                       ParameterList? parameters,
                                                                       SqlExecutionStep? sqlExecutionStep,
                                                                       string? callSafeNameOverrule,
                                                                       HashSet<string> selectFields,
                                                                       NamedArrayPool namedArrayPool)
      {
         // An object definition whose Tag is a ColumnKind2 is read by GetNamedArrays with a
         // ParameterReader built from this call. Every other definition goes to the base reader
         // unchanged.
         if (objectDefinition.Tag is ColumnKind2 view)
         {
            return GetNamedArrays(new(owner, executionOptions, sqlExecutionStep, view, objectDefinition, queryObject, parameters, partitionCode),
                                  allFieldTypes,
                                  fields,
                                  serviceUrl,
                                  partitionCode,
                                  selectFields,
                                  namedArrayPool);
         }

         return base.FetchDataOnePartition(owner,
                                           executionOptions,
                                           serviceUrl,
                                           partitionCode,
                                           basePath,
                                           allFieldTypes,
                                           objectDefinition,
                                           fields,
                                           queryObject,
                                           parameters,
                                           sqlExecutionStep,
                                           callSafeNameOverrule,
                                           selectFields,
                                           namedArrayPool);
      }

      /// <summary>
      /// Reads the rows of a fetched page.
      /// </summary>
      /// <param name="context">The page's call.</param>
      /// <param name="page">The fetched page.</param>
      /// <param name="allFieldTypes">The field types.</param>
      /// <param name="fields">The definition's columns.</param>
      /// <param name="serviceUrl">The endpoint.</param>
      /// <param name="partitionCode">The partition.</param>
      /// <param name="selectFields">The columns the statement asks for.</param>
      /// <param name="namedArrayPool">The rows' pool.</param>
      /// <returns>The page's rows.</returns>
      private List<NamedArray> ReadRows(ParameterReader context,
                                        JsonArray page,
                                        List<JsonWalkInfo> allFieldTypes,
                                        JsonDatabaseColumnDefinitionCollection fields,
                                        string serviceUrl,
                                        string partitionCode,
                                        HashSet<string> selectFields,
                                        NamedArrayPool namedArrayPool)
      {
         List<NamedArray> rows
            = new(page.Count);

         // An empty page returns the empty list without calling the JSON reader.
         if (page.Count == 0)
         {
            return rows;
         }

         // The reader needs a counter passed by reference. Its value is not used after the call.
         long dummyRecordsRead
            = 0;

         // The whole page is handed over as one JSON value, and the reader adds its rows to the
         // rows list in place.
         ReadDataFromJsonToken(context.State,
                               context.Options,
                               context.ExecutionStep,
                               JsonValueRef.Of(context.State, context.Options, page),
                               null,
                               null,
                               allFieldTypes,
                               rows,
                               context.Definition,
                               fields,
                               context.Query,
                               context.Parameters,
                               ref dummyRecordsRead,
                               new(),
                               serviceUrl,
                               partitionCode,
                               selectFields,
                               null,
                               namedArrayPool);

         return rows;
      }

      /// <summary>
      /// Whether the exception or one of its inner exceptions carries one of the message codes or HTTP statuses.
      /// </summary>
      private static bool MatchesErrorCodeOrStatus(Exception ex, string[] errorCodes, int[] statusCodes)
      {
         // Walks the exception and each of its inner exceptions in turn. The first level that
         // matches ends the walk with true.
         for (Exception? current = ex; current is not null; current = current.InnerException)
         {
            // The HTTP status is read from the exception's Data under this key. Only a boxed int
            // counts, and only a status in the given list matches.
            if (current.Data["draritix-http-response-status-code-number"] is int statusCode
                && Array.IndexOf(statusCodes, statusCode) >= 0)
            {
               return true;
            }

            foreach (string errorCode in errorCodes)
            {
               // A message code counts when it appears anywhere in the message, compared
               // case-sensitively. For example, any message containing "itgennbz008" satisfies
               // IsNotFound.
               if (current.Message.Contains(errorCode, StringComparison.Ordinal))
               {
                  return true;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Notubiz does not hold what was asked for.
      /// </summary>
      private static bool IsNotFound(Exception ex)
      {
         // Matches by code only. A 404 without a body was given itgennbz017, so it does not count
         // as not found here.
         return MatchesErrorCodeOrStatus(ex, new[] { "itgennbz008" }, Array.Empty<int>());
      }

      /// <summary>
      /// Whether there is nothing to read: not found or not published.
      /// </summary>
      public static bool IsReadWithoutRows(Exception ex)
      {
         // True for the not-found code and for every no-rights case, including a withheld document
         // version, since that shares code itgennbz009.
         return IsNotFound(ex) || IsNoRights(ex);
      }

      /// <summary>
      /// The content is not published: HTTP 401 or the matching message code.
      /// </summary>
      private static bool IsNoRights(Exception ex)
      {
         // The status 401 or the code itgennbz009 is enough, so a withheld document version mapped
         // from a 403 also counts.
         return MatchesErrorCodeOrStatus(ex, new[] { "itgennbz009" }, new[] { 401 });
      }

      /// <summary>
      /// The organisation is no longer active or does not exist.
      /// </summary>
      private static bool IsOrganisationUnavailable(Exception ex)
      {
         // Matches the non-active code itgennbz004 and the unknown-organisation code itgennbz026.
         return MatchesErrorCodeOrStatus(ex, new[] { "itgennbz004", "itgennbz026" }, Array.Empty<int>());
      }

      /// <summary>
      /// Creates the exception of the kind 'non-conformant response'.
      /// </summary>
      /// <param name="context">The call of the page.</param>
      /// <param name="message">Why the answer cannot be used.</param>
      /// <param name="answer">The answer itself, when available.</param>
      /// <returns>The exception.</returns>
      private static Exception CreateUnexpectedAnswerException(ParameterReader context,
                                                               string message,
                                                               string? answer)
      {
         // The answer is cut to 256 characters with an ellipsis. A missing answer leaves the
         // second placeholder empty.
         return new DraritixSystemException(context.State,
                                             context.Options,
                                             "itgennbz014",
                                             Translate(context.State,
                                                       context.Options,
                                                       "fenladex_nbz_unexpected_answer_par2",
                                                       "Notubiz answered {0} in a shape the driver does not know: {1}").FormatSafe(message,
                                                                                                                                   answer?.CutOutWithEllipsis(256) ?? string.Empty));
      }

      /// <summary>
      /// Fetches the JSON of a url within the context of a call.
      /// </summary>
      private JsonNode? FetchJson(ParameterReader context,
                                  string url,
                                  CacheSettings? cacheSettings = null)
      {
         // The partition (ContextName) and the objects of the call go with each request. Without
         // explicit cache settings, the provider's regular settings apply.
         return GetJson(context.State,
                        context.Options,
                        context.ExecutionStep,
                        url,
                        cacheSettings ?? GetCacheSettings(context.State, context.Options),
                        context.Definition,
                        context.Query,
                        context.Parameters,
                        context.ContextName,
                        null);
      }

      /// <summary>
      /// Fetches the JSON of a url and verifies that it is an object holding the named property.
      /// </summary>
      private JsonNode FetchJsonContaining(ParameterReader context,
                                           string url,
                                           string arrayProperty,
                                           CacheSettings? cacheSettings = null)
      {
         JsonNode? answer = FetchJson(context, url, cacheSettings);

         // Anything other than a JSON object that holds the property, such as an array, null, or
         // an object without the key, is refused. The url fills the first placeholder of the
         // message.
         if (answer is not JsonObject envelope || !envelope.ContainsKey(arrayProperty))
         {
            throw CreateUnexpectedAnswerException(context, url, answer?.ToJsonString());
         }

         return answer;
      }

      private JsonNode? TryFetchJson(ParameterReader context,
                                     string url,
                                     string arrayProperty)
      {
         try
         {
            // Only the organisation-unavailable errors are caught below. Every other failure,
            // including a refused answer shape, goes on to the caller.
            return FetchJsonContaining(context, url, arrayProperty, null);
         }
         catch (Exception ex) when (IsOrganisationUnavailable(ex))
         {
            // An organisation that is no longer active or does not exist; logged once with its number.

            LogNonActiveOrganisation(context.State, context.Options, context.ContextName);

            // Null tells the caller that this organisation gives no rows. The warning names
            // ContextName, which is the organisation id of the partition.
            return null;
         }
      }

      /// <summary>
      /// Fetches a meeting; a meeting that is not published or not known is left out.
      /// </summary>
      private JsonNode? FetchMeeting(ParameterReader context,
                                     long meetingId)
      {
         // For example, meeting 42 gives the path /events/meetings/42, formatted invariantly.
         string url = BuildQueryUrl("/events/meetings/" + meetingId.ToString(CultureInfo.InvariantCulture), Array.Empty<(string, string)>());

         try
         {
            // The answer must be an object with a "meeting" property. Only that inner node is
            // returned.
            return NotubizJson.Get(FetchJsonContaining(context, url, "meeting", null), "meeting");
         }
         catch (Exception ex) when (IsNoRights(ex))
         {
            // An unpublished meeting is written as a warning and skipped. The no-rights filter is
            // tested first, so an exception that carries both codes counts as no rights.
            DraritixTrace.WriteLine(context.State,
                                     context.Options,
                                     Translate(context.State,
                                               context.Options,
                                               "fenladex_nbz_meeting_skipped_par1",
                                               "The meeting {0} is left out: only members of the council may see it.").FormatSafe(meetingId),
                                     "itgennbz009",
                                     LoggingLevel.Warning);

            return null;
         }
         catch (Exception ex) when (IsNotFound(ex))
         {
            // An unknown meeting is only written at debug level, because leaving it out is
            // expected.
            DraritixTrace.WriteLine(context.State,
                                     context.Options,
                                     $"Notubiz does not know meeting {meetingId}; it is left out.",
                                     "itgennbz018",
                                     LoggingLevel.Debug);

            // Every other failure of the fetch is not caught and goes on to the caller.
            return null;
         }
      }

      /// <summary>
      /// The partition is the numeric id of the organisation.
      /// </summary>
      private static long? ParsePartitionId(ParameterReader context)
      {
         // NumberStyles.Integer allows surrounding white space and a leading sign: " 1550" gives
         // 1550, and "abc" or an empty name gives null.
         return long.TryParse(context.ContextName,
                              NumberStyles.Integer,
                              CultureInfo.InvariantCulture,
                              out long organisationId)
                   ? organisationId
                   : null;
      }

      /// <summary>
      /// The partition as organisation id text; a partition that names no organisation is refused.
      /// </summary>
      private static string GetOrganisationCode(ParameterReader context)
      {
         // Writing the number back normalises the text, so "+1550" becomes "1550". A partition
         // that does not parse raises a ValidationException with code itgennbz026.
         return ParsePartitionId(context)?.ToString(CultureInfo.InvariantCulture)
                ?? throw new ValidationException(context.State,
                                                 context.Options,
                                                 "itgennbz026",
                                                 Translate(context.State,
                                                           context.Options,
                                                           "fenladex_nbz_partition_not_organisation_par1",
                                                           "The partition {0} is no organisation of Notubiz; select one with use, such as use 1550@nbz.").FormatSafe(context.ContextName));
      }

      /// <summary>
      /// The filters of the query when all of them are AND-ed; otherwise none.
      /// </summary>
      internal static IEnumerable<SimpleFilter> GetAndFilters(QueryObject? queryObject)
      {
         // Filters are handed out only when every one of them is AND-ed. With any OR, or no filter
         // at all, callers see none and fetch without narrowing.
         return queryObject is not null && queryObject.HasAnyFilter && queryObject.AreAllFiltersAnd
                   ? queryObject.GetAllFilters()
                   : Array.Empty<SimpleFilter>();
      }

      /// <summary>
      /// Extracts the ids of an equality or in-list predicate on the id column; null when there is none.
      /// </summary>
      internal static List<long>? GetIdFilterValues(GlobalState owner,
                                                    ExecutionOptions executionOptions,
                                                    QueryObject? queryObject,
                                                    string organisationIdField)
      {
         // The first filter on the column with Equals or In decides the result. Filters on the
         // column with other operators are passed over.
         foreach (SimpleFilter filter in GetAndFilters(queryObject))
         {
            if (!string.Equals(filter.Field?.Name, organisationIdField, StringComparison.OrdinalIgnoreCase))
            {
               continue;
            }

            if (filter.CompareOperator == CompareOperator.Equals)
            {
               // An equality whose value is not a whole number gives an empty list, not null. For
               // "12.5", callers learn that an id predicate exists but names no usable id.
               long? single = ConvertToLong(owner, executionOptions, filter.Value);

               return single.HasValue ? new() { single.Value } : new();
            }

            // A string also enumerates its characters, so it is excluded; a text value in an In
            // filter gives no id list from this filter.
            if (filter.CompareOperator == CompareOperator.In
                && filter.Value is System.Collections.IEnumerable many
                && many is not string)
            {
               List<long> ids = new();

               // Values that do not convert are dropped: {1, "x", 3} gives [1, 3]. If none
               // convert, the list is empty.
               foreach (object? value in many)
               {
                  long? organisationId = ConvertToLong(owner, executionOptions, value);

                  if (organisationId.HasValue)
                  {
                     ids.Add(organisationId.Value);
                  }
               }

               return ids;
            }
         }

         // Null means the query has no id predicate that can be used.
         return null;
      }

      /// <summary>
      /// Extracts the value of an equality predicate on a column as text.
      /// </summary>
      internal static string? GetTextFilterValue(GlobalState owner,
                                                 ExecutionOptions executionOptions,
                                                 QueryObject? queryObject,
                                                 string column)
      {
         foreach (SimpleFilter filter in GetAndFilters(queryObject))
         {
            if (filter.CompareOperator == CompareOperator.Equals
                && string.Equals(filter.Field?.Name, column, StringComparison.OrdinalIgnoreCase))
            {
               // The first matching equality wins and is turned into invariant text. Other
               // operators on the column are ignored.
               return DataBasicUtility.ConvertToString(owner,
                                                       executionOptions,
                                                       filter.Value,
                                                       CultureInfo.InvariantCulture);
            }
         }

         return null;
      }

      /// <summary>
      /// The bounds of a date column as the predicates name them, taken as UTC.
      ///
      /// Equalities raise the lower bound and cap the upper, inequalities raise or lower their one side; a
      /// predicate that cannot be read as a date is ignored.
      ///</summary>
      internal static (DateTime? from, DateTime? upTo) GetDateRange(GlobalState owner,
                                                                    ExecutionOptions executionOptions,
                                                                    QueryObject? queryObject,
                                                                    string column)
      {
         // Both bounds start open. A bound stays null when no predicate on the column sets it.
         DateTime? from  = null;
         DateTime? upTo  = null;

         foreach (SimpleFilter filter in GetAndFilters(queryObject))
         {
            if (!string.Equals(filter.Field?.Name, column, StringComparison.OrdinalIgnoreCase))
            {
               continue;
            }

            DateTime? date = ConvertToDateTime(owner, executionOptions, filter.Value);

            if (!date.HasValue)
            {
               continue;
            }

            switch (filter.CompareOperator)
            {
               case CompareOperator.Equals:
                  // An equality sets both bounds to its date: MinDate keeps the later of the two
                  // dates and MaxDate keeps the earlier. With a lower bound already on an earlier
                  // day, "= day D" moves both bounds to day D.
                  from = MinDate(from, date.Value);
                  upTo = MaxDate(upTo, date.Value);
                  break;

               // Strict and inclusive comparisons are treated alike. Two lower bounds keep the
               // later date, so ">= day A and > day B", with B after A, gives from = B.
               case CompareOperator.MoreThan:
               case CompareOperator.MoreThanOrEqual:
                  from = MinDate(from, date.Value);
                  break;

               // Two upper bounds keep the earlier date. Operators not listed in this switch, such
               // as not-equal, leave the bounds unchanged.
               case CompareOperator.LessThan:
               case CompareOperator.LessThanOrEqual:
                  upTo = MaxDate(upTo, date.Value);
                  break;
            }
         }

         return (from, upTo);
      }

      /// <summary>
      /// Gives the later of the current value and the candidate, or the candidate when there is no
      /// current value.
      /// </summary>
      private static DateTime MinDate(DateTime? current, DateTime candidate)
      {
         return current.HasValue && candidate <= current.Value ? current.Value : candidate;
      }

      /// <summary>
      /// Gives the earlier of the current value and the candidate, or the candidate when there is
      /// no current value.
      /// </summary>
      private static DateTime MaxDate(DateTime? current, DateTime candidate)
      {
         return current.HasValue && candidate >= current.Value ? current.Value : candidate;
      }

      internal static long? ConvertToLong(GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          object? value)
      {
         // The value is first made into invariant text, so a number, a string and another numeric
         // type are all parsed the same way.
         string? text = value is null
                           ? null
                           : DataBasicUtility.ConvertToString(owner,
                                                              executionOptions,
                                                              value,
                                                              CultureInfo.InvariantCulture);

         // A decimal parse with Float style accepts exponents: "4.2e1" gives 42, while "42.5"
         // gives null. A whole value outside the long range makes the explicit cast throw an
         // OverflowException.
         return text is not null
                && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal numeric)
                && numeric == decimal.Truncate(numeric)
                   ? (long)numeric
                   : null;
      }

      internal static DateTime? ConvertToDateTime(GlobalState owner,
                                                  ExecutionOptions executionOptions,
                                                  object? value)
      {
         // A DateTime value is relabelled as UTC without conversion, so a local value keeps its
         // clock reading.
         if (value is DateTime dateTime)
         {
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
         }

         if (value is DateTimeOffset offset)
         {
            // An offset value is converted to UTC, so its clock reading shifts by the offset.
            return offset.UtcDateTime;
         }

         string? text = value is null
                           ? null
                           : DataBasicUtility.ConvertToString(owner,
                                                              executionOptions,
                                                              value,
                                                              CultureInfo.InvariantCulture);

         // Text without an offset is read as UTC. Text with an offset is adjusted to UTC. Text
         // that does not parse as a date gives null.
         return text is not null
                && DateTime.TryParse(text,
                                     CultureInfo.InvariantCulture,
                                     DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
                                     out DateTime parsed)
                   ? DateTime.SpecifyKind(parsed, DateTimeKind.Utc)
                   : null;
      }
   }
