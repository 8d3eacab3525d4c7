using System;
using System.Linq;
using System.Reflection;
using Draritix.Basics;
using System.Xml;
using System.Security;
using System.Text;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    ///     Provides access to the Exact Online data.
    /// </summary>
    public partial class ExactOnlineXmlProvider :  XmlProviderFromHttpBase
    {
        /// <summary>
        /// Checks the messages in an Exact Online XML answer and constructs an exception when errors were returned.
        /// </summary>
        /// <param name="owner">Owner of the invocation.</param>
        /// <param name="executionOptions">Execution options for the invocation.</param>
        /// <param name="sqlExecutionStep">SQL Execution step for determining partitions, if relevant.</param>
        /// <param name="document">Document to check.</param>
        /// <param name="topic">Topic requested.</param>
        /// <param name="generatePayloadRetry">Use the response errors to generate a valid XML payload for supplying as input for registration topics.</param>
        /// <param name="url">URL used.</param>
        /// <param name="partitionCode">Code of the partition, if set.</param>
        /// <param name="objectDefinition">Information for finding column by name.</param>
        /// <param name="queryObject">Query object for finding binds and hard coded conditions, if relevant for further error analysis.</param>
        /// <param name="responseErrorsOnly">Only errors and warnings.</param>
        /// <param name="responseXmlPayloadRetry">Response content as a payload for registration, if <paramref name="generatePayloadRetry"/>.</param>
        /// <param name="ex">Resulting exception, if any.</param>
        /// <param name="countSuccesses">Number of succeeded operations.</param>
        /// <param name="countWarnings">Number of warnings.</param>
        /// <param name="countErrors">Number of errors.</param>
        /// <param name="countNoAccessErrors">Number of no access errors.</param>
        /// <param name="countFatalErrors">Number of fatal errors.</param>
        /// <returns>The topics element in the document parameter.</returns>
        [Obfuscation(Feature = "renaming",
            Exclude              = true)]
        private XmlElement FailOnAnswerWithErrors(GlobalState                owner,
                                                  ExecutionOptions           executionOptions,
                                                  SqlExecutionStep           sqlExecutionStep,
                                                  XmlDocument                document,
                                                  string                     topic,
                                                  bool                       generatePayloadRetry,
                                                  string                     url,
                                                  string                     partitionCode,
                                                  ObjectDefinition           objectDefinition,
                                                  QueryObject                queryObject,
                                                  out string                 responseErrorsOnly,
                                                  out string                 responseXmlPayloadRetry,
                                                  out Exception              ex,
                                                  out long                   countSuccesses,
                                                  out long                   countWarnings,
                                                  out long                   countErrors,
                                                  out long                   countNoAccessErrors,
                                                  out long                   countFatalErrors
                                                 )
        {
            // Collects one entry per warning, error or fatal message, each starting with its
            // severity; it is returned as responseErrorsOnly even when nothing failed, so it can
            // hold only warnings.
            StringBuilder responseErrors     = new StringBuilder(capacity: 256);
            // Retry payload; it is returned only when generatePayloadRetry is set and at least one
            // message failed.
            StringBuilder responseXmlPayload = new StringBuilder(capacity: 2048);

            // Opens the eExact root and an element named after the topic; both are closed near the
            // end, and only when the answer failed.
            if (generatePayloadRetry)
            {
                responseXmlPayload.Append(@"<?xml version=""1.0"" encoding=""utf-8""?>");
                responseXmlPayload.Append(Environment.NewLine);
                responseXmlPayload.Append(@"<eExact xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:noNamespaceSchemaLocation=""eExact-XML.xsd"">");
                responseXmlPayload.Append(Environment.NewLine);
                responseXmlPayload.Append("<");
                // The topic is escaped so characters such as an ampersand or angle bracket cannot
                // break the XML header being built.
                responseXmlPayload.Append(SecurityElement.Escape(topic));
                responseXmlPayload.Append(">");
                responseXmlPayload.Append(Environment.NewLine);
            }

            // A document without a root element or without a Messages child gives null here, which
            // leads to no exception, zero counts and an empty summary.
            XmlElement messages = document.DocumentElement?["Messages"];

            // Zero-based position of the current child of Messages. It also advances for skipped
            // messages, so the number shown in logs and resolution texts matches the position in
            // the answer.
            int i = 0;

            // Set only by type 0 and type 3 messages; warnings alone never make the answer fail.
            bool   failed                    = false;
            countSuccesses       = 0;
            countWarnings        = 0;
            countErrors          = 0;
            countNoAccessErrors  = 0;
            countFatalErrors     = 0;

            // ReSharper disable ExpressionIsAlwaysNull
            DateTime? lastFatalErrorUtc = null;
            // These hold the time and text of the last message of each category in document order,
            // not the one with the latest date.
            DateTime? lastNoAccessErrorUtc = null;
            DateTime? lastErrorUtc      = null;
            DateTime? lastWarningUtc    = null;

            string lastFatalErrorMessage = null;
            string lastNoAccessErrorMessage = null;
            string lastErrorMessage = null;
            string lastWarningMessage = null;
            // Filled only when a message text matches one of the recognised internal-issue texts;
            // when set, it replaces the code chosen from the counters.
            string messageCode = null;
            // ReSharper restore ExpressionIsAlwaysNull

            if (messages != null)
            {
                // Collects translated resolution paragraphs and shortened inner XML; it becomes
                // the details text of the exception.
                StringBuilder detailed = new StringBuilder(capacity: 256);

                foreach (XmlElement                               message                  in messages)
                {
                    // A message missing its type attribute or Description element is skipped
                    // without being counted in any counter.
                    XmlAttribute    typeNode       = message.Attributes["type"];
                    XmlElement      descriptionNode       = message["Description"];

                    if (typeNode == null || descriptionNode == null)
                    {
                        i++;
                        continue;
                    }

                    string messageText = descriptionNode.InnerText;

                    // The type is read through the shared conversion helper with the caller's
                    // execution options instead of int.Parse.
                    int? oType = DataUtility.ConvertToInt32(owner, executionOptions, typeNode.Value);

                    // When the conversion gives no value, the message is handled as a warning
                    // (type 1), so it is logged and counted but does not fail the answer.
                    int intType = oType.HasValue ? oType.Value : 1;

                    switch (intType)
                    {
                        case 2: // Success
                        {
                            // Successes are only traced at debug level and counted; they add
                            // nothing to the summary, the details or the payload.
                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     $"Import #{i:N0} successful: {messageText}",
                                                     "itgenexl295",
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     LoggingLevel.Debug
                                                    );

                            countSuccesses++;
                            break;
                        }

                        // Warnings, errors and fatal errors share the handling below: date,
                        // summary line, resolution paragraph, inner XML and payload entry.
                        case 1: // Warning
                        case 0: // Error
                        case 3: // Fatal
                        {
                            XmlElement                      date                    = message["Date"];

                            // The message date is used when it parses as an RFC 3339 date; a
                            // missing or unparseable Date element falls back to the current UTC
                            // time, so every failure has a time stamp.
                            DateTime dateUtc;
                            if (date != null)
                            {
                                if (DataUtility.TryParseRfc3339Date(owner,
                                                                    executionOptions,
                                                                    date.InnerText,
                                                                    out DateTime? fileTimeUtcOnly) && fileTimeUtcOnly.HasValue)
                                {
                                    dateUtc = fileTimeUtcOnly.Value;
                                }
                                else
                                {
                                    dateUtc = DateTime.UtcNow;
                                }
                            }
                            else
                            {
                                dateUtc = DateTime.UtcNow;
                            }

                            string severity;

                            // Second switch on the same type picks severity label, log level and
                            // the counters to update.
                            switch (intType)
                            {
                                case 1:

                                    DraritixTrace.WriteLine(owner,
                                                             executionOptions,
                                                             $"Exact Online returned a warning at {dateUtc} UTC on record {i:N0}: {messageText}",
                                                             "itgenexl296",
                                                             null,
                                                             null,
                                                             null,
                                                             null,
                                                             LoggingLevel.Warning
                                                            );

                                    severity = "Warning";

                                    countWarnings++;
                                    lastWarningUtc     = dateUtc;
                                    lastWarningMessage = messageText;

                                    break;

                                case 0:

                                    // The URL passes through HttpHelper.AnonymizeUrl before it
                                    // goes into the trace.
                                    DraritixTrace.WriteLine(owner,
                                                             executionOptions,
                                                             $"Exact Online returned an error for URL {HttpHelper.AnonymizeUrl(owner, executionOptions, url)} at {dateUtc} on record {i:N0}: {messageText}",
                                                             "itgenexl297",
                                                             null,
                                                             null,
                                                             null,
                                                             null,
                                                             LoggingLevel.Error
                                                            );

                                    severity = "Error";
                                    // Only errors and fatal errors set failed; the exception and
                                    // the retry payload depend on it.
                                    failed   = true;

                                    countErrors++;
                                    lastErrorUtc     = dateUtc;
                                    lastErrorMessage = messageText;

                                    break;

                                case 3:

                                    DraritixTrace.WriteLine(owner,
                                                             executionOptions,
                                                             $"Exact Online returned a fatal error for URL {HttpHelper.AnonymizeUrl(owner, executionOptions, url)} at {dateUtc} UTC on record {i:N0}: {messageText}",
                                                             "itgenexl298",
                                                             null,
                                                             null,
                                                             null,
                                                             null,
                                                             LoggingLevel.Failure
                                                            );

                                    // Severity is "Fatal Error" for both fatal and no-access
                                    // messages; only the counters tell them apart.
                                    severity = "Fatal Error";
                                    failed   = true;

                                    // A fatal message whose text contains any entry of noAccessMessageTexts counts
                                    // as a no-access error instead of a fatal error. Each fatal
                                    // message adds to exactly one of the two counters, so their
                                    // sum is the number of type 3 messages. If noAccessMessageTexts is empty, every
                                    // type 3 message counts as fatal.
                                    if (noAccessMessageTexts.Where(x => messageText.Contains(x)).Any())
                                    {
                                        countNoAccessErrors++;
                                        lastNoAccessErrorUtc     = dateUtc;
                                        lastNoAccessErrorMessage = messageText;
                                    }
                                    else
                                    {
                                        countFatalErrors++;
                                        lastFatalErrorUtc     = dateUtc;
                                        lastFatalErrorMessage = messageText;
                                    }

                                    break;

                                default:
                                    throw new DraritixSystemException(owner, executionOptions, "itgenexl112", $"Unknown message type '{intType}'.");
                            }

                            // Starts a new summary entry with the severity label, using a line
                            // break as separator between entries.
                            responseErrors.AppendSeparated(severity,
                                                           Environment.NewLine);

                            // The exact null-reference text or a text containing the out-of-range
                            // or lock-timeout phrase is reported as an internal issue with its own
                            // message code and translation.
                            if (messageText == "Object reference not set to an instance of an object." ||
                                messageText.Contains("Specified argument was out of the range of valid values."  ) ||
                                messageText.Contains("Lock request time out period exceeded."                    )
                               )
                            {
#pragma warning disable JSE025
                                // The first message (index 0) uses a translation that takes only
                                // the topic; later messages also get their index, so the paragraph
                                // can name the record.
                                if (i == 0)
#pragma warning restore JSE025
                                {
                                    // Because messageCode is overwritten for each match, the last
                                    // matching message decides the code passed to the exception.
                                    messageCode = "itgenexl111";

                                    string resolutionMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_internal_issue_par1").FormatSafe(topic);

                                    detailed.AppendSeparated(resolutionMessage,
                                                             Environment.NewLine+Environment.NewLine);
                                }
                                else
                                {
                                    messageCode = "itgenexl109";

                                    // Example: a lock time-out on the fourth message (i = 3)
                                    // formats the par2 text with 3 and the topic, and sets the
                                    // code to itgenexl109.
                                    string resolutionMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_internal_issue_par2").FormatSafe(i, topic);

                                    detailed.AppendSeparated(resolutionMessage,
                                                             Environment.NewLine+Environment.NewLine);
                                }
                            }
                            else
                            {
#pragma warning disable JSE025
                                // For other texts the message itself goes into the paragraph:
                                // topic and text for the first message, index, topic and text for
                                // later ones.
                                if (i == 0)
#pragma warning restore JSE025
                                {
                                    string resolutionMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_issue_par2").FormatSafe(topic, messageText);

                                    detailed.AppendSeparated(resolutionMessage,
                                                             Environment.NewLine+Environment.NewLine);
                                }
                                else
                                {
                                    string resolutionMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_issue_par3").FormatSafe(i, topic, messageText);

                                    detailed.AppendSeparated(resolutionMessage,
                                                             Environment.NewLine+Environment.NewLine);
                                }
                            }

                            // Completes the summary entry in the form: severity, date (UTC),
                            // division partition code, colon, message text.
                            responseErrors.Append(", ");
                            responseErrors.Append(dateUtc);
                            responseErrors.Append(" (UTC), division ");
                            responseErrors.Append(partitionCode);
                            responseErrors.Append(": ");
                            responseErrors.Append(messageText);

                            // InnerXML, when Exact Online returns it, holds the record that
                            // failed; it is what the retry payload reuses.
                            XmlElement innerXml = message["InnerXML"];

                            string resultInnerXml;

                            if (innerXml != null)
                            {
                                resultInnerXml = innerXml.InnerText;

                                // The shortened copy, at most 500 characters with an ellipsis,
                                // goes to the trace and the exception details, while the summary
                                // and the payload get the full inner XML.
                                string                          innerCut                = resultInnerXml.CutOutWithEllipsis(500);

                                DraritixTrace.WriteLine(owner,
                                                         executionOptions,
                                                         innerCut,
                                                         "itgenexl299",
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         LoggingLevel.Debug
                                                        );

                                detailed.AppendSeparated(innerCut,
                                                         Environment.NewLine);

                                // Adds a translated inner XML label and a translated colon to the
                                // summary, then the full inner XML.
                                responseErrors.AppendSeparated(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_inner_xml"),
                                                               Environment.NewLine);

                                responseErrors.Append(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));
                                responseErrors.Append(" ");
                                responseErrors.Append(resultInnerXml);

                                // Each failed record is preceded by an XML comment with severity,
                                // time and escaped text, so the payload shows why each record is
                                // there.
                                if (generatePayloadRetry)
                                {
                                    responseXmlPayload.Append(Environment.NewLine);
                                    responseXmlPayload.Append(@"<!-- ");
                                    responseXmlPayload.Append(SecurityElement.Escape($"{severity} - {dateUtc} UTC: {messageText}"));
                                    responseXmlPayload.Append(@" -->");
                                    responseXmlPayload.Append(Environment.NewLine);
                                    responseXmlPayload.Append(resultInnerXml);
                                    responseXmlPayload.Append(Environment.NewLine);
                                }
                            }
                            else
                            {
                                // Without inner XML a placeholder element is written instead of
                                // the record, keeping one entry per message in the payload.
                                if (generatePayloadRetry)
                                {
                                    responseXmlPayload.Append(Environment.NewLine);
                                    responseXmlPayload.Append(@"<!-- ");
                                    responseXmlPayload.Append(SecurityElement.Escape($"{severity} - {dateUtc} UTC: {messageText}"));
                                    responseXmlPayload.Append(@" -->");
                                    responseXmlPayload.Append(Environment.NewLine);
                                    responseXmlPayload.Append(@"<INVALIDTAG>EXACT DID NOT RETURN INNER XML FOR RELOADING.</INVALIDTAG>");
                                    responseXmlPayload.Append(Environment.NewLine);
                                }

                                // The payload entries here are added for warnings as well as for
                                // errors.
                                resultInnerXml = null;
                            }

                            break;
                        }

                        default:
                            // Any type other than 0, 1, 2 or 3 stops processing by throwing, so
                            // the output parameters are not returned to the caller in that case.
                            throw new DraritixSystemException(owner, executionOptions, "itgenexl112", $"Unknown message type '{intType}'.");
                    }

                    // Advances the index after a handled message; the skip branch above advances
                    // it itself before continuing.
                    i++;
                }

                // The exception is built only after all messages are read, so its counts and last
                // texts cover the whole answer.
                if (failed)
                {
                    string resolutionMessage;
                    Partition currentPartition;

                    // With a partition code, its partition is looked up in the cached partition
                    // list to get the label and company details used in the messages.
                    if (!string.IsNullOrEmpty(partitionCode))
                    {
                        PartitionInfo cachedPartition =
                            GetPartitionsCached(owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                true,
                                                true).Item2;

                        if (cachedPartition == null)
                        {
                            // A missing partition cache or an unknown partition code throws here
                            // instead of producing the answer exception.
                            throw new DraritixSystemException(owner, executionOptions, "itgenexl202", "Missing partitions.");
                        }

                        bool resultGet =
                            cachedPartition.Partitions.TryGet(owner,
                                                              executionOptions,
                                                              partitionCode,
                                                              out currentPartition);

                        if (!resultGet)
                        {
                            throw new DraritixSystemException(owner, executionOptions,"itgenexl064", $"Missing partition with code '{partitionCode}'.");
                        }

                        // resolutionMessage here holds the partition label; it is later used as a
                        // format argument and as the natural key of the exception.
                        resolutionMessage = currentPartition.Label;
                    }
                    else
                    {
                        // Without a partition code no partition details exist; the natural key
                        // then becomes null.
                        currentPartition  = null;
                        resolutionMessage = null;
                    }

                    string currentMessageCode;
                    string resolutionMessage2;
                    bool   messageIsParagraph;

                    // The administrations topic, compared case-insensitively through ToLower, gets
                    // its own set of message codes and resolution texts.
                    if (topic.ToLower() == "administrations")
                    {
                        // Priority is no-access, then fatal, then error; within a category, counts
                        // of 1, 2 and 3 or more each map to a separate code.
                        if (countNoAccessErrors > 0)
                        {
                            // Example: with five no-access errors neither the 1 nor the 2 check
                            // matches, so the third code, itgenexl091, is chosen.
                            currentMessageCode = countNoAccessErrors == 1 ? "itgenexl089" : countNoAccessErrors == 2 ? "itgenexl090" : "itgenexl091";
                            messageIsParagraph = false;
                        }
                        else if (countFatalErrors > 0)
                        {
                            currentMessageCode = countFatalErrors == 1 ? "itgenexl057" : countFatalErrors == 2 ? "itgenexl079" : "itgenexl080";
                            messageIsParagraph = false;
                        }
                        else if (countErrors > 0)
                        {
                            currentMessageCode = countErrors == 1 ? "itgenexl058" : countErrors == 2 ? "itgenexl081" : "itgenexl082";
                            messageIsParagraph = false;
                        }
                        else
                        {
                            // Fallback code used when none of the three counters is positive; only
                            // these fallbacks set messageIsParagraph, which picks
                            // DraritixSqlException instead of ValidationException.
                            currentMessageCode = "itgenexl065";
                            messageIsParagraph = true;
                        }

                        // The division privilege text is used only when a partition was found and
                        // at least one no-access error occurred, because it needs the company
                        // name, e-mail and owner company.
                        if (currentPartition != null && countNoAccessErrors != 0)
                        {
                            resolutionMessage2 =
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_check_division_privileges").FormatSafe(currentPartition.CompanyName, currentPartition.CompanyEmailAddress, currentPartition.OwnerCompanyName, topic);
                        }
                        else
                        {
                            resolutionMessage2 = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_check_division_selected");
                        }
                    }
                    else
                    {
                        // Other topics follow the same priority and 1, 2, 3-or-more mapping with a
                        // separate range of codes.
                        if (countNoAccessErrors > 0)
                        {
                            currentMessageCode = countNoAccessErrors == 1 ? "itgenexl092" : countNoAccessErrors == 2 ? "itgenexl093" : "itgenexl094";
                            messageIsParagraph = false;
                        }
                        else if (countFatalErrors > 0)
                        {
                            currentMessageCode = countFatalErrors == 1 ? "itgenexl083" : countFatalErrors == 2 ? "itgenexl084" : "itgenexl085";
                            messageIsParagraph = false;
                        }
                        else if (countErrors > 0)
                        {
                            currentMessageCode = countErrors == 1 ? "itgenexl086" : countErrors == 2 ? "itgenexl087" : "itgenexl088";
                            messageIsParagraph = false;
                        }
                        else
                        {
                            currentMessageCode = "itgenexl066";
                            messageIsParagraph = true;
                        }

                        // No-access errors get a download check text formatted with the topic and
                        // the partition label, which is null without a partition code; all other
                        // failures point to support.
                        if (countNoAccessErrors != 0)
                        {
                            resolutionMessage2 = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_xml_check_download_par2").FormatSafe(topic, resolutionMessage);
                        }
                        else
                        {
                            resolutionMessage2 = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_contact_support");
                        }
                    }

                    string details      = detailed.ToString();
                    // An internal-issue code found during the loop takes precedence over the code
                    // chosen from the counters.
                    string messageCode2 = !string.IsNullOrEmpty(messageCode) ? messageCode : currentMessageCode;

                    if (messageIsParagraph)
                    {
                        // The exception is only created and assigned to ex; the caller decides
                        // whether to throw it.
                        ex = new DraritixSqlException(owner, executionOptions, messageCode2, details, resolutionMessage2);
                    }
                    else
                    {
                        ex = new ValidationException(owner, executionOptions, messageCode2, details, resolutionMessage2);
                    }

                    ParameterList parameters = null;

                    // Partition details from the object definition and query object are attached
                    // to the exception, with no parameter list passed.
                    AddPartitionPropertiesToException(owner,
                                                      executionOptions,
                                                      sqlExecutionStep,
                                                      ex,
                                                      partitionCode,
                                                      objectDefinition,
                                                      queryObject,
                                                      parameters);

                    // The partition label, or null, is stored as the natural key of the exception.
                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                                             "draritix-exception-natural-key",
                                             resolutionMessage
                                            );

                    // When the internal-issue code replaced the counter-based one, the
                    // counter-based code is kept in Data so it is not lost.
                    if (!string.IsNullOrEmpty(messageCode))
                    {
                        ex.Data.AddOrKeepUntyped(owner,
                                                 executionOptions,
                                                 key:
                            "draritix-exactonline-message-code-original",
                            currentMessageCode
                                                );
                    }

                    // URL and topic are stored without anonymizing, unlike in the trace messages.
                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-url",
                        url
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-topic",
                        topic
                                            );

                    // All five counters are stored, including warnings and successes, so handlers
                    // can tell a partly successful answer from a fully failed one.
                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-count-errors",
                        countErrors
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-count-warnings",
                        countWarnings
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-count-successes",
                        countSuccesses
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-count-no-access-errors",
                        countNoAccessErrors
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-count-fatal-errors",
                        countFatalErrors
                                            );

                    // Times are stored as 17-digit strings in year, month, day, hour, minute,
                    // second and millisecond order, or null when no message of that category
                    // occurred.
                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-fatal-error-time-utc",
                        lastFatalErrorUtc == null ? null : ((DateTime)lastFatalErrorUtc).ToString("yyyyMMddHHmmssfff")
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-no-access-error-time-utc",
                        lastNoAccessErrorUtc == null ? null : ((DateTime)lastNoAccessErrorUtc).ToString("yyyyMMddHHmmssfff")
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-error-time-utc",
                        lastErrorUtc == null ? null : ((DateTime)lastErrorUtc).ToString("yyyyMMddHHmmssfff")
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-warning-time-utc",
                        lastWarningUtc == null ? null : ((DateTime)lastWarningUtc).ToString("yyyyMMddHHmmssfff")
                                            );

                    // The last texts follow document order, so each is the text of the last
                    // message of its category in the answer.
                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-fatal-error-text",
                        lastFatalErrorMessage
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-no-access-error-text",
                        lastNoAccessErrorMessage
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-error-text",
                        lastErrorMessage
                                            );

                    ex.Data.AddOrKeepUntyped(owner,
                                             executionOptions,
                                             key:
                        "draritix-exactonline-fail-last-warning-text",
                        lastWarningMessage
                                            );
                }
                else
                {
                    // Messages with only successes and warnings give no exception, even though the
                    // counters and the summary are still filled.
                    ex = null;
                }
            }
            else
            {
                // No Messages element means no exception; the counters keep their zero values from
                // the start.
                ex = null;
            }

            // Assigned on every path that returns, even when empty, so the caller can always log
            // it.
            responseErrorsOnly = responseErrors.ToString();

            // ReSharper disable once InvertIf
            if (failed)
            {
                if (generatePayloadRetry)
                {
                    // Closes the topic element and the eExact root opened at the start, giving a
                    // complete XML document only when the answer failed.
                    responseXmlPayload.Append(@"</");
                    responseXmlPayload.Append(SecurityElement.Escape(topic));
                    responseXmlPayload.Append(@">");
                    responseXmlPayload.Append(Environment.NewLine);
                    responseXmlPayload.Append(@"</eExact>");
                    responseXmlPayload.Append(Environment.NewLine);

                    responseXmlPayloadRetry = responseXmlPayload.ToString();
                }
                else
                {
                    // Without generatePayloadRetry, or when nothing failed, the payload output is
                    // null even though the builder may contain text.
                    responseXmlPayloadRetry = null;
                }
            }
            else
            {
                responseXmlPayloadRetry = null;
            }

            // Returns the Topics element from the same answer, or null when the root or Topics is
            // missing, independent of whether an exception was built.
            return document.DocumentElement?["Topics"];
        }

    }
}
