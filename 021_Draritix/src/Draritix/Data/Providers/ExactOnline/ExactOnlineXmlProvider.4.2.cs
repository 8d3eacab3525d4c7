/*
 * Handles row inserts for a provider built on XmlProviderFromHttpBase. One set name, the upload
 * topics set, is handled here; any other set name goes first to the base class and then, if the
 * base class did not handle it, to a generic PostInsert. For the upload set, the parameter row is
 * read into local values and the XML payload is parsed. Either the whole payload becomes one
 * message, or the children of the topic element are split into fragments that each reuse a copy of
 * the rest of the document. Each message is posted in turn through PostXmlUpload, its outcome is
 * stored on the message, and the summed per-row counts decide whether the call ends in a
 * validation exception. One transaction id ties all messages of a call together, and requests and
 * messages are appended under locks to two shared lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Connects to Exact Online using XML.
    /// </summary>
    public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
    {
        /// <summary>
        /// Inserts a row in the Exact Online XML.
        /// </summary>
        public override (ActionResultStatus, InsertResponse) InsertReturnAffectedCount(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields,
            ParameterList parameterList, string partitionCode, object identifiedBy, object attachTo)
        {
            // The method depends on the entity fields for the target set name and on a non-empty
            // parameter list for the row values, so null or empty inputs stop the call before the
            // provider state is checked.
            if (entityFields is null)
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenexl199", "The list with entity fields is null.");

            if (parameterList is null)
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenexl200", "The list with parameter values is null.");

            // An empty parameter list is rejected as well, because every path below reads its row
            // values from this list.
            if (!parameterList.Any())
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenexl201", "The list with parameter values is empty.");

            // Both result variables are assigned on every path through the switch and the else
            // branch below, so the compiler's definite-assignment check guarantees the return
            // tuple is always set.
            ActionResultStatus actionResultStatus;
            InsertResponse insertResponse;

            // When the provider is not open, no branch runs; the call reports a failed action
            // instead of throwing.
            if (IsOpened)
            {
                // The full qualified name of the entity decides which branch runs; it is compared
                // case-insensitively, so "exactonlinexml.xml.uploadxmltopics" also selects the
                // upload branch.
                string setName = entityFields.FullQualifiedName;

                // switch (true) with "case true when" guards is used as an if/else chain on string
                // comparisons; the default case catches every set name not matched above.
                switch (true)
                {
                    case true when string.Equals(setName, "ExactOnlineXML.XML.UploadXMLTopics", StringComparison.OrdinalIgnoreCase):
                        // Uploading to this set needs both the insert and the update license
                        // flags; if either is off, a license exception is thrown before any
                        // parameter is read.
                        if (!SoftLicenseValidation.AllowDraritixSqlInsert)
                            throw new DraritixLicenseException(owner, executionOptions, "itgenlic281",
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic281_user_message"),
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic281_hint"));

                        if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
                            throw new DraritixLicenseException(owner, executionOptions, "itgenlic282",
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic282_user_message"),
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic282_hint"));

                        // Each column value is taken from the parameter list by its column name.
                        // Missing string and nullable values come back as their defaults, which
                        // the checks below reject where a value is required. Missing booleans come
                        // back as false, so fragmentation, dry run and fail-on-error are all off
                        // unless set.
                        string     originalSystemGroup          = parameterList.GetValueOrDefault<string>(owner, executionOptions, "ORIG_SYSTEM_GROUP");
                        string     originalSystemReference      = parameterList.GetValueOrDefault<string>(owner, executionOptions, "ORIG_SYSTEM_REFERENCE");
                        string     topic                        = parameterList.GetValueOrDefault<string>(owner, executionOptions, "TOPIC");
                        string     payload                      = parameterList.GetValueOrDefault<string>(owner, executionOptions, "PAYLOAD");
                        string     divisionCode                 = parameterList.GetValueOrDefault<string>(owner, executionOptions, "DIVISION_CODE");
                        bool       fragmentPayloadFlag          = parameterList.GetValueOrDefault<bool>(owner, executionOptions, "FRAGMENT_PAYLOAD_FLAG");
                        // The two size limits are optional, but when fragmentation is requested at
                        // least one of them must be present. A fragment is closed as soon as
                        // either limit is reached.
                        int?       fragmentMaxSizeCharacters    = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_MAX_SIZE_CHARACTERS");
                        int?       fragmentMaxSizeElements      = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_MAX_SIZE_ELEMENTS");
                        // The optional delays are applied in milliseconds before and after each
                        // posted message that has at least one element, and are skipped for
                        // messages with an element count of zero.
                        int?       fragmentPreLoadDelayMs       = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_PRE_LOAD_DELAY_MS");
                        int?       fragmentPostLoadDelayMs      = parameterList.GetValueOrDefault<int?>(owner, executionOptions, "FRAGMENT_POST_LOAD_DELAY_MS");
                        bool       dryRun                       = parameterList.GetValueOrDefault<bool>(owner, executionOptions, "DRY_RUN");
                        bool       failOnError                  = parameterList.GetValueOrDefault<bool>(owner, executionOptions, "FAIL_ON_ERROR");

                        // The transaction id is taken before validation, so a call that fails on a
                        // missing division, payload or topic still consumes an id. Every message
                        // built below carries this same id.
                        long transactionId = IncrementTransactionId();

                        // Required values are checked in a fixed order: division code, then
                        // payload, then topic. With all three missing, only the division error is
                        // reported.
                        if (string.IsNullOrEmpty(divisionCode))
                            throw new DraritixSqlException(owner, executionOptions, "itgenerr074",
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_err074_user_message"),
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_err074_hint"));

                        if (string.IsNullOrEmpty(payload))
                            throw new DraritixSqlException(owner, executionOptions, "itgenexl098",
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl098_user_message"));

                        if (string.IsNullOrEmpty(topic))
                            throw new ValidationException(owner, executionOptions, "itgenexl116",
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl116_msg_par1").FormatSafe(topic));

                        // The wrapper records the request as received, including the fragmentation
                        // settings, before the payload is parsed.
                        var uploadXmlTopicWrapper = new UploadXmlTopicWrapper()
                        {
                            TRANSACTION_ID            = transactionId,
                            TOPIC                     = topic,
                            DIVISION_CODE             = divisionCode,
                            PAYLOAD                   = payload,
                            ORIG_SYSTEM_REFERENCE     = originalSystemReference,
                            ORIG_SYSTEM_GROUP         = originalSystemGroup,
                            FRAGMENT_PAYLOAD_FLAG     = fragmentPayloadFlag,
                            FRAGMENT_MAX_SIZE_CHARACTERS = fragmentMaxSizeCharacters,
                            FRAGMENT_MAX_SIZE_ELEMENTS   = fragmentMaxSizeElements,
                        };

                        // The log list is shared by every call to this provider. The lock keeps
                        // concurrent inserts from corrupting it, and the entry stays in the list
                        // even when parsing or posting fails later.
                        lock (uploadXmlTopicWrapperLog)
                        {
                            uploadXmlTopicWrapperLog.Add(uploadXmlTopicWrapper);
                        }

                        bool useFragments;

                        // With XmlResolver set to null, loading the payload does not fetch
                        // external DTDs or entities that it references.
                        XmlDocument fullXmlDocument = new XmlDocument() { XmlResolver = null };
                        // LoadXml throws an XmlException on malformed payload text. That happens
                        // outside the fragment loop's catch, so no upload context is attached to
                        // that exception.
                        fullXmlDocument.LoadXml(payload);

                        // The string indexer returns the first child element with that exact name
                        // directly under the root. For example, with topic "GLAccounts", the
                        // payload root must contain a GLAccounts element, and a GLAccounts element
                        // nested deeper is not found.
                        XmlNode? relevantNode = fullXmlDocument.DocumentElement?[topic];

                        // A payload without the topic element under its root is rejected, so every
                        // path below has a non-null relevantNode.
                        if (relevantNode is null)
                            throw new ValidationException(owner, executionOptions, "itgenexl115",
                                Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl115_msg_par1").FormatSafe(topic), Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl115_hint"));

                        // This list collects the messages to post, either the fragments or a
                        // single whole-payload message, in the order they are posted.
                        List<UploadXmlTopic> uploadXmlTopics = new List<UploadXmlTopic>();

                        // When useFragments is true, the whole original payload is sent as one
                        // message after this block. When it is false, the fragments built in the
                        // loop below are used instead.
                        if (!fragmentPayloadFlag)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Upload fragmentation not requested.", "itgenexl243", loggingLevel: LoggingLevel.Debug);

                            useFragments = true;
                        }
                        else
                        {
                            // Fragmentation without either size limit is rejected, because the
                            // loop below would otherwise only close a fragment at the last child
                            // and so produce one message holding everything.
                            if (!fragmentMaxSizeCharacters.HasValue && !fragmentMaxSizeElements.HasValue)
                                throw new DraritixSqlException(owner, executionOptions, "itgenerr146",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_err146_user_message"),
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_err146_hint"));

                            if (relevantNode is null)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Do not fragment upload. Topic '{topic}' does not occur in payload.", "itgenexl244", loggingLevel: LoggingLevel.Debug);

                                useFragments = true;
                            }
                            else if (ReferenceEquals(relevantNode.FirstChild, relevantNode.LastChild))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Do not fragment upload. Topic '{topic}' has only one element. Fragmentation not possible.", "itgenexl245", loggingLevel: LoggingLevel.Debug);

                                useFragments = true;
                            }
                            else
                            {
                                // The template is a deep copy of the payload whose topic element
                                // is emptied. Each fragment starts from a fresh clone of it, so
                                // everything outside the topic element is repeated in every
                                // fragment.
                                XmlDocument   templateMessage      = (XmlDocument)fullXmlDocument.Clone();

                                XmlNode? templateReleventNode = templateMessage.DocumentElement?[topic];
                                // On an element, RemoveAll clears both the child nodes and the
                                // attributes, so the topic element in each fragment carries no
                                // attributes even if the original had some.
                                templateReleventNode?.RemoveAll();

                                useFragments                  = false;

                                // content, messageCounter and the size counters live outside the
                                // loop so that the catch block can attach their values at the
                                // moment of failure.
                                string? content                   = null;
                                // messageCounter becomes the zero-based FRAGMENT_NUMBER of each
                                // message and only advances when a fragment is closed.
                                long    messageCounter            = 0;

                                XmlDocument fullMessage              = (XmlDocument)templateMessage.Clone();

                                // uploadCountFragment and uploadTotalSize count the elements and
                                // characters added to the open fragment and are reset after each
                                // close. uploadFragmentSize holds only the size of the latest
                                // element.
                                long uploadCountFragment  = 0;
                                long uploadTotalSize      = 0;
                                int  uploadFragmentSize   = 0;

                                // ChildNodes includes every child node kind, such as comments or
                                // text, not only elements. Each one counts toward the element
                                // limit and is copied into the fragment.
                                foreach (XmlNode content2 in relevantNode.ChildNodes)
                                {
                                    try
                                    {
                                        uploadCountFragment++;

                                        // The size limit is measured on the OuterXml length of the
                                        // copied nodes only. The template's own markup around them
                                        // is not counted.
                                        content          = content2.OuterXml;
                                        uploadFragmentSize  = content.Length;

                                        uploadTotalSize += uploadFragmentSize;

                                        // ImportNode with deep set to true makes a copy owned by
                                        // the current fragment document, which is required before
                                        // AppendChild can add a node from the parsed payload.
                                        XmlNode importedContent = fullMessage.ImportNode(content2, true);

                                        // The topic element is looked up again in the current
                                        // fragment, because fullMessage is replaced with a new
                                        // clone after each close.
                                        XmlElement? topicParent = fullMessage.DocumentElement?[topic];

                                        topicParent?.AppendChild(importedContent);

                                        // Limits are checked after the node is added, so a
                                        // fragment may pass the character limit by up to one node.
                                        // For example, with a 1000-character limit and
                                        // 400-character elements, a fragment closes after three
                                        // elements holding 1200 characters. With 5 children and an
                                        // element limit of 2, fragments 0, 1 and 2 hold 2, 2 and 1
                                        // elements; the last-child test closes the final partial
                                        // fragment.
                                        if ((fragmentMaxSizeElements.HasValue && uploadCountFragment >= fragmentMaxSizeElements)
                                             || (fragmentMaxSizeCharacters.HasValue && uploadTotalSize >= fragmentMaxSizeCharacters) // Actual size is larger
                                             || ReferenceEquals(content2, relevantNode.LastChild))
                                        {
                                            // Add the message for the Exact Online database and reset.

                                            UploadXmlTopic message = new UploadXmlTopic()
                                            {
                                                TRANSACTION_ID            = transactionId,
                                                TOPIC                     = topic,
                                                DIVISION_CODE             = divisionCode,
                                                PAYLOAD                   = fullMessage.OuterXml,
                                                ORIG_SYSTEM_REFERENCE     = originalSystemReference,
                                                FRAGMENT_NUMBER           = messageCounter,
                                                ORIG_SYSTEM_GROUP         = originalSystemGroup,
                                                RUN_TIMESTAMP             = null,
                                                RUN_CONFIRMED_TIMESTAMP   = null,
                                                RUN_RETURN_DETAIL_MESSAGE = null,
                                                RUN_DEBUG_INFO            = null,
                                                RUN_RETURN_MESSAGE        = null,
                                                RUN_RETURN_OK             = false,
                                                FRAGMENT_ELEMENT_COUNT    = uploadCountFragment
                                            };

                                            // Each fragment message starts with all run fields
                                            // empty and RUN_RETURN_OK false; the load loop fills
                                            // them in after posting.
                                            uploadXmlTopics.Add(message);

                                            messageCounter++;
                                            // Resetting to a fresh template clone and zeroing both
                                            // counters starts the next fragment empty. The count
                                            // and size limits then apply per fragment, not to the
                                            // running total.
                                            fullMessage        = (XmlDocument)templateMessage.Clone();
                                            uploadCountFragment  = 0;
                                            uploadTotalSize      = 0;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Before rethrowing, the exception's Data dictionary is
                                        // given the transaction, topic, division, origin values
                                        // and the fragment position and text, so a caller can see
                                        // which node failed. AddOrKeepUntyped is used for every
                                        // key.
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-transaction-id",      transactionId);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-topic",               topic);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-division",            divisionCode);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-orig-system-ref",     originalSystemReference);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-orig-system-group",   originalSystemGroup);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-unprocessed-count",   uploadCountFragment);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-unprocessed-size",    uploadTotalSize);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-fragment-number",      messageCounter);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-fragment-payload-text",   content);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-insert-fragment-payload-size",   uploadFragmentSize);

                                        // A bare throw rethrows the same exception with its
                                        // original stack trace; no partial fragment list is
                                        // posted.
                                        throw;
                                    }
                                }
                            }
                        }

                        // This single message carries the untouched original payload. Its element
                        // count is the number of child nodes of the topic element, so a topic with
                        // no children gives 0, and the load loop then skips the post for it.
                        if (useFragments)
                        {
                            UploadXmlTopic message = new UploadXmlTopic()
                            {
                                TRANSACTION_ID            = transactionId,
                                TOPIC                     = topic,
                                DIVISION_CODE             = divisionCode,
                                PAYLOAD                   = payload,
                                ORIG_SYSTEM_REFERENCE     = originalSystemReference,
                                ORIG_SYSTEM_GROUP         = originalSystemGroup,
                                RUN_TIMESTAMP             = null,
                                RUN_CONFIRMED_TIMESTAMP   = null,
                                RUN_RETURN_DETAIL_MESSAGE = null,
                                RUN_DEBUG_INFO            = null,
                                RUN_RETURN_MESSAGE        = null,
                                RUN_RETURN_OK             = false,
                                FRAGMENT_ELEMENT_COUNT    = relevantNode?.ChildNodes.Count ?? 0
                            };

                            uploadXmlTopics.Add(message);
                        }

                        // From here the messages, whether fragments or the single message, are
                        // posted one by one in list order.
                        DraritixTrace.WriteLine(owner, executionOptions, $"There are {uploadXmlTopics.Count:N0} XML fragments to load.", "itgenexl246", loggingLevel: LoggingLevel.Debug);

                        insertResponse = new InsertResponse();

                        // messagesCounter counts posting attempts. The success and error counters
                        // count outcomes, and in a dry run only the success counter moves.
                        long messagesCounter = 0;
                        long messagesSuccessCounter = 0;
                        long messagesErrorCounter = 0;
                        // The five totals add up the per-row result counts reported by each post,
                        // split by result kind. They feed the trace output and the fail-on-error
                        // decision below.
                        long totalRunReturnValueNormalCode = 0;
                        long totalRunReturnValueWarningCode = 0;
                        long totalRunReturnValueNormalError = 0;
                        long totalRunReturnValueNoAccessError = 0;
                        long totalRunReturnValueFatalError = 0;

                        DateTime loadStart = DateTime.UtcNow;

                        // The last failed message is kept so that its detail message can be quoted
                        // in the exception text when failure on error is requested.
                        UploadXmlTopic? lastHavingErrorResult = null;

                        // The finally block logs the timing and counts even when a post throws and
                        // the exception leaves the loop.
                        try
                        {
                            foreach (UploadXmlTopic uploadXmlTopic in uploadXmlTopics)
                            {
                                // Each message is logged to the second shared list under a lock
                                // before it is posted, so failed and skipped messages are also
                                // logged.
                                lock (uploadXmlTopicLog)
                                {
                                    uploadXmlTopicLog.Add(uploadXmlTopic);
                                }

                                DateTime timeStampStart = DateTime.UtcNow;
                                // timeStampEnd stays null when an exception is thrown before the
                                // post finishes, so the catch block records a start time with no
                                // confirmed time.
                                DateTime?  timeStampEnd  = null;

                                try
                                {
                                    string? returnMessage;
                                    string? returnDetailMessage;
                                    string? returnDebugInfo;
                                    Exception? returnedException;

#pragma warning disable ASYNCFIXER02
                                    // In a dry run nothing is posted and all return values are
                                    // null. The message then takes the success branch below, so
                                    // each message counts as one inserted row without any call to
                                    // the remote side.
                                    if (!dryRun)
                                    {
                                        messagesCounter++;

                                        long normalCode;
                                        long warningCode;
                                        long normalError;
                                        long noAccessError;
                                        long fatalError;

                                        // A message with an element count of zero is not posted.
                                        // Its counts and return values are set to zero and null,
                                        // and it is still recorded as a success.
                                        if (uploadXmlTopic.FRAGMENT_ELEMENT_COUNT != 0)
                                        {
                                            if (fragmentPreLoadDelayMs.HasValue)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $"Perform pre-load sleep of {fragmentPreLoadDelayMs:N0} ms.", "itgenexl247", loggingLevel: LoggingLevel.Debug);

                                                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, fragmentPreLoadDelayMs.GetValueOrDefault(0), "itgenexl248", partitionCode);
                                            }

                                            ObjectDefinition?         objectDefinition = null;
                                            QueryObject?              queryObject      = null;

                                            // These checks repeat the earlier validation on each
                                            // message, because PostXmlUpload takes the topic,
                                            // division and payload from the message rather than
                                            // from the parameter values.
                                            if (string.IsNullOrEmpty(uploadXmlTopic.TOPIC))
                                                throw new DraritixSqlException(owner, executionOptions, "itgenexl203", "Missing topic.");

                                            if (string.IsNullOrEmpty(uploadXmlTopic.DIVISION_CODE))
                                                throw new DraritixSqlException(owner, executionOptions, "itgenexl204", "Missing division.");

                                            if (string.IsNullOrEmpty(uploadXmlTopic.PAYLOAD))
                                                throw new DraritixSqlException(owner, executionOptions, "itgenexl205", "Missing payload text.");

                                            // PostXmlUpload reports through out parameters. A
                                            // returned exception marks a failed message without
                                            // throwing, while a thrown exception ends the whole
                                            // loop through the catch below. The total message
                                            // count is passed along with each message.
                                            PostXmlUpload(owner, executionOptions, sqlExecutionStep, uploadXmlTopic.TOPIC, uploadXmlTopic.DIVISION_CODE, uploadXmlTopic.PAYLOAD, true, uploadXmlTopic.UPLOAD_COUNT, uploadXmlTopic.UPLOAD_COUNT_TOTAL, uploadXmlTopic.ORIG_SYSTEM_REFERENCE, uploadXmlTopic.ORIG_SYSTEM_GROUP, objectDefinition, queryObject, parameterList, uploadXmlTopics.Count, out returnMessage, out returnDetailMessage, out returnDebugInfo, out returnedException, out normalCode, out warningCode, out normalError, out noAccessError, out fatalError);

                                            if (fragmentPostLoadDelayMs.HasValue)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $"Perform post-load sleep of {fragmentPostLoadDelayMs:N0} ms.", "itgenexl249", loggingLevel: LoggingLevel.Debug);

                                                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, fragmentPostLoadDelayMs.GetValueOrDefault(0), "itgenexl250", partitionCode);
                                            }
                                        }
                                        else
                                        {
                                            // Skipped messages contribute zero to every total, so
                                            // the sums below stay correct without a separate
                                            // branch.
                                            normalCode          = 0;
                                            warningCode         = 0;
                                            normalError        = 0;
                                            noAccessError      = 0;
                                            fatalError         = 0;
                                            returnMessage      = null;
                                            returnDetailMessage    = null;
                                            returnDebugInfo        = null;
                                            returnedException      = null;
                                        }

                                        // The per-message counts are stored on the message and
                                        // also added to the running totals used after the loop.
                                        uploadXmlTopic.RUN_RETURN_COUNT_NORMAL_CODE   = normalCode;
                                        uploadXmlTopic.RUN_RETURN_COUNT_WARNING_CODE  = warningCode;
                                        uploadXmlTopic.RUN_RETURN_COUNT_NORMAL_ERROR  = normalError;
                                        uploadXmlTopic.RUN_RETURN_COUNT_NO_ACCESS     = noAccessError;
                                        uploadXmlTopic.RUN_RETURN_COUNT_FATAL_ERROR   = fatalError;

                                        totalRunReturnValueNormalCode    += normalCode;
                                        totalRunReturnValueWarningCode   += warningCode;
                                        totalRunReturnValueNormalError   += normalError;
                                        totalRunReturnValueNoAccessError += noAccessError;
                                        totalRunReturnValueFatalError    += fatalError;
                                    }
                                    else
                                    {
                                        returnMessage   = null;
                                        returnDetailMessage = null;
                                        returnDebugInfo = null;
                                        returnedException = null;
                                    }
#pragma warning restore ASYNCFIXER02

                                    // The end time is taken after the optional post-load delay, so
                                    // the recorded run interval includes both delays.
                                    timeStampEnd = DateTime.UtcNow;

                                    // A returned exception is recorded as a failed message, and
                                    // the loop moves on to the next one. When the post gave no
                                    // message or detail text, the exception message is used in its
                                    // place.
                                    if (returnedException is not null)
                                    {
                                        uploadXmlTopic.RUN_RETURN_MESSAGE            = returnMessage.IfNullOrEmpty(returnedException.Message);
                                        uploadXmlTopic.RUN_RETURN_DETAIL_MESSAGE    = returnDetailMessage.IfNullOrEmpty(returnedException.Message);
                                        uploadXmlTopic.RUN_RETURN_OK                 = false;
                                        uploadXmlTopic.RUN_TIMESTAMP                 = timeStampStart;
                                        uploadXmlTopic.RUN_CONFIRMED_TIMESTAMP       = timeStampEnd;
                                        uploadXmlTopic.RUN_DEBUG_INFO                = returnDebugInfo;

                                        messagesErrorCounter++;

                                        lastHavingErrorResult = uploadXmlTopic;

                                        // RowsInserted is set to the current success count here.
                                        // Each success branch also increments it, so the value
                                        // always equals the number of successful messages.
                                        insertResponse.RowsInserted = messagesSuccessCounter;
                                    }
                                    else
                                    {
                                        uploadXmlTopic.RUN_RETURN_MESSAGE         = returnMessage;
                                        uploadXmlTopic.RUN_RETURN_DETAIL_MESSAGE  = returnDetailMessage;
                                        uploadXmlTopic.RUN_RETURN_OK              = true;
                                        uploadXmlTopic.RUN_TIMESTAMP              = timeStampStart;
                                        uploadXmlTopic.RUN_CONFIRMED_TIMESTAMP    = timeStampEnd;
                                        uploadXmlTopic.RUN_DEBUG_INFO             = returnDebugInfo;

                                        messagesSuccessCounter++;

#pragma warning disable S1020
                                        // One successful message counts as one inserted row,
                                        // whatever number of elements the message held.
                                        insertResponse.RowsInserted++;
#pragma warning restore S1020
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A thrown exception is recorded on the message with its own
                                    // message and the messages from GetAllMessages. It is counted
                                    // as an error and then rethrown, so failOnError below is not
                                    // evaluated and the later messages are not posted.
                                    uploadXmlTopic.RUN_RETURN_MESSAGE         = ex.Message;
                                    uploadXmlTopic.RUN_RETURN_DETAIL_MESSAGE  = ex.GetAllMessages(owner, executionOptions);
                                    uploadXmlTopic.RUN_RETURN_OK              = false;
                                    uploadXmlTopic.RUN_TIMESTAMP              = timeStampStart;
                                    uploadXmlTopic.RUN_CONFIRMED_TIMESTAMP    = timeStampEnd;

                                    uploadXmlTopic.RUN_DEBUG_INFO             = null;

                                    messagesErrorCounter++;

                                    lastHavingErrorResult = uploadXmlTopic;

                                    throw;
                                }
                            }
                        }
                        finally
                        {
                            // The elapsed time covers the whole posting loop, including delays.
                            // Throughput scales the count to an hour; for example, 12 posts in 36
                            // seconds give 12 × 100 = 1200 fragments per hour.
                            double loadRealTime         = (DateTime.UtcNow - loadStart).TotalSeconds;

                            // Only posted messages count toward throughput, so a dry run reports
                            // zero fragments per hour.
                            double messagesPerHour      = messagesCounter * (3600.0 / loadRealTime);

                            string messageRealTimeString = $"Loaded {messagesCounter:N0} fragments ({messagesSuccessCounter:N0} success, {messagesErrorCounter:N0} failed) in {loadRealTime:N0} seconds. Throughput is {messagesPerHour:N0} fragments per hour.";

                            DraritixTrace.WriteLine(owner, executionOptions, messageRealTimeString, "itgenexl251", loggingLevel: LoggingLevel.Debug);

                            // The row total is the sum of all five result kinds, so warnings and
                            // errors are included. For example, 90 normal, 5 warning and 5 error
                            // rows give 100 rows.
                            long elements                    = totalRunReturnValueNormalCode
                                                               + totalRunReturnValueWarningCode
                                                               + totalRunReturnValueNormalError
                                                               + totalRunReturnValueNoAccessError
                                                               + totalRunReturnValueFatalError;

                            double elementsPerHour               = elements * (3600.0 / loadRealTime);

                            string elementRealTimeString = $"Loaded {elements:N0} rows from Exact Online ({totalRunReturnValueNormalCode:N0} successes, {totalRunReturnValueWarningCode:N0} warnings, {totalRunReturnValueNormalError:N0} normal errors, {totalRunReturnValueNoAccessError:N0} no-access errors, {totalRunReturnValueFatalError:N0} fatal errors) in {loadRealTime:N0} seconds. Throughput is {elementsPerHour:N0} rows per hour.";

                            DraritixTrace.WriteLine(owner, executionOptions, elementRealTimeString, "itgenexl252", loggingLevel: LoggingLevel.Debug);
                        }

                        // Only when failure on error is requested do the counts turn into an
                        // exception. The first matching case wins: one failed message, then
                        // several failed messages, then fatal row errors, then no-access rows,
                        // then normal row errors. Warnings alone never cause a failure.
                        if (failOnError)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Failure on an error during import was requested.", "itgenexl253", loggingLevel: LoggingLevel.Warning);

                            // This summary of the five totals is included in the message for
                            // failed messages, so the reader sees the row outcome next to the
                            // failure.
                            string errorWarningText = $"{totalRunReturnValueNormalCode:N0} success rows, {totalRunReturnValueWarningCode:N0} warning rows, {totalRunReturnValueNormalError:N0} normal error rows, {totalRunReturnValueNoAccessError:N0} no-access error rows, {totalRunReturnValueFatalError:N0} fatal error rows";

                            // With exactly one failed message, that message's detail text is
                            // shown. With more than one, the count is added and the detail of the
                            // last failed message is shown.
                            if (messagesErrorCounter == 1)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenexl067",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl067_user_message_par4")
                                        .FormatSafe(divisionCode, topic, errorWarningText, lastHavingErrorResult?.RUN_RETURN_DETAIL_MESSAGE), null, null, topic);
                            }
                            else if (messagesErrorCounter > 1)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenexl068",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl068_user_message_par5")
                                        .FormatSafe(divisionCode, messagesErrorCounter, topic, errorWarningText, lastHavingErrorResult?.RUN_RETURN_DETAIL_MESSAGE), null, null, topic);
                            }
                            else if (totalRunReturnValueFatalError > 0)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenexl069",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl069_user_message_par3")
                                        .FormatSafe(divisionCode, totalRunReturnValueFatalError, topic), null, null, topic);
                            }
                            else if (totalRunReturnValueNoAccessError > 0)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenexl114",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl114_user_message_par3")
                                        .FormatSafe(divisionCode, totalRunReturnValueNoAccessError, topic), null, null, topic);
                            }
                            else if (totalRunReturnValueNormalError > 0)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenexl070",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_exl070_user_message_par3")
                                        .FormatSafe(divisionCode, totalRunReturnValueNormalError, topic), null, null, topic);
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Errors during import should not raise a failure.", "itgenexl254", loggingLevel: LoggingLevel.Debug);
                        }

                        // The call reports success whenever it gets here, even if messages or rows
                        // failed, as long as failure on error was not requested.
                        actionResultStatus = ActionResultStatus.Successful;

                        break;

                    // For other set names the base class gets the first chance. Only a NOT_HANDLED
                    // result falls through to the generic XML insert below.
                    default:
                        (ActionResultStatus defaultActionResultStatus, InsertResponse defaultInsertResponse) = base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);

                        actionResultStatus = defaultActionResultStatus;
                        insertResponse     = defaultInsertResponse;

                        // The license checks run only when this class does the insert itself, so
                        // anything the base class handled is not checked here.
                        if (actionResultStatus == ActionResultStatus.NOT_HANDLED)
                        {
                            if (!SoftLicenseValidation.AllowDraritixSqlInsert)
                                throw new DraritixLicenseException(owner, executionOptions, "itgenlic283",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic283_user_message"),
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic283_hint"));

                            if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
                                throw new DraritixLicenseException(owner, executionOptions, "itgenlic284",
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic284_user_message"),
                                    Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_lic284_hint"));

                            DateTime timeStamp2 = DateTime.UtcNow;

                            // A new transaction id is taken only outside an active transaction, so
                            // inserts made inside one share the current id.
                            if (!IsTransactionActive)
                                IncrementTransactionId();

                            // The metadata lookup goes by the full qualified set name. An unknown
                            // name, or a definition that is not an XML definition, is passed to
                            // ThrowErrorForUnknownTable.
                            ObjectDefinition? objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                                .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, setName);

                            if (objectDefinition is null)
                                ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, setName);

                            XmlObjectDefinition? xmlObjectDefinition = objectDefinition as XmlObjectDefinition;

                            if (xmlObjectDefinition is null)
                                ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, setName);

                            // The update column list starts empty and is passed to PostInsert
                            // along with the parameter list and the timestamp taken above.
                            List<Tuple<XmlDatabaseColumnDefinition, object?>> updateColumnValues = new List<Tuple<XmlDatabaseColumnDefinition, object?>>();

                            // PostInsert sets both the affected row count and the final action
                            // status, replacing the NOT_HANDLED status from the base class.
                            PostInsert(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, parameterList,
                                updateColumnValues, null, null, null, timeStamp2, out long nrAffectedRows, out actionResultStatus);

                            // The base result may come without a response object, so one is
                            // created before the row count is stored.
                            insertResponse ??= new InsertResponse();
                            insertResponse.RowsInserted = nrAffectedRows;
                        }

                        break;
                }
            }
            else
            {
                // With the provider closed, nothing is sent. The caller receives the shared
                // ACTION_FAILED response and an Error status instead of an exception.
                DraritixTrace.WriteLine(owner, executionOptions, "Insert return count not possible since provider not open.", "itgenexl194", loggingLevel: LoggingLevel.Debug);

                insertResponse     = InsertResponse.ACTION_FAILED;
                actionResultStatus = ActionResultStatus.Error;
            }

            // The status and the response always come from the same branch: the upload branch, the
            // default branch, or the not-open branch.
            return (actionResultStatus, insertResponse);
        }
    }
}
