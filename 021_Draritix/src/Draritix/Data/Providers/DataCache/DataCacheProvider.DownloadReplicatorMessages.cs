/*
 * Downloads Data Replicator messages for one agreement code from the customer service in pages,
 * stores each page in the backing database, and can delete each stored page on the remote queue.
 * Per-group message statistics are then merged into a local statistics table.
 * DownloadDataReplicatorMessages checks the licence, agreement code and token, then, under
 * _writeLock, repeats fetch, store and optional delete until an empty page, a short page or the
 * total cap ends the run. Each page is grouped by provider, data container, partition, action,
 * object entity and sub-object entity. These groups accumulate in one list, which the finally
 * block merges with the table: matching rows are updated and new groups are bulk-inserted under a
 * second lock. Callers read the row count, batch count and retrieved ID range back through out
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Downloading happens only when getMessages is true. Otherwise the out values come back as
    /// null or zero and no remote request is made, so deleteMessages has an effect only together
    /// with getMessages. minimumId and maximumId bound the first request. All other filter
    /// arguments are passed unchanged to every fetch and delete request. A non-empty deviatingToken
    /// replaces the provider's Token. On any exception inside the loop, the batch and row counts
    /// reached so far are attached to the exception's Data before it is rethrown.
    /// </summary>
    public void DownloadDataReplicatorMessages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string agreementCodeIdentification,
        decimal? minimumId,
        decimal? maximumId,
        bool getMessages,
        bool deleteMessages,
        long? maximumNumberOfRowsToRetrieveTotal,
        long? maximumNumberOfRowsToRetrievePerRequest,
        string? receivingUrl,
        string? action,
        string? objectEntity,
        string? applClientId,
        string? providerName,
        string? dataContainerId,
        string? applPartition,
        DateTime? minimumDateReceivedUtc,
        DateTime? maximumDateReceivedUtc,
        string deviatingToken,
        out long rowCountDownloaded,
        out int? minimumIdRetrieved,
        out int? maximumIdRetrieved,
        out int batchesDownloaded)
    {
#pragma warning disable FENLADEX0126
        // The licence check runs before any argument check, database access or trace output in
        // this method, so an unlicensed caller is rejected before the agreement code or token is
        // even looked at.
        if (!FunctionLicenseRequirementsBase
#pragma warning restore FENLADEX0126
                .GetCurrent(owner, executionOptions)
                .IsLicensed(
                    owner,
                    executionOptions,
                    Application.GetMyApp(owner, executionOptions),
                    "fenladex_data_cache_download_messages"
                ))
        {
            throw new DraritixLicenceException(
                owner: owner,
                executionOptions: executionOptions,
                "itgenlic475",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_cloud_lic475_user_message"
                ),
                hint: Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_cloud_lic475_hint"
                )
            );
        }

        // The agreement code is required because it is sent as licenseContractCode on every remote
        // request and written into every event log description; null and empty both fail here,
        // before the backing database is opened.
        if (string.IsNullOrEmpty(agreementCodeIdentification))
        {
            throw new DraritixSystemException(
                owner: owner,
                executionOptions: executionOptions,
                "itgendch470",
                "Missing agreement code."
            );
        }

        // The backing database must be open before the statistics table definition and fields are
        // looked up further down; the same call is repeated before each page is stored, because
        // the loop can run for many pages.
        EnsureBackingDatabaseOpened(
            owner,
            executionOptions,
            sqlExecutionStep
        );

        // tsStart is reused as a stopwatch start. For the first batch, the elapsed time runs from
        // here, so it includes the setup below. For later batches it runs from the last reset,
        // which happens before the previous batch was stored or deleted.
        var tsStart = DateTime.UtcNow;
#pragma warning disable FENLADEX0126
        // Nullable values formatted with N0 render as an empty string when null, so an open-ended
        // ID range shows blanks in this trace rather than a number.
        DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
            owner,
            executionOptions,
            $"Retrieve Data Replicator messages for '{agreementCodeIdentification}' from ID {minimumId:N0} up to and including ID {maximumId:N0}, get {getMessages}, delete {deleteMessages}.",
            "itgendch972"
        );
#pragma warning disable FENLADEX0126
        DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
            owner,
            executionOptions,
            $"Filter receiving URL: {receivingUrl}, action: {action}, object entity: {objectEntity}, client ID: {applClientId}, provider: {providerName}, data container ID: {dataContainerId}, partition: {applPartition}, minimum date received: {minimumDateReceivedUtc}, maximum date received: {maximumDateReceivedUtc}, maximum number of messages per request: {maximumNumberOfRowsToRetrievePerRequest:N0}, maximum number of messages total: {maximumNumberOfRowsToRetrieveTotal:N0}.",
            "itgendch973"
        );

        // An explicit token wins only when it is non-empty. Example: deviatingToken "" and Token
        // "abc" yields "abc", while deviatingToken "xyz" yields "xyz" whatever Token holds.
        var token = string.IsNullOrEmpty(deviatingToken)
            ? Token
            : deviatingToken;

        // This check runs before the write lock is taken, so a call without any token fails at
        // once instead of first waiting for another download in progress to release _writeLock.
        if (string.IsNullOrEmpty(token))
        {
            throw new ValidationException(
                owner: owner,
                executionOptions: executionOptions,
                "itgendch471",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch471_user_message"
                ),
                kindRequest: Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch471_hint"
                )
            );
        }

        // Only one thread at a time can run the download, store, delete and statistics merge for
        // this lock object. Everything up to the final out assignments happens while it is held,
        // including every remote request, so a long download blocks other callers of this lock.
        lock (_writeLock)
        {
            if (getMessages)
            {
                if (string.IsNullOrEmpty(token))
                {
                    throw new DraritixSqlException(
                        owner: owner,
                        executionOptions: executionOptions,
                        "itgendch096",
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_dch096_user_message"
                        ),
                        kindRequest: Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_dch096_hint"
                        )
                    );
                }

                // pageSize is both the number of rows asked for per request and the threshold that
                // ends the loop: a page shorter than pageSize is taken to be the last one.
                long pageSize;

                // An explicit per-request maximum is clamped into the range 100 to 100000.
                // Example: 250000 becomes 100000, 50 becomes 100 and 5000 stays 5000. A null
                // maximum falls back to MessageCountPerCustomerServiceRequest without any
                // clamping.
                if (maximumNumberOfRowsToRetrievePerRequest.HasValue)
                {
                    pageSize = maximumNumberOfRowsToRetrievePerRequest.Value;

                    if (pageSize > 100000L)
                    {
#pragma warning disable FENLADEX0126
                        DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                            owner,
                            executionOptions,
                            $"Reduce number of messages to retrieve per request from requested {pageSize:N0} to absolute maximum of {100000:N0}.",
                            "itgendch974"
                        );

                        pageSize = 100000L;
                    }

                    if (pageSize < 100L)
                    {
#pragma warning disable FENLADEX0126
                        DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                            owner,
                            executionOptions,
                            $"Increase number of messages to retrieve per request from requested {pageSize:N0} to absolute maximum of {100:N0}.",
                            "itgendch975"
                        );

                        pageSize = 100L;
                    }

                }
                else
                {
                    pageSize = MessageCountPerCustomerServiceRequest;
                }

                // The out parameters are set before the try. The catch block reads
                // rowCountDownloaded and batchesDownloaded, and the compiler requires out
                // parameters to be assigned before the method can return from the try.
                minimumIdRetrieved = null;
                maximumIdRetrieved = null;
                rowCountDownloaded = 0;
                batchesDownloaded = 0;

                // metaProvider is the backing database provider. It serves the statistics fetch,
                // update and bulk insert, and its DataContainerId is sent to the customer service
                // on every request as backingDataContainerId.
                var metaProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

                // The statistics table specification is resolved against the backing database
                // provider, and its object definition supplies the table name and fields for the
                // collection built below.
                var incomingWebhookEventSet = DCDE27B5_GetDcIncomingMessageStatisticsTableSpecification(owner, executionOptions, sqlExecutionStep, metaProvider).GetObjectDefinition(owner, executionOptions, true);

                // The same field collection is passed to Fetch, Update and InsertBulk later on, so
                // the column objects looked up from it name and position the statistics columns
                // consistently in all three operations.
                var incomingWebhookEventTable = CreateEntityFieldCollection(
                           owner,
                           executionOptions,
                           sqlExecutionStep,
                           incomingWebhookEventSet.TableName,
                           incomingWebhookEventSet.GetFields(owner, executionOptions, sqlExecutionStep),
                           CC_METADATA_PRIMARY_KEY_FIELD_NAME
                       );

                // Each statistics column is looked up once by its database name. entryColumn is
                // the "action" column. These objects give names for the fetch and update, and
                // positions for the rows built for the bulk insert.
                var idColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "id");
                var countColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "cnt");
                var downloadCountColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "download_cnt");
                var dateReceivedFirstColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "date_received_first");
                var dateReceivedLastColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "date_received_last");
                var providerNameColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "provider_name");
                var dataContainerIdColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "data_container_id");
                var partitionColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "appl_partition_c");
                var entryColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "action");
                var objectEntityColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "object_entity");
                var subObjectEntityColumn = incomingWebhookEventTable.GetField(owner, executionOptions, "subobject_entity");

                // The list collects the grouped statistics of every stored page across the whole
                // run. It is declared outside the try so that the finally block can still merge
                // whatever was collected when the loop fails partway.
                var downloadGroupStatisticsAll = new List<DownloadGroupStatistics>();

                // The try covers the whole paging loop. Its finally merges the statistics for
                // every page stored so far, whether the loop ends by a short or empty page, by the
                // total cap, by cancellation or by an exception.
                try
                {
                    // DRARETRO, IUID and the licence ID identify this installation to the customer
                    // service. A missing value stops the run before any remote request is made.
                    var draretro = DraretroUtility.GetDraretro(
                        owner,
                        executionOptions
                    );

                    var iuid = IuidUtility.GetIuid(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        draretro
                    );

                    // The GUI language is passed to the customer service with every request; an
                    // empty value falls back to "en" below rather than failing the run.
                    var guiLanguage = executionOptions.GuiLanguage;

                    if (string.IsNullOrEmpty(draretro))
                    {
                        throw new DraritixSystemException(
                            owner: owner,
                            executionOptions: executionOptions,
                            "itgendch472",
                            "Missing DRARETRO."
                        );
                    }

                    if (string.IsNullOrEmpty(iuid))
                    {
                        throw new DraritixSystemException(
                            owner: owner,
                            executionOptions: executionOptions,
                            "itgendch473",
                            "Missing IUID."
                        );
                    }

                    if (string.IsNullOrEmpty(guiLanguage))
                    {
                        guiLanguage = "en";
                    }

                    // The pool is handed to RegisterDataReplicatorMessages for each page; the
                    // finally block asks for it again, because this variable is scoped to the try.
                    var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                    // Both a missing licence info object and an empty licence ID stop the run
                    // here, before the first remote request; the ID is sent as
                    // licenseKeyIdentifier with every fetch and delete.
                    var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                    if (licenseInfo == null)
                    {
                        throw new DraritixSystemException(
                            owner: owner,
                            executionOptions: executionOptions,
                            "itgendci410",
                            "Missing license info."
                        );
                    }

                    var licenseId = licenseInfo.Id;

                    if (string.IsNullOrEmpty(licenseId))
                    {
                        throw new DraritixSystemException(
                            owner: owner,
                            executionOptions: executionOptions,
                            "itgendci411",
                            "Missing license info ID."
                        );
                    }

                    // The loop has no fixed bound. It ends only through one of three breaks or an
                    // exception: an empty or null page, a page shorter than pageSize, or the total
                    // row cap being reached.
                    while (true)
                    {
                        // Cancellation is checked once per batch, before the next remote request.
                        // A cancelled run throws, gets its counts attached in the catch, and still
                        // merges the statistics of the pages already stored.
                        executionOptions.CancellationToken.ThrowIfCancellationRequested();

                        // Every fetch asks only to get messages, never to delete, whatever the
                        // caller's deleteMessages says. Deletion is a separate request made after
                        // the page has been stored locally, so a page is never removed remotely
                        // before it is saved.
                        var incomingMessages = CustomerServiceClientUtility.GetDataReplicatorMessages(
                            owner: owner,
                            executionOptions: executionOptions,
                            manager: Manager,
                            draretro: draretro,
                            iuid: iuid,
                            licenseContractCode: agreementCodeIdentification,
                            licenseKeyIdentifier: licenseId,
                            token: token,
                            minimumId: minimumId,
                            maximumId: maximumId,
                            getMessages: true,
                            deleteMessages: false,
                            maximumNumberOfRowsToRetrieve: pageSize,
                            backingDataContainerId: metaProvider.DataContainerId,
                            receivingUrl: receivingUrl,
                            action: action,
                            objectEntity: objectEntity,
                            applClientId: applClientId,
                            providerName: providerName,
                            dataContainerId: dataContainerId,
                            applPartition: applPartition,
                            minimumDateReceived: minimumDateReceivedUtc,
                            maximumDateReceived: maximumDateReceivedUtc,
                            guiLanguageCode: guiLanguage
                        );

                        // The counter grows for every request, including one that returns nothing.
                        // Example: a run whose first page is empty ends with batchesDownloaded 1
                        // and rowCountDownloaded 0.
                        batchesDownloaded++;

                        // For the first batch this is the time since the method started; for later
                        // batches it is the time since tsStart was last reset, before the previous
                        // batch was stored or deleted.
                        var tsElapsed = (DateTime.UtcNow - tsStart).TotalMilliseconds;

#pragma warning disable FENLADEX0126
                        // The token appears in this trace only in the shortened form produced by
                        // CutOutWithEllipsis(7), and the line goes through the sensitive trace
                        // writer rather than the plain one.
                        DraritixTrace.WriteSensitiveLine(
#pragma warning restore FENLADEX0126
                            owner,
                            executionOptions,
                            $"Download batch #{batchesDownloaded}: Customer Service token '{token.CutOutWithEllipsis(7)}', duration: {tsElapsed:N0} ms.",
                            "itgendci269",
                            duration: tsElapsed
                        );

                        // A null result adds nothing to the running total and is then handled like
                        // an empty page, which ends the loop.
                        if (incomingMessages != null)
                        {
                            rowCountDownloaded += incomingMessages.Count;
                        }

                        {
                            // The description repeats the filter arguments that were set, so each
                            // batch's event log entry shows which subset of messages was
                            // requested. It is written for every batch, including an empty last
                            // one.
                            var description = new StringBuilder(256);
                            description.Append("Download batch #");
                            description.AppendFormat("{0:N0}", batchesDownloaded);
                            description.Append(": total downloaded ");
                            description.AppendFormat("{0:N0}", rowCountDownloaded);
                            description.Append(" webhook events for identification license contract '");
                            description.Append(agreementCodeIdentification);
                            description.Append("'");

                            if (minimumId.HasValue)
                            {
                                description.Append(" from ID ");
                                description.Append(minimumId);
                            }

                            if (maximumId.HasValue)
                            {
                                description.Append(" through ID ");
                                description.Append(maximumId);
                            }

                            if (!string.IsNullOrEmpty(receivingUrl))
                            {
                                description.Append(", receiving URL ");
                                description.Append(receivingUrl);
                            }

                            if (!string.IsNullOrEmpty(action))
                            {
                                description.Append(", action ");
                                description.Append(action);
                            }

                            if (!string.IsNullOrEmpty(objectEntity))
                            {
                                description.Append(", object entity ");
                                description.Append(objectEntity);
                            }

                            if (!string.IsNullOrEmpty(applClientId))
                            {
                                description.Append(", client ID ");
                                description.Append(applClientId);
                            }

                            if (!string.IsNullOrEmpty(providerName))
                            {
                                description.Append(", provider ");
                                description.Append(providerName);
                            }

                            if (!string.IsNullOrEmpty(dataContainerId))
                            {
                                description.Append(", data container ID ");
                                description.Append(dataContainerId);
                            }

                            if (minimumDateReceivedUtc.HasValue)
                            {
                                description.Append(", minimum date received ");
                                description.Append(minimumDateReceivedUtc);
                            }

                            if (maximumDateReceivedUtc.HasValue)
                            {
                                description.Append(", maximum date received ");
                                description.Append(maximumDateReceivedUtc);
                            }

                            if (!getMessages)
                            {
                                description.Append(", do not get ");
                            }

                            if (!deleteMessages)
                            {
                                description.Append(", do not delete ");
                            }

                            if (maximumNumberOfRowsToRetrievePerRequest.HasValue)
                            {
                                description.Append(", maximum messages per request ");
                                description.Append(maximumNumberOfRowsToRetrievePerRequest);
                            }

                            if (maximumNumberOfRowsToRetrieveTotal.HasValue)
                            {
                                description.Append(", maximum messages total ");
                                description.Append(maximumNumberOfRowsToRetrieveTotal);
                            }

                            description.Append(".");

                            var id = description.ToString();

                            // value1 to value4 carry the elapsed milliseconds, the delete flag and
                            // the original ID bounds as strings, next to the readable description
                            // that is passed as the log entry's text.
                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch061", id, value1: $"{tsElapsed}", dateStarted: tsStart, value2: $"{deleteMessages}", value3: $"{minimumId}", value4: $"{maximumId}"), false);
                        }

                        // Only a non-empty page is stored, optionally deleted and counted into the
                        // statistics; an empty or null page goes straight to the final else branch
                        // and ends the run.
                        if (incomingMessages != null && incomingMessages.Any())
                        {
                            // The page's lowest and highest message IDs are cast to int. They
                            // define the range for the remote delete, feed the overall out range,
                            // and give the next minimumId when nothing is deleted.
                            var currentMinimumIdRetrieved = (int)(incomingMessages.Min(bt => bt.Id));
                            var currentMaximumIdRetrieved = (int)(incomingMessages.Max(bt => bt.Id));

                            // tsStart is reset so that the following elapsed time measures only
                            // local storage of this page, not the download.
                            tsStart = DateTime.UtcNow;

                            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

                            // Storing comes before the remote delete. If
                            // RegisterDataReplicatorMessages throws, the exception skips the
                            // delete, and the messages remain on the remote queue for a later run.
                            RegisterDataReplicatorMessages(owner, executionOptions, sqlExecutionStep, sparseArrayPool, batchesDownloaded, incomingMessages);
                            tsElapsed = (DateTime.UtcNow - tsStart).TotalMilliseconds;

                            // This event log records how many messages were stored and the ID
                            // range of this page, with the storage time in value1.
                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch135", $"Download batch #{batchesDownloaded}: stored {incomingMessages.Count:N0} web hook events in database for identification license contract '{agreementCodeIdentification}', delete {deleteMessages}.", value1: $"{tsElapsed:N0}", dateStarted: tsStart, value2: $"{deleteMessages}", value3: $"{currentMinimumIdRetrieved:N0}", value4: $"{currentMaximumIdRetrieved:N0}"), false);

                            // With deletion, the same minimumId is kept for the next request
                            // instead of advancing past this page.
                            if (deleteMessages)
                            {
                                tsStart = DateTime.UtcNow;


#pragma warning disable FENLADEX0126
                                DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                    owner,
                                    executionOptions,
                                    $"Download batch #{batchesDownloaded}: delete Data Replicator messages from message {currentMinimumIdRetrieved:N0} up to and including {currentMaximumIdRetrieved:N0}.",
                                    "itgendch976"
                                );

                                // The delete request covers exactly the ID range of the page just
                                // stored, with the same filters as the fetch and no row limit. Its
                                // return value is not used; a failure surfaces only as an
                                // exception, which ends the loop.
                                CustomerServiceClientUtility.GetDataReplicatorMessages(
                                    owner: owner,
                                    executionOptions: executionOptions,
                                    manager: Manager,
                                    draretro: DraretroUtility.GetDraretro(
                                        owner,
                                        executionOptions
                                    ),
                                    iuid: iuid,
                                    licenseContractCode: agreementCodeIdentification,
                                    licenseKeyIdentifier: licenseId,
                                    token: token,
                                    minimumId: currentMinimumIdRetrieved,
                                    maximumId: currentMaximumIdRetrieved,
                                    getMessages: false,
                                    deleteMessages: true,
                                    maximumNumberOfRowsToRetrieve: null,
                                    backingDataContainerId: metaProvider.DataContainerId,
                                    receivingUrl: receivingUrl,
                                    action: action,
                                    objectEntity: objectEntity,
                                    applClientId: applClientId,
                                    providerName: providerName,
                                    dataContainerId: dataContainerId,
                                    applPartition: applPartition,
                                    minimumDateReceived: minimumDateReceivedUtc,
                                    maximumDateReceived: maximumDateReceivedUtc,
                                    guiLanguageCode: guiLanguage
                                );
                                // This elapsed time covers only the remote delete request, because
                                // tsStart was reset just before it.
                                tsElapsed = (DateTime.UtcNow - tsStart).TotalMilliseconds;

                                {
                                    // This description mirrors the download description but
                                    // records the deleted ID range of this page; it is logged
                                    // under its own event code, separate from the per-batch
                                    // download entry.
                                    var description = new StringBuilder(256);
                                    description.Append("Download batch #");
                                    description.Append(batchesDownloaded);
                                    description.Append(": deleted web hook events on remote queue");
                                    description.Append(" for identification license contract '");
                                    description.Append(agreementCodeIdentification);
                                    description.Append("'");

                                    if (minimumId.HasValue)
                                    {
                                        description.Append(" from ID ");
                                        description.Append(currentMinimumIdRetrieved);
                                    }

                                    if (maximumId.HasValue)
                                    {
                                        description.Append(" through ID ");
                                        description.Append(currentMaximumIdRetrieved);
                                    }

                                    if (!string.IsNullOrEmpty(receivingUrl))
                                    {
                                        description.Append(", receiving URL ");
                                        description.Append(receivingUrl);
                                    }

                                    if (!string.IsNullOrEmpty(action))
                                    {
                                        description.Append(", action ");
                                        description.Append(action);
                                    }

                                    if (!string.IsNullOrEmpty(objectEntity))
                                    {
                                        description.Append(", object entity ");
                                        description.Append(objectEntity);
                                    }

                                    if (!string.IsNullOrEmpty(applClientId))
                                    {
                                        description.Append(", client ID ");
                                        description.Append(applClientId);
                                    }

                                    if (!string.IsNullOrEmpty(providerName))
                                    {
                                        description.Append(", provider ");
                                        description.Append(providerName);
                                    }

                                    if (!string.IsNullOrEmpty(dataContainerId))
                                    {
                                        description.Append(", data container ID ");
                                        description.Append(dataContainerId);
                                    }

                                    if (minimumDateReceivedUtc.HasValue)
                                    {
                                        description.Append(", minimum date received ");
                                        description.Append(minimumDateReceivedUtc);
                                    }

                                    if (maximumDateReceivedUtc.HasValue)
                                    {
                                        description.Append(", maximum date received ");
                                        description.Append(maximumDateReceivedUtc);
                                    }

                                    if (!getMessages)
                                    {
                                        description.Append(", do not get ");
                                    }

                                    if (!deleteMessages)
                                    {
                                        description.Append(", do not delete ");
                                    }

                                    description.Append(".");

                                    var id = description.ToString();

                                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch063", id, value1: $"{tsElapsed:N0}", dateStarted: tsStart, value2: $"{currentMinimumIdRetrieved:N0}", value3: $"{currentMaximumIdRetrieved:N0}"), false);
                                }
                            }

                            // The out range widens across batches. Example: a first page with IDs
                            // 10 to 19 and a second with 20 to 29 leave minimumIdRetrieved 10 and
                            // maximumIdRetrieved 29.
                            minimumIdRetrieved = minimumIdRetrieved.HasValue ? Math.Min(currentMinimumIdRetrieved, minimumIdRetrieved.Value) : currentMinimumIdRetrieved;
                            maximumIdRetrieved = maximumIdRetrieved.HasValue ? Math.Max(currentMaximumIdRetrieved, maximumIdRetrieved.Value) : currentMaximumIdRetrieved;

                            // Without remote deletion the next page starts after the highest ID of this page.
                            if (!deleteMessages)
                            {
                                // Example: a page with IDs 101 to 600 makes the next request start
                                // at 601, while maximumId still bounds the upper end.
                                minimumId = currentMaximumIdRetrieved + 1;
                            }

                            // Each page is grouped on the six statistic key fields. Every group
                            // gets DownloadCount 1, so a group that appears in three pages ends up
                            // with 3 after the merge in the finally block. A null action converts
                            // to 'C'.
                            var downloadGroupStatistics = incomingMessages
                                .GroupBy(bt => new
                                {
                                    bt.ProviderName,
                                    bt.DataContainerID,
                                    bt.ApplicationPartition,
                                    bt.Action,
                                    bt.ObjectEntity,
                                    bt.SubObjectEntity
                                })
                                .Select(x => new DownloadGroupStatistics
                                {
                                    ProviderName = x.Key.ProviderName,
                                    DataContainerID = x.Key.DataContainerID,
                                    ApplicationPartition = x.Key.ApplicationPartition,
                                    Action = DataUtility.ConvertToChar(owner, executionOptions, x.Key.Action) ?? 'C',
                                    ObjectEntity = x.Key.ObjectEntity,
                                    SubObjectEntity = x.Key.SubObjectEntity,
                                    DateReceivedFirstUtc = x.Min(bt => bt.DateReceivedUtc),
                                    DateReceivedLastUtc = x.Max(bt => bt.DateReceivedUtc),
                                    Count = x.Count(),
                                    DownloadCount = 1
                                });

                            // Enumerating the query here runs the grouping once per page; the
                            // groups are appended rather than merged, so the list can hold several
                            // entries for the same key from different pages.
                            foreach (var grp in downloadGroupStatistics)
                            {
                                downloadGroupStatisticsAll.Add(grp);
                            }

#pragma warning disable FENLADEX0126
                            // The count in this trace is the cumulative number of collected groups
                            // across all pages so far, not the number of groups in this page.
                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                owner,
                                executionOptions,
                                $"Added {downloadGroupStatisticsAll.Count:N0} statistic groups on downloaded messages.",
                                "itgendci466",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                (long)downloadGroupStatisticsAll.Count
                            );

                            // A short page is taken as the end of the queue. Example: with
                            // pageSize 1000, a page of 640 messages ends the loop after it has
                            // been stored and optionally deleted.
                            if (incomingMessages.Count < pageSize)
                            {
#pragma warning disable FENLADEX0126
                                DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                    owner,
                                    executionOptions,
                                    $"Finish downloading messages; received {incomingMessages.Count:N0} messages which is less than page size of {pageSize:N0}. Total downloaded {rowCountDownloaded:N0} rows.",
                                    "itgendch977",
                                    LoggingLevel.Debug,
                                    null,
                                    null,
                                    null,
                                    rowCountDownloaded
                                );

                                break;
                            }

#pragma warning disable FENLADEX0126
                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                owner,
                                executionOptions,
                                $"Received {incomingMessages.Count:N0} messages on downloading; total downloaded {rowCountDownloaded:N0}. Page size is {pageSize:N0}. Continue downloading messages till exhausted.",
                                "itgendch978",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                rowCountDownloaded
                            );
                        }
                        else
                        {
#pragma warning disable FENLADEX0126
                            // An empty or null page ends the run without storing anything, so the
                            // statistics merge sees only the pages before it.
                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                owner,
                                executionOptions,
                                $"Received no messages on downloading. Finish downloading. Total downloaded {rowCountDownloaded:N0}.",
                                "itgendch979",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                rowCountDownloaded
                            );

                            break;
                        }

                        // The total cap is checked only after a full page has been stored, so the
                        // total can exceed it by up to one page. Example: pageSize 1000 and a cap
                        // of 2500 stop after the third page, with 3000 rows downloaded.
                        if (maximumNumberOfRowsToRetrieveTotal.HasValue && rowCountDownloaded >= maximumNumberOfRowsToRetrieveTotal)
                        {
                            break;
                        }
                    }

                    // Returning here still runs the finally block, so the statistics merge happens
                    // before the caller gets the out values.
                    return;
                }
                catch (Exception e)
                {
                    // The counts reached before the failure are attached to the exception's Data,
                    // and the bare throw rethrows the same exception with its original stack
                    // trace.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-download-batch", batchesDownloaded);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-download-row-count", rowCountDownloaded);

                    throw;
                }
                finally
                {
                    // When no page held messages there is nothing to merge, and the statistics
                    // table is neither read nor written.
                    if (downloadGroupStatisticsAll.Count > 0)
                    {
#pragma warning disable FENLADEX0126
                        DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                            owner,
                            executionOptions,
                            $"Merge {downloadGroupStatisticsAll.Count:N0} statistic groups on downloaded message with database contents.",
                            "itgendch980",
                            LoggingLevel.Debug,
                            null,
                            null,
                            null,
                            (long)downloadGroupStatisticsAll.Count
                        );

                        // The time spent waiting for the statistics lock is measured and traced
                        // separately from the merge itself.
                        var tsLock = DateTime.UtcNow;

                        // This lock is taken while _writeLock is still held. Any code that needs
                        // both locks has to take them in the same order, or two threads can
                        // deadlock.
                        lock (_lockSynchronizeLocalQueueMetaData)
                        {
                            var tsLeftLock = DateTime.UtcNow;

#pragma warning disable FENLADEX0126
                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                owner,
                                executionOptions,
                                $"Acquired load statistics lock. Took {(tsLeftLock - tsLock).TotalMilliseconds:N0} ms.",
                                "itgendch981",
                                LoggingLevel.Debug
                            );

#pragma warning disable FENLADEX0126
                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                owner,
                                executionOptions,
                                "Get current statistics on incoming messages from database.",
                                "itgendch982"
                            );

                            // An empty query object fetches every row of the statistics table, so
                            // the whole table is read into memory on each merge.
                            var queryIncomingWebhookEvents = metaProvider.Fetch(owner, executionOptions, sqlExecutionStep, incomingWebhookEventTable, new QueryObject(), null, false, false, 0, false);

                            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-fetch-statistics");

                            // A failed status or a missing result stops the merge with an
                            // exception. Thrown from inside the finally block, this exception
                            // replaces any exception that was already leaving the try.
                            if (queryIncomingWebhookEvents.ResultStatus.IsSuccessState() == false ||
                                queryIncomingWebhookEvents.Result == null)
                            {
                                throw new DraritixSystemException(
                                    owner: owner,
                                    executionOptions: executionOptions,
                                    "itgendch303",
                                    $"Invalid result status '{queryIncomingWebhookEvents.ResultStatus}' for retrieval of incoming message statistics."
                                );
                            }

                            var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                            // Column positions are resolved by name against the fetched result's
                            // own field list, not taken from the table's column objects, because
                            // the fetched row layout is what the row indexes below refer to.
                            var idPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, idColumn.Name);
                            var countPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, countColumn.Name);
                            var downloadCountPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, downloadCountColumn.Name);
                            var providerNamePosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, providerNameColumn.Name);
                            var dataContainerIdPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, dataContainerIdColumn.Name);
                            var partitionPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, partitionColumn.Name);
                            var actionPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, entryColumn.Name);
                            var objectEntityPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, objectEntityColumn.Name);
                            var subObjectEntityPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, subObjectEntityColumn.Name);
                            var dateReceivedFirstPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, dateReceivedFirstColumn.Name);
                            var dateReceivedLastPosition = queryIncomingWebhookEvents.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, dateReceivedLastColumn.Name);

                            // The dictionary maps the composite group key to the statistics row
                            // already in the database, which is needed to decide between update
                            // and insert for each downloaded group.
                            Dictionary<string, DownloadGroupStatistics> countPerGroup = [];

                            {
                                // A single timestamp stands in for any missing first or last
                                // received date, so all rows without dates in this pass get the
                                // same value.
                                var now = DateTime.UtcNow;

#pragma warning disable FENLADEX0126
                                DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                    owner,
                                    executionOptions,
                                    $"Load {queryIncomingWebhookEvents.Result.Data.Count:N0} incoming message statistics from database in memory.",
                                    "itgendch983",
                                    LoggingLevel.Debug,
                                    null,
                                    null,
                                    null,
                                    (long)queryIncomingWebhookEvents.Result.Data.Count
                                );

                                int newGroups = 0;
                                int updatedGroups = 0;
                                // Every fetched row is either a new key or a repeat of one, so
                                // newGroups plus updatedGroups must equal this count. A repeat
                                // means two database rows share one key.
                                var alreadyExistingGroups = queryIncomingWebhookEvents.Result.Data.Count;

                                foreach (var row in queryIncomingWebhookEvents.Result.Data)
                                {
                                    // The row's id is kept only for the first row of each key; it
                                    // later selects the single row that the update for that group
                                    // changes.
                                    var id = DataUtility.ConvertToDecimal(owner, executionOptions, row[idPosition]);
                                    var count = DataUtility.ConvertToInt32(owner, executionOptions, row[countPosition]) ?? 0;
                                    var downloadCount = DataUtility.ConvertToInt32(owner, executionOptions, row[downloadCountPosition]) ?? 0;
                                    var providerNameGrp = DataBasicUtility.ConvertToString(owner, executionOptions, row[providerNamePosition]);
                                    var dataContainerIdGrp = DataBasicUtility.ConvertToString(owner, executionOptions, row[dataContainerIdPosition]);
                                    var partition = DataBasicUtility.ConvertToString(owner, executionOptions, row[partitionPosition]);
                                    char actionGrp = DataUtility.ConvertToChar(owner, executionOptions, row[actionPosition]) ?? 'C';
                                    var objectEntityGrp = DataBasicUtility.ConvertToString(owner, executionOptions, row[objectEntityPosition]);
                                    var subObjectEntity = DataBasicUtility.ConvertToString(owner, executionOptions, row[subObjectEntityPosition]);
                                    var dateReceivedFirstUtc = DataUtility.ConvertToDateTime(owner, executionOptions, row[dateReceivedFirstPosition]);
                                    var dateReceivedLastUtc = DataUtility.ConvertToDateTime(owner, executionOptions, row[dateReceivedLastPosition]);

                                    // The key joins the six group fields behind distinct marker
                                    // characters. Example: provider p, container d1, partition x,
                                    // action C, object o and an empty sub-object give
                                    // "!p/@d1/#x/$C/%o/^".
                                    var key = $"!{providerNameGrp}/@{dataContainerIdGrp}/#{partition}/${actionGrp}/%{objectEntityGrp}/^{subObjectEntity}";

                                    if (!countPerGroup.TryGetValue(key, out var existingStatistics))
                                    {
#pragma warning disable FENLADEX0099
                                        countPerGroup.AddSafe(owner, executionOptions, key,
#pragma warning restore FENLADEX0099
                                            new DownloadGroupStatistics
                                            {
                                                ProviderName = providerNameGrp,
                                                DataContainerID = dataContainerIdGrp,
                                                ApplicationPartition = partition,
                                                Action = actionGrp,
                                                ObjectEntity = objectEntityGrp,
                                                SubObjectEntity = subObjectEntity,
                                                DateReceivedFirstUtc = dateReceivedFirstUtc ?? now,
                                                DateReceivedLastUtc = dateReceivedLastUtc ?? now,
                                                Count = count,
                                                Id = id,
                                                DownloadCount = downloadCount
                                            });

                                        newGroups++;
                                    }
                                    else
                                    {
                                        // When a key repeats, the row's counts are added to the
                                        // first row's entry, and its dates are combined through
                                        // LaterOf and EarlierOf; the Id of the first row stays in
                                        // place.
                                        existingStatistics.DateReceivedFirstUtc = LaterOf(existingStatistics.DateReceivedFirstUtc, dateReceivedFirstUtc ?? now);
                                        existingStatistics.DateReceivedLastUtc = EarlierOf(existingStatistics.DateReceivedLastUtc, dateReceivedLastUtc ?? now);

                                        existingStatistics.Count += count;
                                        existingStatistics.DownloadCount += downloadCount;

                                        updatedGroups++;
                                    }
                                }

#pragma warning disable FENLADEX0126
                                DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                    owner,
                                    executionOptions,
                                    $"Database has {alreadyExistingGroups:N0} statistic groups: {updatedGroups:N0} messages were updates (should be 0), {newGroups} were unique statistic groups.",
                                    "itgendch984",
                                    LoggingLevel.Debug,
                                    null,
                                    null,
                                    null,
                                    (long)alreadyExistingGroups
                                );

                                // Both warnings only write an error-level trace and let the merge
                                // continue with the combined entries.
                                if (alreadyExistingGroups != newGroups + updatedGroups)
                                {
                                    //
                                    // This should never happen.
                                    //
#pragma warning disable FENLADEX0126
                                    DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                            owner,
                                            executionOptions,
                                            $"*** WARNING. The total of number of rows should equal the rows added and updated.",
                                            "itgendch985",
                                            LoggingLevel.Error
                                        );
                                }

                                if (updatedGroups != 0)
                                {
                                    //
                                    // This should never happen.
                                    //
#pragma warning disable FENLADEX0126
                                    DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                            owner,
                                            executionOptions,
                                            $"*** WARNING. The total of number of rows updated should be zero.",
                                            "itgendch986",
                                            LoggingLevel.Error
                                        );
                                }
                            }

                            // totalUpdated sums the row counts reported by each update, for the
                            // final trace.
                            long totalUpdated = 0;

                            // All collected page groups are merged per key. The first date is the
                            // earliest, the last date is the latest, and counts and download
                            // counts are summed. Example: two pages with 30 and 20 messages in one
                            // group give Count 50 and DownloadCount 2.
                            var downloadGroupStatisticsAddActualized = downloadGroupStatisticsAll.GroupBy(bt => new
                            {
                                bt.ProviderName,
                                bt.DataContainerID,
                                bt.ApplicationPartition,
                                bt.Action,
                                bt.ObjectEntity,
                                bt.SubObjectEntity,
                            })
                                    .Select(x => new DownloadGroupStatistics
                                    {
                                        ProviderName = x.Key.ProviderName,
                                        DataContainerID = x.Key.DataContainerID,
                                        ApplicationPartition = x.Key.ApplicationPartition,
                                        Action = x.Key.Action,
                                        ObjectEntity = x.Key.ObjectEntity,
                                        SubObjectEntity = x.Key.SubObjectEntity,
                                        DateReceivedFirstUtc = x.Min(bt => bt.DateReceivedFirstUtc),
                                        DateReceivedLastUtc = x.Max(bt => bt.DateReceivedLastUtc),
                                        Count = x.Sum(bt => bt.Count),
                                        DownloadCount = x.Sum(bt => bt.DownloadCount),
                                    }).ToList();

                            // Groups with no database row are collected here and then inserted
                            // together in one bulk insert after the loop.
                            List<DownloadGroupStatistics> countPerGroupNewlyRegistered = [];

                            // WriteTimingSensitiveEvent receives the unmerged page groups together
                            // with the number of merged groups.
                            WriteTimingSensitiveEvent(owner, executionOptions, sqlExecutionStep, downloadGroupStatisticsAll, downloadGroupStatisticsAddActualized.Count);

                            foreach (var grp in downloadGroupStatisticsAddActualized)
                            {
                                // The key uses exactly the format used for the database rows, so a
                                // downloaded group and a stored row with the same six field values
                                // find each other.
                                var key = $"!{grp.ProviderName}/@{grp.DataContainerID}/#{grp.ApplicationPartition}/${grp.Action}/%{grp.ObjectEntity}/^{grp.SubObjectEntity}";

                                if (countPerGroup.TryGetValue(key, out var existingStatistics))
                                {
                                    // The new totals are the stored values plus this run's values.
                                    // Example: a stored cnt of 50 and download_cnt of 4, with 30
                                    // messages over 2 pages, become 80 and 6.
                                    var today = existingStatistics.Count + grp.Count;
                                    var todayDownloads = existingStatistics.DownloadCount + grp.DownloadCount;

                                    // The stored date range and this run's range are combined
                                    // through GetMergedDateRange before being written back.
                                    var (updatedFirst, updatedLast) = GetMergedDateRange(existingStatistics.DateReceivedFirstUtc, existingStatistics.DateReceivedLastUtc, grp.DateReceivedFirstUtc, grp.DateReceivedLastUtc);

                                    var queryObjectToRegister = new QueryObject();

                                    // The update is restricted to the id of the stored row, so at
                                    // most one row is expected to change.
                                    queryObjectToRegister.AddFilter(owner, executionOptions, idColumn, CompareOperator.Equals, existingStatistics.Id, null, LogicalOperator.And, EquationOperation.None);

                                    var updateParameters = new ParameterList();

                                    // Parameters are named by the statistics column names, with
                                    // type tags datetime and int32, so the update writes both
                                    // dates and both counters of the row.
                                    updateParameters.Add(owner, executionOptions, dateReceivedFirstColumn.Name, "datetime", updatedFirst, null, false, false);
                                    updateParameters.Add(owner, executionOptions, dateReceivedLastColumn.Name, "datetime", updatedLast, null, false, false);
                                    updateParameters.Add(owner, executionOptions, countColumn.Name, "int32", today, null, false, false);
                                    updateParameters.Add(owner, executionOptions, downloadCountColumn.Name, "int32", todayDownloads, null, false, false);

                                    ResultSet? unusedRsNoJoin = null;

                                    // Two further parameters come from shared helpers. The boolean
                                    // one is called with true here and with false for the new
                                    // rows, so updated and inserted rows get different values from
                                    // it.
                                    EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, metaProvider, incomingWebhookEventTable, updateParameters, "itgendch744");

                                    EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, metaProvider, incomingWebhookEventTable, updateParameters, true);

                                    // unusedRsNoJoin is passed as null, so the update runs without
                                    // a joined result set.
                                    var updatedResult = metaProvider.Update(owner, executionOptions, sqlExecutionStep, incomingWebhookEventTable, queryObjectToRegister, updateParameters, unusedRsNoJoin);

                                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-update-statistics");

                                    // A failing status or more than one changed row aborts the
                                    // merge. Zero changed rows is accepted and adds nothing to
                                    // totalUpdated.
                                    if (updatedResult.ResultStatus.IsSuccessState() == false)
                                    {
                                        throw new DraritixSystemException(
                                            owner: owner,
                                            executionOptions: executionOptions,
                                            "itgendch305",
                                            $"Invalid result status '{updatedResult.ResultStatus}' for update of incoming message statistics."
                                        );
                                    }

                                    if (updatedResult.RowCount > 1)
                                    {
                                        throw new DraritixSystemException(
                                            owner: owner,
                                            executionOptions: executionOptions,
                                            "itgendch302",
                                            $"Update of incoming message statistics changed unrealistic number of {updatedResult.RowCount:N0} records."
                                        );
                                    }

                                    totalUpdated += updatedResult.RowCount;
                                }
                                else
                                {
                                    {
#pragma warning disable FENLADEX0126
                                        // A group with no stored row is queued for insertion,
                                        // after a check that it has not been queued already in
                                        // this merge.
                                        DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                            owner,
                                            executionOptions,
                                            $"Register new group to load into database for provider {grp.ProviderName}, data container ID {grp.DataContainerID}, partition {grp.ApplicationPartition}, object {grp.ObjectEntity} and sub-object {grp.SubObjectEntity}.",
                                            "itgendch987"
                                        );

                                        // The merged groups come from a GroupBy on these same six
                                        // fields, so a match here means two of them compare as
                                        // equal anyway. Both are traced at error level, and the
                                        // exception stops the merge before any insert.
                                        var previouslyRegisteredGroup = countPerGroupNewlyRegistered.Where(bt =>
                                            bt.ProviderName == grp.ProviderName
                                            && bt.DataContainerID == grp.DataContainerID
                                            && bt.ApplicationPartition == grp.ApplicationPartition
                                            && bt.Action == grp.Action
                                            && bt.ObjectEntity == grp.ObjectEntity
                                            && bt.SubObjectEntity == grp.SubObjectEntity
                                        ).FirstOrDefault();

                                        if (previouslyRegisteredGroup != null)
                                        {
                                            var sPreviouslyRegisteredGroup = $"#{previouslyRegisteredGroup.Id}/dc={previouslyRegisteredGroup.DataContainerID}/ac={previouslyRegisteredGroup.Action}/pr={previouslyRegisteredGroup.ProviderName}/ob={previouslyRegisteredGroup.ObjectEntity}/sob={previouslyRegisteredGroup.SubObjectEntity}/ptn={previouslyRegisteredGroup.ApplicationPartition}/cnt={previouslyRegisteredGroup.Count}/dct={previouslyRegisteredGroup.DownloadCount}/drf={previouslyRegisteredGroup.DateReceivedFirstUtc}/drl={previouslyRegisteredGroup.DateReceivedLastUtc}";
                                            var sNewlyRegisteredGroup = $"#{grp.Id}/dc={grp.DataContainerID}/ac={grp.Action}/pr={grp.ProviderName}/ob={grp.ObjectEntity}/sob={grp.SubObjectEntity}/ptn={grp.ApplicationPartition}/cnt={grp.Count}/dct={grp.DownloadCount}/drf={grp.DateReceivedFirstUtc}/drl={grp.DateReceivedLastUtc}";

#pragma warning disable FENLADEX0126
                                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                                owner,
                                                executionOptions,
                                                $"Existing combination of statistics to load: {sPreviouslyRegisteredGroup}",
                                                "itgendch988",
                                                LoggingLevel.Error
                                            );

#pragma warning disable FENLADEX0126
                                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                                owner,
                                                executionOptions,
                                                $"New combination of statistics to load: {sNewlyRegisteredGroup}",
                                                "itgendch989",
                                                LoggingLevel.Error
                                            );

                                            // The exception is raised before the bulk insert, so
                                            // none of the new groups from this merge are written.
                                            throw new DraritixSystemException(
                                                owner: owner,
                                                executionOptions: executionOptions,
                                                "itgendch389",
                                                $"There is already a statistic group registered to be loaded into database for provider {grp.ProviderName}, data container ID {grp.DataContainerID}, partition {grp.ApplicationPartition}, object {grp.ObjectEntity} and sub-object {grp.SubObjectEntity}. Trying to load it twice will generate a uniqueness violation."
                                            );
                                        }

                                        // Only after the duplicate check is the group added, so
                                        // each key appears at most once in the insert list.
                                        countPerGroupNewlyRegistered.Add(grp);

                                        var sGrp = $"#{grp.Id}/dc={grp.DataContainerID}/ac={grp.Action}/pr={grp.ProviderName}/ob={grp.ObjectEntity}/sob={grp.SubObjectEntity}/ptn={grp.ApplicationPartition}/cnt={grp.Count}/dct={grp.DownloadCount}/drf={grp.DateReceivedFirstUtc}/drl={grp.DateReceivedLastUtc}";
#pragma warning disable FENLADEX0126
                                        DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                            owner,
                                            executionOptions,
                                            $"Add new statistic to load: {sGrp}",
                                            "itgendch990"
                                        );
                                    }
                                }
                            }

#pragma warning disable FENLADEX0126
                            DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                owner,
                                executionOptions,
                                $"Updated {totalUpdated:N0} existing statistic groups in the database.",
                                "itgendch991",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                totalUpdated
                            );

                            // The bulk insert runs only when at least one group had no stored row;
                            // when every group matched an existing row, the merge ends with the
                            // updates.
                            if (countPerGroupNewlyRegistered.Count > 0)
                            {
#pragma warning disable FENLADEX0126
                                DraritixTrace.WriteLine(
#pragma warning restore FENLADEX0126
                                    owner,
                                    executionOptions,
                                    $"Upload {countPerGroupNewlyRegistered.Count:N0} new statistic groups into the database.",
                                    "itgendch992",
                                    LoggingLevel.Debug,
                                    null,
                                    null,
                                    null,
                                    (long)countPerGroupNewlyRegistered.Count
                                );

                                // The result set takes its fields from the table's database column
                                // list, so the positions written into each row below match the
                                // insert's column layout.
                                var columns = new DatabaseColumnDefinitionCollection(owner, executionOptions, incomingWebhookEventTable.GetDatabaseColumnList());

                                var rs = new ResultSet(owner, executionOptions, Manager, "itgendci361")
                                {
                                    Fields = columns
                                };

                                var columnCount = columns.Count;

                                var parameters = new ParameterList();

                                // Parameters added by this helper with false become default column
                                // values for every new row.
                                EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, metaProvider, incomingWebhookEventTable, parameters, false);

                                // The default parameters are turned into a map from column
                                // position to value, using the result set's columns, so they can
                                // be written straight into each sparse row.
                                var defaults = parameters.GetNameValues(owner, executionOptions).ToDictionarySafe(owner, executionOptions, bt => (columns.GetPositionByColumnNameSafe(owner, executionOptions, bt.Key)), bt => bt.Value);

                                foreach (var grp in countPerGroupNewlyRegistered)
                                {
                                    // The sparse array is sized for the defaults plus the ten
                                    // group fields set below. Example: three defaults give a size
                                    // of 13.
                                    var sparseArraySize = defaults.Count + 10;

                                    ISparseArray structure = SparseArray.CreateWithPooling(owner, executionOptions, sparseArraySize, columnCount, sparseArrayPool);

                                    // The defaults are written first and the group fields after
                                    // them, so where positions overlap the group's own value is
                                    // the one that stays.
                                    foreach (var kvp in defaults)
                                    {
                                        structure[kvp.Key] = kvp.Value;
                                    }

                                    // The values go in at the table columns' own positions,
                                    // covering the six key fields, both received dates and both
                                    // counters. The id is not set here.
                                    structure[providerNameColumn.Position] = grp.ProviderName;
                                    structure[dataContainerIdColumn.Position] = grp.DataContainerID;
                                    structure[partitionColumn.Position] = grp.ApplicationPartition;
                                    structure[entryColumn.Position] = grp.Action;
                                    structure[objectEntityColumn.Position] = grp.ObjectEntity;
                                    structure[subObjectEntityColumn.Position] = grp.SubObjectEntity;
                                    structure[dateReceivedFirstColumn.Position] = grp.DateReceivedFirstUtc;
                                    structure[dateReceivedLastColumn.Position] = grp.DateReceivedLastUtc;
                                    structure[countColumn.Position] = grp.Count;
                                    structure[downloadCountColumn.Position] = grp.DownloadCount;

                                    rs.Data.Add(structure);
                                }

                                // The audit step runs on the filled result set before the insert,
                                // so whatever it adds to the rows is included in the same bulk
                                // insert.
                                Manager.CompleteAudit(owner, executionOptions, rs, metaProvider, null, incomingWebhookEventTable.FullQualifiedName, "repository");

                                {
                                    var tsLoad = DateTime.UtcNow;
                                    // Rows are inserted in pages of BackingBulkInsertPageSizeRows;
                                    // a failed status raises an exception naming the fully
                                    // qualified statistics table.
                                    var insertBulkResult = metaProvider.InsertBulk(owner, executionOptions, sqlExecutionStep, incomingWebhookEventTable, rs, BackingBulkInsertPageSizeRows);
                                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-insert-bulk-statistics");

                                    if (insertBulkResult.ResultStatus.IsSuccessState() == false)
                                    {
                                        throw new DraritixSystemException(
                                            owner: owner,
                                            executionOptions: executionOptions,
                                            "itgendch373",
                                            $"Result status for table '{incomingWebhookEventTable.GetFullQualifiedName(owner, executionOptions)}' must be successful, but it was '{insertBulkResult.ResultStatus}'."
                                        );
                                    }

                                    var tsElapsedStore = (DateTime.UtcNow - tsLoad).TotalMilliseconds;

                                    // The log entry records the rows actually inserted, as
                                    // reported by the insert response, with the insert duration in
                                    // value1.
                                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch374", $"Stored {insertBulkResult.InsertResponse.RowsInserted:N0} incoming message statistics in my local queue in database.", value1: $"{tsElapsedStore:N0}", dateStarted: tsStart, value2: $"{insertBulkResult.InsertResponse.RowsInserted}"), false);
                                }
                            }
                        }
                    }
                }
            }

            // This is reached only when getMessages is false, because the download branch always
            // returns or throws. The caller then gets null ID bounds and zero counts.
            minimumIdRetrieved = null;
            maximumIdRetrieved = null;
            rowCountDownloaded = 0;
            batchesDownloaded = 0;
        }
    }
}
