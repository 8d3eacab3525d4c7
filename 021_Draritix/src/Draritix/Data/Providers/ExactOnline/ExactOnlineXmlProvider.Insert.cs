/*
 * Handles inserts for this provider by taking one of two paths. A row for the upload-topics table
 * is turned into one or more XML documents that are posted one after another. Every other table
 * goes to the base class first, and if that reports it cannot handle the row, it goes through the
 * provider's own insert/update routine. For the upload path, settings are read from the parameter
 * list and recorded in the shared divisionRecords list, and the payload is parsed. The children of
 * the topic element are then either kept whole or split into fragments by element count and/or
 * character size. Each fragment is added to the shared xmlPathFilters list before it is posted,
 * its outcome and row counts are written back onto that record, totals are traced in a finally
 * block, and FAIL_ON_ERROR decides whether failures end in an exception.
 */
using Discretion2;
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for the Exact Online XML API.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
    #region Insert
    
    /// <summary>
    /// Inserts a row using the <see cref="EntityFieldCollection"/> provide as layout and the
    /// <see cref="ParameterList"/> as data. The number of rows affected is returned.
    /// </summary>
    /// <param name="owner">Owner of this call stack. Mandatory.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL statement execution step; for tracing purposes.</param>
    /// <param name="entityFields">Collection with properties of an entity.</param>
    /// <param name="parameterList">Collection with parameters of which one or more are fields.</param>
    /// <param name="partitionCode">Code of partition to modify; <c>safeNull</c> implies global non-partitioned change.</param>
    /// <param name="identifiedBy">Key of fields with a row identification; this depends on the data source.</param>
    /// <param name="attachTo">Hierarchical key of upper level entities.</param>
    public override (ActionResultStatus actionResultStatus, InsertResponse insertResponse) InsertReturnAffectedCount
        (
            GlobalState owner
        ,   ExecutionOptions executionOptions
        ,   SqlExecutionStep sqlExecutionStep
        ,   EntityFieldCollection entityFields
        ,   ParameterList parameterList
        ,   string? partitionCode
        ,   object? identifiedBy
        ,   object? attachTo
        )
    {
        // These guards run before the open check. A null layout, or a null or empty parameter
        // list, therefore throws even when the provider is closed.
        if (entityFields == null)
        {
            throw new DraritixSystemException(
                owner
            ,   executionOptions
            ,   "itgenexl199"
            ,   "The list with entity fields is null."
            );
        }
        #region Validatie

        // A null parameter list is rejected here. Both the upload path and the base path read
        // their values from it.
        if (parameterList == null)
        {
            throw new DraritixSystemException(
                owner
            ,   executionOptions
            ,   "itgenexl200"
            ,   "The list with parameter values is null."
            );
        }

        // An empty list is rejected as well, so no path below ever starts without at least one
        // parameter.
        if (!parameterList.Any())
        {
            throw new DraritixSystemException(
                owner
            ,   executionOptions
            ,   "itgenexl201"
            ,   "The list with parameter values is empty."
            );
        }

        #endregion Validatie

        // Every branch that returns assigns both results: the upload branch, the base branch and
        // the closed-provider branch.
        ActionResultStatus updateStatus;
        InsertResponse insertResponse;

        // A closed provider does not throw. It traces the reason and returns ACTION_FAILED with
        // status Error.
        if (IsOpened)
        {
            // The fully qualified name picks the path. It is also passed to PostXmlUpload and used
            // for the metadata lookup in the base branch.
            string tabelNaam = entityFields.GetFullQualifiedName(owner, executionOptions);

            // The match ignores case. Only this one table name takes the fragmenting upload path.
            if (string.Equals(tabelNaam, "ExactOnlineXML.XML.UploadXMLTopics", StringComparison.OrdinalIgnoreCase))
            {
                // Both the insert and the update module licences are required. A missing licence
                // throws before any parameter is read or any transaction id is taken.
                if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
                {
                    throw new DraritixLicenceException(owner, executionOptions, "itgenlic281", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic281_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic281_hint"));
                }

                if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
                {
                    throw new DraritixLicenceException(owner, executionOptions, "itgenlic282", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic282_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic282_hint"));
                }

                #region Parameter setting

                // Each setting is read by its upper-case parameter name. The three flags are read
                // as bool and the four size and delay settings as nullable int, where null means
                // the setting is not applied.
                string? origSystemGroup = parameterList.GetValueOrDefault<string?>(owner, executionOptions, "ORIG_SYSTEM_GROUP");
                string? origSystemReference = parameterList.GetValueOrDefault<string?>(owner, executionOptions, "ORIG_SYSTEM_REFERENCE");
                string? topic = parameterList.GetValueOrDefault<string?>(owner, executionOptions, "TOPIC");
                string? payload = parameterList.GetValueOrDefault<string?>(owner, executionOptions, "PAYLOAD");
                string? divisionCode = parameterList.GetValueOrDefault<string?>(owner, executionOptions, "DIVISION_CODE");
                // When set, the payload is split into several uploads. At least one of the two
                // maximum sizes must then be given.
                bool fragmentPayloadFlag = parameterList.GetValueOrDefault<bool>(owner, executionOptions, "FRAGMENT_PAYLOAD_FLAG");
                // A fragment is closed as soon as either limit is reached. A null limit takes no
                // part in that decision.
                int? fragmentMaxSizeCharacters = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_MAX_SIZE_CHARACTERS");
                int? fragmentMaxSizeElements = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_MAX_SIZE_ELEMENTS");
                // These delays are in milliseconds. Only positive values lead to a sleep; null,
                // zero and negative values are skipped by the "is > 0" pattern.
                int? fragmentPreLoadDelayInMs = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_PRE_LOAD_DELAY_MS");
                int? fragmentPostLoadDelayInMs = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_POST_LOAD_DELAY_MS");
                // In a dry run, fragments are still built and recorded, but nothing is posted and
                // the row counters stay zero.
                bool dryRun = parameterList.GetValueOrDefault<bool>(owner, executionOptions, "DRY_RUN");
                // This flag decides whether failed fragments or error rows found after the loop
                // end in an exception, or are only traced.
                bool failOnError = parameterList.GetValueOrDefault<bool>(owner, executionOptions, "FAIL_ON_ERROR");

                // The transaction id is taken before the checks below. A request that then fails
                // validation has still used one id, and this id is stamped on the division record
                // and on every fragment.
                var transactieIndicatie = IncrementTransactionId();

                // The checks run in this order: division code, payload, topic. Each one throws its
                // own exception type and code.
                if (string.IsNullOrEmpty(divisionCode))
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgenerr074", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err074_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err074_hint"));
                }

                if (string.IsNullOrEmpty(payload))
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgenexl098", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl098_user_message"));
                }

                if (string.IsNullOrEmpty(topic))
                {
                    throw new ValidationException(owner, executionOptions, "itgenexl116", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl116_msg_par1").FormatSafe(topic));
                }

                #endregion Parameter setting

                // This record keeps all settings of the request, grouped under the transaction id.
                var instellingenResultaat = new DivisionRecord
                {
                    transactieIndicatie = transactieIndicatie
                    ,
                    divisionCode = divisionCode
                    ,
                    dryRun = dryRun
                    ,
                    fragmentMaxSizeCharacters = fragmentMaxSizeCharacters
                    ,
                    fragmentMaxSizeElements = fragmentMaxSizeElements
                    ,
                    fragmentPayloadFlagImplicit = fragmentPayloadFlag
                    ,
                    fragmentPostLoadDelayInMs = fragmentPostLoadDelayInMs
                    ,
                    fragmentPreLoadDelayInMs = fragmentPreLoadDelayInMs
                    ,
                    origSystemGroup = origSystemGroup
                    ,
                    origSystemReference = origSystemReference
                    ,
                    payload = payload
                    ,
                    topic = topic
                };

                // The record is added under a lock on the list, before the payload is parsed. A
                // request whose payload is malformed or lacks the topic still appears in
                // divisionRecords.
                lock (divisionRecords)
                {
                    divisionRecords.Add(instellingenResultaat);
                }

                // Setting XmlResolver to null stops the document from fetching external resources,
                // such as a DTD, while loading.
                var sourceDocument = new System.Xml.XmlDocument
                {
                    XmlResolver = null
                };

                // LoadXml throws an XmlException for malformed text. It is not caught here, so it
                // leaves the method.
                sourceDocument.LoadXml(payload);

                // The element indexer returns the first child element with that name, so the topic
                // must be a direct child of the root. For example, with
                // <Root><Items><Item/><Item/></Items></Root> and topic Items, node is the Items
                // element.
                var node = sourceDocument.DocumentElement?[topic];

                if (node == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgenexl115", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl115_msg_par1").FormatSafe(topic), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl115_hint"));
                }

                // Every path below adds at least one record to this list. The fragmenting path
                // adds one per closed fragment.
                var responseFragments = new List<EmployeeRecord>();

                // Set on every branch below. When true, the original payload string is uploaded as
                // one fragment.
                bool uploadUnfragmented;

                // Without the flag, no splitting happens and the whole payload goes up unchanged.
                if (!fragmentPayloadFlag)
                {
                    // Fragmentation has not been requested.

                    DraritixTrace.WriteLine(
                        owner
                    ,   executionOptions
                    ,   $"Upload fragmentation not requested."
                    ,   "itgenexl243"
                    ,   Basics.LoggingLevel.Debug
                    );

                    uploadUnfragmented = true;
                }
                else
                {
                    // Asking for fragmentation without any limit throws. Otherwise the close
                    // condition would only ever fire on the last child.
                    if (fragmentMaxSizeCharacters == null && fragmentMaxSizeElements == null)
                    {
                        throw new DraritixSqlException(owner, executionOptions, "itgenerr146", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err146_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err146_hint"));
                    }

                    if (node == null)
                    {
                        DraritixTrace.WriteLine(
                            owner
                        ,   executionOptions
                        ,   $"Do not fragment upload. Topic \'{topic}\' does not occur in payload."
                        ,   "itgenexl244"
                        ,   Basics.LoggingLevel.Debug
                        );

                        uploadUnfragmented = true;
                    }
                    else if (node.FirstChild == node.LastChild)
                    {
                        DraritixTrace.WriteLine(
                            owner
                        ,   executionOptions
                        ,   $"Do not fragment upload. Topic \'{topic}\' has only one element. Fragmentation not possible."
                        ,   "itgenexl245"
                        ,   Basics.LoggingLevel.Debug
                        );

                        uploadUnfragmented = true;
                    }
                    else
                    {
                        // Fragmenting

                        var documentShell = (System.Xml.XmlDocument)sourceDocument.Clone();

                        // The topic element is looked up again in the copy, because the node found
                        // earlier belongs to the source document.
                        var shellTopics = documentShell.DocumentElement?[topic];

                        shellTopics?.RemoveAll();

                        uploadUnfragmented = false;

                        // Holds the outer XML of the element being added, so that it can be
                        // attached to an exception thrown while handling it.
                        string? fragment = null;
                        // Numbers the fragments from zero. It is raised by one each time a
                        // fragment is closed.
                        long fragmentSequence = 0;

                        // The fragment currently being filled. It always starts as a fresh clone
                        // of the shell.
                        var outdoc = (System.Xml.XmlDocument)documentShell.Clone();

                        // Count and character size of the elements added to the current fragment
                        // since it was last closed.
                        long cntPayloadElementsUnprocessed = 0;
                        long sizePayloadElementsUnprocessed = 0;
                        int elementSizeImplicitInChars = 0;

                        // Iterates every child node of the source topic, in document order. Nodes
                        // are imported into the fragment, so the source document is not changed.
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        {
                            try
                            {
                                cntPayloadElementsUnprocessed += 1;

                                // Size is the outer XML length of the child alone. The root and
                                // other shell content around it are not counted toward the
                                // character limit.
                                fragment = childNode.OuterXml;
                                elementSizeImplicitInChars = fragment.Length;
                                sizePayloadElementsUnprocessed += elementSizeImplicitInChars;

                                // A node from another document cannot be appended directly.
                                // ImportNode with deep set to true makes a full copy owned by the
                                // fragment document.
                                var importNode = outdoc.ImportNode(childNode, true);

                                (outdoc.DocumentElement?[topic])?.AppendChild(importNode);

                                // A fragment closes when the element limit is reached, the
                                // character limit is reached, or the last child has been added.
                                // With 5 children and 2 elements per fragment, this gives
                                // fragments of 2, 2 and 1, numbered 0 to 2. With a 100-character
                                // limit and 60-character children, the first child (60) stays open
                                // and the second (120) closes it. A fragment can therefore pass
                                // the limit by one element, and an element larger than the limit
                                // forms its own fragment.
                                if ((fragmentMaxSizeElements != null && cntPayloadElementsUnprocessed >= fragmentMaxSizeElements) || (fragmentMaxSizeCharacters != null && sizePayloadElementsUnprocessed >= fragmentMaxSizeCharacters) || childNode == node.LastChild)
                                {
                                    // Too large now; close.
                                    responseFragments.Add(new EmployeeRecord
                                    {
                                    transactieIndicatie = instellingenResultaat.transactieIndicatie
                                    ,
                                    fragmentSequence = fragmentSequence
                                    ,
                                    topic = topic
                                    ,
                                    divisionCode = divisionCode
                                    ,
                                    fragmentPayload = outdoc.OuterXml
                                    ,
                                    origSystemGroup = origSystemGroup
                                    ,
                                    origSystemReference = origSystemReference
                                    ,
                                    itemStarted = null
                                    ,
                                    itemFinished = null
                                    ,
                                    innerException = null
                                    ,
                                    response = null
                                    ,
                                    responseMessage = null
                                    ,
                                    isSuccess = false
                                    ,
                                    elementCount = cntPayloadElementsUnprocessed
                                    });

                                    // After closing, the next fragment starts from a new clone of
                                    // the shell with both counters at zero. Elements already
                                    // closed are not carried over.
                                    fragmentSequence += 1;

                                    outdoc = (System.Xml.XmlDocument)documentShell.Clone();

                                    cntPayloadElementsUnprocessed = 0;
                                    sizePayloadElementsUnprocessed = 0;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Attaches the transaction, topic, division, origin references,
                                // counters, fragment number and the current element's text to the
                                // exception data under fixed keys. The bare throw then rethrows
                                // the same exception with its original stack trace.
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-transaction-id", transactieIndicatie);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-topic", topic);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-division", divisionCode);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-orig-system-ref", origSystemReference);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-orig-system-group", origSystemGroup);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-unprocessed-count", cntPayloadElementsUnprocessed);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-unprocessed-size", sizePayloadElementsUnprocessed);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-fragment-number", fragmentSequence);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-fragment-payload-text", fragment);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-fragment-payload-size", elementSizeImplicitInChars);

                                throw;
                            }
                        }
                    }
                }

                // A single record with sequence 0 carries the original payload string. Its element
                // count is the number of child nodes of the topic, which can be zero.
                if (uploadUnfragmented)
                {
                    // Upload in un-fragmented way by assigning one response fragment of everything.

                    responseFragments.Add(
                        new EmployeeRecord
                        {
                            transactieIndicatie = instellingenResultaat.transactieIndicatie
                        ,
                            fragmentSequence = 0
                        ,
                            topic = topic
                        ,
                            divisionCode = instellingenResultaat.divisionCode
                        ,
                            fragmentPayload = payload
                        ,
                            origSystemGroup = origSystemGroup
                        ,
                            origSystemReference = origSystemReference
                        ,
                            itemStarted = null
                        ,
                            itemFinished = null
                        ,
                            innerException = null
                        ,
                            response = null
                        ,
                            responseMessage = null
                        ,
                            isSuccess = false
                        ,
                            elementCount = node?.ChildNodes.Count ?? 0
                        }
                        );
                }

                // The quantity argument passes the fragment count as a number as well as in the
                // message text.
                DraritixTrace.WriteLine(
                    owner
                ,   executionOptions
                ,   $"There are {responseFragments.Count:N0} XML fragments to load."
                ,   "itgenexl246"
                ,   Basics.LoggingLevel.Debug
                ,   quantity: responseFragments.Count
                );

                // Starts at zero rows and is increased for each fragment in the loop below.
                insertResponse = new InsertResponse(null, 0, null);

                // The first three counters count fragments. The five that follow add up the
                // per-row outcome counts returned by PostXmlUpload.
                long cntProcessAll = 0;
                long cntSuccess = 0;
                long cntFailed = 0;
                long cntRowsSuccess = 0;
                long cntWarnings = 0;
                long cntNormalErrors = 0;
                long cntNoAccessErrors = 0;
                long cntFatalErrors = 0;

                // Start time for the throughput figures computed in the finally block, whether the
                // loop ends normally or by an exception.
                DateTime started = DateTime.UtcNow;
                // Keeps the most recent failed fragment. Its innerException text goes into the
                // FAIL_ON_ERROR message.
                EmployeeRecord? lastFailed = null;

                try
                {
                    // Fragments are posted one at a time, in the order they were built.
                    foreach (var responseFragmentStruct in responseFragments)
                    {
                        // Each fragment is added under a lock before posting, so it is listed even
                        // if posting throws. Its result fields are then filled in on that same
                        // record.
                        lock (xmlPathFilters)
                        {
                            xmlPathFilters.Add(responseFragmentStruct);
                        }

                        var itemStarted = DateTime.UtcNow;
                        DateTime? itemFinished = null;

                        try
                        {
                            string? errorMessageFull;
                            string? responseFull;
                            string? innerExceptionFull;

                            Exception? ex;

                            // A dry run posts nothing and does not count the fragment as
                            // processed. The fragment then takes the success branch with null
                            // texts, which still adds one to RowsInserted.
                            if (dryRun)
                            {
                                errorMessageFull = null;
                                responseFull = null;
                                innerExceptionFull = null;
                                ex = null;
                            }
                            else
                            {
                                // This counts every fragment that reaches the posting stage,
                                // including an empty one that is not actually sent.
                                cntProcessAll++;

                                #region Posting XML

                                long rowsInsertedInFragment;
                                long rowsWarningsInFragment;
                                long rowsNormalErrorsInFragment;
                                long rowsNoAccessErrorsInFragment;
                                long rowsFatalErrorsInFragment;

                                // An element count of zero only comes from the unfragmented path
                                // when the topic has no child nodes. Such a fragment is not
                                // posted, and all its counts are set to zero.
                                if (responseFragmentStruct.elementCount != 0)
                                {
                                    if (fragmentPreLoadDelayInMs is > 0)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner
                                        ,   executionOptions
                                        ,   $"Perform pre-load sleep of {fragmentPreLoadDelayInMs:N0} ms."
                                        ,   "itgenexl247"
                                        ,   Basics.LoggingLevel.Debug
                                        ,   durationMs: fragmentPreLoadDelayInMs
                                        );

                                        // Sleeps for the configured time before each post. The
                                        // label marks this as insert rate limiting.
                                        ThreadUtility.Sleep(
                                            owner
                                        ,   executionOptions
                                        ,   sqlExecutionStep
                                        ,   fragmentPreLoadDelayInMs.Value
                                        ,   "itgenexl248"
                                        ,   "insert rate limit exact online xml api"
                                        ,   partitionCode
                                        );
                                    }

                                    // These checks throw inside the try, so the catch below marks
                                    // the fragment as failed and rethrows, which ends the whole
                                    // loop.
                                    if (string.IsNullOrEmpty(responseFragmentStruct.topic))
                                    {
                                        throw new DraritixSqlException(owner, executionOptions, "itgenexl203", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exl203_msg"));
                                    }

                                    if (string.IsNullOrEmpty(responseFragmentStruct.divisionCode))
                                    {
                                        throw new DraritixSqlException(owner, executionOptions, "itgenexl204", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exl204_msg"));
                                    }

                                    if (string.IsNullOrEmpty(responseFragmentStruct.fragmentPayload))
                                    {
                                        throw new DraritixSqlException(owner, executionOptions, "itgenexl205", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exl205_msg"));
                                    }

                                    // Besides the fragment data, the call gets the full parameter
                                    // list and the total fragment count. It reports back through
                                    // out parameters: message texts, an exception, and five row
                                    // counts. A failure returned through ex is recorded and the
                                    // loop goes on, while an exception thrown out of the call ends
                                    // the loop through the catch below.
                                    PostXmlUpload(
                                        owner
                                    ,   executionOptions
                                    ,   sqlExecutionStep
                                    ,   responseFragmentStruct.topic!
                                    ,   responseFragmentStruct.divisionCode!
                                    ,   responseFragmentStruct.fragmentPayload!
                                    ,   true
                                    ,   responseFragmentStruct.transactieIndicatie
                                    ,   responseFragmentStruct.fragmentSequence
                                    ,   responseFragmentStruct.origSystemGroup
                                    ,   responseFragmentStruct.origSystemReference
                                    ,   null
                                    ,   null
                                    ,   parameterList
                                    ,   responseFragments.Count
              
                                    ,   out errorMessageFull
                                    ,   out innerExceptionFull
                                    ,   out responseFull
                                    ,   out ex

                                    ,   out rowsInsertedInFragment
                                    ,   out rowsWarningsInFragment
                                    ,
                                        out rowsNormalErrorsInFragment
                                    ,   out rowsNoAccessErrorsInFragment
                                    ,   out rowsFatalErrorsInFragment

                                    ,   tabelNaam
                                    );

                                    // Sleeps after each post that was actually sent, including one
                                    // whose failure came back through ex.
                                    if (fragmentPostLoadDelayInMs is > 0)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner
                                        ,   executionOptions
                                        ,   $"Perform post-load sleep of {fragmentPostLoadDelayInMs:N0} ms."
                                        ,   "itgenexl249"
                                        ,   Basics.LoggingLevel.Debug
                                        ,   durationMs: fragmentPostLoadDelayInMs
                                        );

                                        ThreadUtility.Sleep(
                                            owner
                                        ,   executionOptions
                                        ,   sqlExecutionStep
                                        ,   fragmentPostLoadDelayInMs.Value
                                        ,   "itgenexl250"
                                        ,   "insert rate limit exact online xml api"
                                        ,   partitionCode
                                        );
                                    }
                                }
                                else
                                {
                                    // An empty fragment is not sent, so it gets zero counts and no
                                    // texts or exception.
                                    rowsInsertedInFragment = 0;
                                    rowsWarningsInFragment = 0;
                                    rowsNormalErrorsInFragment = 0;
                                    rowsNoAccessErrorsInFragment = 0;
                                    rowsFatalErrorsInFragment = 0;

                                    errorMessageFull = null;
                                    responseFull = null;
                                    innerExceptionFull = null;
                                    ex = null;
                                }

                                // Per-fragment counts are stored on the record kept in
                                // xmlPathFilters, next to its status.
                                responseFragmentStruct.rowsInsertedInFragment = rowsInsertedInFragment;
                                responseFragmentStruct.rowsWarningsInFragment = rowsWarningsInFragment;
                                responseFragmentStruct.rowsNormalErrorsInFragment = rowsNormalErrorsInFragment;
                                responseFragmentStruct.rowsNoAccessErrorsInFragment = rowsNoAccessErrorsInFragment;
                                responseFragmentStruct.rowsFatalErrorsInFragment = rowsFatalErrorsInFragment;

                                // Run totals for the trace messages and for the FAIL_ON_ERROR
                                // checks.
                                cntRowsSuccess += rowsInsertedInFragment;
                                cntWarnings += rowsWarningsInFragment;
                                cntNormalErrors += rowsNormalErrorsInFragment;
                                cntNoAccessErrors += rowsNoAccessErrorsInFragment;
                                cntFatalErrors += rowsFatalErrorsInFragment;

                                // RowsInserted is raised by both the inserted rows and the warning
                                // rows of the fragment.
                                insertResponse.RowsInserted += rowsInsertedInFragment;
                                insertResponse.RowsInserted += rowsWarningsInFragment;

                                #endregion Posting XML
                            }

                            // Set after posting and both sleeps, so the recorded duration includes
                            // the delays.
                            itemFinished = DateTime.UtcNow;

                            // Failure reported through ex. The fragment is marked failed, counted
                            // and remembered as lastFailed, and the loop continues with the next
                            // fragment.
                            if (ex != null)
                            {
                                responseFragmentStruct.responseMessage = errorMessageFull.IfNullOrEmpty(ex.Message);
                                responseFragmentStruct.innerException = innerExceptionFull.IfNullOrEmpty(ex.Message);

                                responseFragmentStruct.isSuccess = false;

                                responseFragmentStruct.itemStarted = itemStarted;
                                responseFragmentStruct.itemFinished = itemFinished;
                                responseFragmentStruct.response = responseFull;

                                cntFailed += 1;

                                lastFailed = responseFragmentStruct;
                            }
                            else
                            {
                                // The success branch stores the returned texts as they are. They
                                // may still hold messages, for example for warning rows.
                                responseFragmentStruct.responseMessage = errorMessageFull;
                                responseFragmentStruct.innerException = innerExceptionFull;

                                responseFragmentStruct.isSuccess = true;

                                responseFragmentStruct.itemStarted = itemStarted;
                                responseFragmentStruct.itemFinished = itemFinished;
                                responseFragmentStruct.response = responseFull;

                                cntSuccess += 1;

                                // Each successful fragment, dry runs included, adds one more to
                                // RowsInserted on top of its row counts.
                                insertResponse.RowsInserted += 1;
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception thrown while handling the fragment marks it failed with
                            // the full message chain and clears its response. itemFinished stays
                            // null if the throw came before posting completed.
                            responseFragmentStruct.responseMessage = ex.Message;
                            responseFragmentStruct.innerException = ex.GetAllMessages(owner, executionOptions);

                            responseFragmentStruct.isSuccess = false;

                            responseFragmentStruct.itemStarted = itemStarted;
                            responseFragmentStruct.itemFinished = itemFinished;
                            responseFragmentStruct.response = null;

                            cntFailed += 1;
                            lastFailed = responseFragmentStruct;

                            // The rethrow stops the loop, so later fragments are not posted. The
                            // finally block still traces the totals, and the FAIL_ON_ERROR checks
                            // are skipped.
                            throw;
                        }
                    }
                }
                finally
                {
                    // Fragments per hour is the processed count times 3600 divided by the elapsed
                    // seconds. For example, 4 fragments in 120 seconds gives 4 × 30 = 120 per
                    // hour.
                    double secondsRequired = (DateTime.UtcNow - started).TotalSeconds;
                    double throughputPerHour = cntProcessAll * (3600 / secondsRequired);

                    string message = $"Loaded {cntProcessAll:N0} fragments ({cntSuccess:N0} success, {cntFailed:N0} failed) in {secondsRequired:N0} seconds. Throughput is {throughputPerHour:N0} fragments per hour.";

                    DraritixTrace.WriteLine(
                        owner
                    ,   executionOptions
                    ,   message
                    ,   "itgenexl251"
                    ,   Basics.LoggingLevel.Debug
                    );

                    // Rows from all five outcome categories are added up. For example, 90
                    // inserted, 5 warnings and 5 errors in 360 seconds gives 100 × 10 = 1,000 rows
                    // per hour.
                    var rowsDownloaded = cntRowsSuccess + cntWarnings + cntNormalErrors + cntNoAccessErrors + cntFatalErrors;
                    double rowsPerHourExactOnline = rowsDownloaded * (3600d / secondsRequired);

                    string messageExactOnline = $"Loaded {rowsDownloaded:N0} rows from Exact Online ({cntRowsSuccess:N0} successes, {cntWarnings:N0} warnings, {cntNormalErrors:N0} normal errors, {cntNoAccessErrors:N0} no-access errors, {cntFatalErrors:N0} fatal errors) in {secondsRequired:N0} seconds. Throughput is {rowsPerHourExactOnline:N0} rows per hour.";

                    DraritixTrace.WriteLine(
                        owner
                    ,   executionOptions
                    ,   messageExactOnline
                    ,   "itgenexl252"
                    ,   Basics.LoggingLevel.Debug
                    );
                }

                // Reached only when the loop ended without an exception. The checks run in order,
                // and the first one that matches throws: failed fragments (one and several have
                // different messages), then fatal, no-access and normal row errors. Warning rows
                // never throw.
                if (failOnError)
                {
                    DraritixTrace.WriteLine(
                        owner
                    ,   executionOptions
                    ,   $"Failure on an error during import was requested."
                    ,   "itgenexl253"
                    ,   Basics.LoggingLevel.Info
                    );

                    string failMessage = $"{cntRowsSuccess:N0} success rows, {cntWarnings:N0} warning rows, {cntNormalErrors:N0} normal error rows, {cntNoAccessErrors:N0} no-access error rows, {cntFatalErrors:N0} fatal error rows";

                    if (cntFailed == 1)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenexl067", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl067_user_message_par4").FormatSafe(divisionCode, topic, failMessage, lastFailed?.innerException), null, null, topic);
                    }

                    if (cntFailed > 1)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenexl068", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl068_user_message_par5").FormatSafe(divisionCode, cntFailed, topic, failMessage, lastFailed?.innerException), null, null, topic);
                    }

                    if (cntFatalErrors > 0)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenexl069", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl069_user_message_par3").FormatSafe(divisionCode, cntFatalErrors, topic), null, null, topic);
                    }

                    if (cntNoAccessErrors > 0)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenexl114", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl114_user_message_par3").FormatSafe(divisionCode, cntNoAccessErrors, topic), null, null, topic);
                    }

                    if (cntNormalErrors > 0)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenexl070", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl070_user_message_par3").FormatSafe(divisionCode, cntNormalErrors, topic), null, null, topic);
                    }
                }
                else
                {
                    // With the flag off, failed fragments and error rows are only traced. The
                    // method still returns Successful, and the details remain on the fragment
                    // records.
                    DraritixTrace.WriteLine(
                        owner
                    ,   executionOptions
                    ,   $"Errors during import should not raise a failure."
                    ,   "itgenexl254"
                    ,   Basics.LoggingLevel.Debug
                    );
                }

                // Failures that did not throw are visible only through the fragment records and
                // the counts in insertResponse.
                updateStatus = ActionResultStatus.Successful;
            }
            else
            {
                // Any other table is first handed to the base class with all arguments unchanged.
                var result = base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);

                updateStatus = result.actionResultStatus;
                insertResponse = result.insertResponse;

                #region UPDATE if nothing has been inserted.

                // Only an Incapable result from the base class leads to the provider's own
                // insert/update routine, which needs both licences.
                if (updateStatus == ActionResultStatus.Incapable)
                {
                    if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
                    {
                        throw new DraritixLicenceException(owner, executionOptions, "itgenlic283", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic283_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic283_hint"));
                    }

                    if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
                    {
                        throw new DraritixLicenceException(owner, executionOptions, "itgenlic284", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic284_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic284_hint"));
                    }

                    // The start time is passed to SendInsertUpdate.
                    var started = DateTime.UtcNow;

                    // A new transaction id is taken only when no transaction is active, so
                    // statements inside an open transaction share its id.
                    if (!IsTransactionActive)
                    {
                        IncrementTransactionId();
                    }

                    // The table definition is looked up by name in the metadata. A missing
                    // definition, or one that is not an XmlObjectDefinition, is passed to
                    // ThrowErrorForUnknownTable.
                    var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tabelNaam);

                    if (objectDefinition is null)
                    {
                        ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, tabelNaam);
                    }

                    var xmlObjectDefinition = objectDefinition as XmlObjectDefinition;

                    if (xmlObjectDefinition is null)
                    {
                        ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, tabelNaam);
                    }

                    // No key values are supplied, so the call below works from the parameter list
                    // alone.
                    var keyValuePairs = new List<Tuple<XmlDatabaseColumnDefinition, object?>>();

                    // The call writes the row count into rij and overwrites updateStatus with its
                    // own result.
                    SendInsertUpdate(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition!, parameterList, keyValuePairs, null, null, null, started, out long rij, out updateStatus);

                    // The base class may have returned no response object, so one is created
                    // before the row count is set.
                    insertResponse ??= new InsertResponse(null, 0, null);

                    // The row count replaces any count the base result held; it is not added to
                    // it.
                    insertResponse.RowsInserted = rij;
                }

                #endregion UPDATE if nothing has been inserted.
            }
        }
        else
        {
            DraritixTrace.WriteLine(
                owner
            ,   executionOptions
            ,   $"Insert return count not possible since provider not open."
            ,   "itgenexl194"
            ,   Basics.LoggingLevel.Debug
            );

            // Nothing is attempted while closed; the caller gets the shared failure response.
            insertResponse = InsertResponse.ACTION_FAILED;
            updateStatus = ActionResultStatus.Error;
        }

        return (updateStatus, insertResponse);
    }

    #endregion Insert    
}
