using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provider for Exact Online using XML.
    ///
    /// Technical documentation: https://support.exactonline.com/community/index.php?%2Ftopic%2F277657-technical-documentation-for-the-api-2015-09-29%2F
    /// </summary>
    /// <seealso cref="XmlProviderFromHttpBase" /> 
    public partial class ExactOnlineXmlProvider
        : XmlProviderFromHttpBase
    {
        /// <summary>
        /// Checks an XML reply for messages and hands back its Topics element. A failure is
        /// returned through ex rather than thrown. Only an unknown message type or a missing
        /// partition throws here.
        /// </summary>
        private XmlElement FailOnAnswerWithErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlDocument document, string topic, bool generatePayloadRetry, string url, string partitionCode, ObjectDefinition objectDefinition, QueryObject queryObject, out string responseErrorsOnly, out string responseXmlPayloadRetry, out System.Exception ex, out long countSuccesses, out long countWarnings, out long countErrors, out long countNoAccessErrors, out long countFatalErrors)
		{
			StringBuilder errorsOnlyBuilder = new StringBuilder(256);
			StringBuilder payloadRetryBuilder = new StringBuilder(2048);
			if (generatePayloadRetry)
			{
				payloadRetryBuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
				payloadRetryBuilder.Append(Environment.NewLine);
				payloadRetryBuilder.Append("<eExact xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"eExact-XML.xsd\">");
				payloadRetryBuilder.Append(Environment.NewLine);
				payloadRetryBuilder.Append('<');
				payloadRetryBuilder.Append(SecurityElement.Escape(topic));
				payloadRetryBuilder.Append('>');
				payloadRetryBuilder.Append(Environment.NewLine);
			}
			// A missing root or Messages element means no messages: all counts stay zero, ex is
			// null and no retry payload is produced.
			XmlElement messagesElement = document.DocumentElement?["Messages"];
			bool hasErrors = false;
			int recordIndex = 0;
			countSuccesses = 0L;
			countWarnings = 0L;
			countErrors = 0L;
			countNoAccessErrors = 0L;
			countFatalErrors = 0L;
			DateTime? lastFatalErrorUtc = default(DateTime?);
			DateTime? lastNoAccessErrorUtc = default(DateTime?);
			DateTime? lastErrorUtc = default(DateTime?);
			DateTime? lastWarningUtc = default(DateTime?);
			string lastFatalErrorText = null;
			string lastNoAccessErrorText = null;
			string lastErrorText = null;
			string lastWarningText = null;
			string internalIssueMessageCode = null;
			if (messagesElement != null)
			{
				StringBuilder userMessageBuilder = new StringBuilder(256);
				// recordIndex counts every child of Messages, including skipped ones, so the
				// reported record number is the child's position.
				foreach (XmlNode messageNode in messagesElement)
				{
					XmlElement messageElement = (XmlElement)messageNode;
					XmlAttribute typeAttribute = messageElement.Attributes[TypeAttributeName];
					XmlElement descriptionElement = messageElement["Description"];
					// A message without a Type attribute or a Description element is skipped but
					// still advances recordIndex.
					if (typeAttribute != null && descriptionElement != null)
					{
						// A Type that does not convert is treated as 1, which is a warning.
						int messageType = DataUtility.ConvertToInt32(owner, executionOptions, typeAttribute.Value).GetValueOrDefault(1);
						string exactOnlineReturnMessageDescription = descriptionElement.InnerText;

						// The type codes are 2 success, 1 warning, 0 error and 3 fatal error. Any
						// other value throws below.
						if (messageType == 2)
						{
							DraritixTrace.WriteLine(owner, executionOptions, $"Import #{recordIndex:N0} successful: {exactOnlineReturnMessageDescription}", "itgenexl295", LoggingLevel.Warning, null, null, null, recordIndex, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
							countSuccesses++;
						}
						else if (messageType == 1 || messageType == 0 || messageType == 3)
						{
							XmlElement dateElement = messageElement["Date"];

							// A missing or unparseable Date falls back to the current UTC time, so
							// that timestamp shows processing time, not the server's time.
							DateTime messageDateUtc = dateElement == null ? DateTime.UtcNow :
								DataUtility.TryParseRfc3339Date(owner, executionOptions, dateElement.InnerText, out var parsedDate) && parsedDate.HasValue ? parsedDate.Value : DateTime.UtcNow;
							string severityLabel;
							// Warnings are counted, logged and written to the summaries, but never
							// set hasErrors. A reply with only warnings yields no exception and no
							// retry payload.
							if (messageType == 1)
							{
								DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online returned a warning at {messageDateUtc} UTC on record {recordIndex:N0}: {exactOnlineReturnMessageDescription}", "itgenexl296", LoggingLevel.Warning, null, null, null, recordIndex, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
								severityLabel = "Warning";
								countWarnings++;
								lastWarningUtc = messageDateUtc;
								lastWarningText = exactOnlineReturnMessageDescription;
							}
							else if (messageType == 0)
							{
								DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online returned an error for URL {HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)} at {messageDateUtc} on record {recordIndex:N0}: {exactOnlineReturnMessageDescription}", "itgenexl297", LoggingLevel.Warning, null, null, null, recordIndex, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
								severityLabel = "Error";
								hasErrors = true;
								countErrors++;
								lastErrorUtc = messageDateUtc;
								lastErrorText = exactOnlineReturnMessageDescription;
							}
							else
							{
								DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online returned a fatal error for URL {HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)} at {messageDateUtc} UTC on record {recordIndex:N0}: {exactOnlineReturnMessageDescription}", "itgenexl298", LoggingLevel.Warning, null, null, null, recordIndex, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
								severityLabel = "Fatal Error";
								hasErrors = true;
								// A fatal error whose text contains one of the no-access fragments
								// is counted as a no-access error instead. countFatalErrors
								// therefore excludes those.
								if (NoAccessErrorFragments.Any((string containedText) => exactOnlineReturnMessageDescription.Contains(containedText)))
								{
									countNoAccessErrors++;
									lastNoAccessErrorUtc = messageDateUtc;
									lastNoAccessErrorText = exactOnlineReturnMessageDescription;
								}
								else
								{
									countFatalErrors++;
									lastFatalErrorUtc = messageDateUtc;
									lastFatalErrorText = exactOnlineReturnMessageDescription;
								}
							}

							errorsOnlyBuilder.AppendSeparated(severityLabel, Environment.NewLine);
							string internalIssueFirstText;
							string internalIssueLaterText;
							string issueFirstText;
							string issueLaterText;
							// These three texts mark an internal issue on the service side. The
							// first must match exactly; the other two may appear anywhere. When
							// several messages match, the last one sets internalIssueMessageCode.
							// Warnings can match too.
							if (exactOnlineReturnMessageDescription == "Object reference not set to an instance of an object." || exactOnlineReturnMessageDescription.Contains("Specified argument was out of the range of valid values.") || exactOnlineReturnMessageDescription.Contains("Lock request time out period exceeded."))
							{
								// Record 0 uses wording without a record number. Later records
								// include the index.
								if (recordIndex == 0)
								{
									internalIssueMessageCode = "itgenexl111";
									internalIssueFirstText = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_internal_issue_par1").FormatSafe(topic);
									userMessageBuilder.AppendSeparated(internalIssueFirstText, $"{Environment.NewLine}{Environment.NewLine}");
								}
								else
								{
									internalIssueMessageCode = "itgenexl109";
									internalIssueLaterText = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_internal_issue_par2").FormatSafe(recordIndex, topic);
									userMessageBuilder.AppendSeparated(internalIssueLaterText, $"{Environment.NewLine}{Environment.NewLine}");
								}
							} else if (recordIndex == 0)
							{
								issueFirstText = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_issue_par2").FormatSafe(topic, exactOnlineReturnMessageDescription);
								userMessageBuilder.AppendSeparated(issueFirstText, $"{Environment.NewLine}{Environment.NewLine}");
							}
							else
							{
								issueLaterText = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_report_issue_par3").FormatSafe(recordIndex, topic, exactOnlineReturnMessageDescription);
								userMessageBuilder.AppendSeparated(issueLaterText, $"{Environment.NewLine}{Environment.NewLine}");
							}

							// Each errors-only entry reads "<severity>, <time> (UTC), division
							// <partitionCode>: <description>", and the inner XML follows on a new
							// line when present.
							errorsOnlyBuilder.Append(", ");
							errorsOnlyBuilder.Append(messageDateUtc);
							errorsOnlyBuilder.Append(" (UTC), division ");
							errorsOnlyBuilder.Append(partitionCode);
							errorsOnlyBuilder.Append(": ");
							errorsOnlyBuilder.Append(exactOnlineReturnMessageDescription);
							XmlElement innerXmlElement = messageElement["InnerXML"];
							string innerXml;
							if (innerXmlElement != null)
							{
								innerXml = innerXmlElement.InnerText;
								int innerXmlLength = innerXml?.Length ?? 0;
								string loggedInnerXml;
								// The limit is 500 minus the length of the text below. For an
								// inner XML of 1200 characters that text is 54 characters long, so
								// CutOutWithEllipsis gets 446. The trace and the user message get
								// the shortened text.
								if (innerXmlLength > 500)
								{
									loggedInnerXml = $"Original length {innerXmlLength} reduced to total of at most {500}: ";

									loggedInnerXml = innerXml == null ? null :
										innerXml.CutOutWithEllipsis(500 - loggedInnerXml.Length);
								}
								else
								{
									loggedInnerXml = innerXml;
								}
								DraritixTrace.WriteLine(owner, executionOptions, loggedInnerXml, "itgenexl299", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
								userMessageBuilder.AppendSeparated(loggedInnerXml, Environment.NewLine);
								// The errors-only summary keeps the full, untruncated inner XML.
								errorsOnlyBuilder.AppendSeparated(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_inner_xml"), Environment.NewLine);
								errorsOnlyBuilder.Append(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));
								errorsOnlyBuilder.Append(" ");
								errorsOnlyBuilder.Append(innerXml);
								if (generatePayloadRetry)
								{
									payloadRetryBuilder.Append(Environment.NewLine);
									payloadRetryBuilder.Append("<!-- ");
									// Escape turns '>' into an entity, so a description containing
									// "-->" cannot end the comment early.
									payloadRetryBuilder.Append(SecurityElement.Escape($"{severityLabel} - {messageDateUtc} UTC: {exactOnlineReturnMessageDescription}"));
									payloadRetryBuilder.Append(" -->");
									payloadRetryBuilder.Append(Environment.NewLine);
									payloadRetryBuilder.Append(innerXml);
									payloadRetryBuilder.Append(Environment.NewLine);
								}
							}
							else
							{
								if (generatePayloadRetry)
								{
									payloadRetryBuilder.Append(Environment.NewLine);
									payloadRetryBuilder.Append("<!-- ");
									payloadRetryBuilder.Append(SecurityElement.Escape($"{severityLabel} - {messageDateUtc} UTC: {exactOnlineReturnMessageDescription}"));
									payloadRetryBuilder.Append(" -->");
									payloadRetryBuilder.Append(Environment.NewLine);
									// The failed record gets a placeholder element, so it is not
									// silently dropped from the retry payload when the service
									// sent no inner XML.
									payloadRetryBuilder.Append("<INVALIDTAG>EXACT DID NOT RETURN INNER XML FOR RELOADING.</INVALIDTAG>");
									payloadRetryBuilder.Append(Environment.NewLine);
								}
								innerXml = null;
							}
						}
						else
						{
							// Throwing here discards all counts and summaries gathered so far for
							// this reply.
							throw new DraritixSystemException(owner, executionOptions, "itgenexl112", $"Unknown message type '{messageType}'.");
						}
					}
					recordIndex++;
				}
				if (hasErrors)
				{
					string messageCode;
					bool useSqlException;
					string partitionLabel;
					Partition partition;
					if (!string.IsNullOrEmpty(partitionCode))
					{
						// Partition lookup happens only when errors occurred and a code is given.
						// A missing partition list or code throws a system exception instead of
						// the validation error built below.
						PartitionInfo partitionInfo = base.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true).Item2;
						if (partitionInfo == null)
						{
							throw new DraritixSystemException(owner, executionOptions, "itgenexl202", "Missing partitions.");
						}
						if (!partitionInfo.Partitions.TryGet(owner, executionOptions, partitionCode, out partition))
						{
							throw new DraritixSystemException(owner, executionOptions, "itgenexl064", $"Missing partition with code '{partitionCode}'.");
						}
						partitionLabel = partition.Label;
					}
					else
					{
						partition = null;
						partitionLabel = null;
					}
					string hint;
					// Message codes rank no-access errors first, then fatal errors, then plain
					// errors. Each rank has separate codes for one, two, and three or more
					// occurrences.
					if (topic.ToLower() == "administrations")
					{
						if (countNoAccessErrors > 0)
						{
							if (countNoAccessErrors == 1L)
							{
								messageCode = "itgenexl089";
								useSqlException = false;
							}
							else if (countNoAccessErrors == 2L)
							{
								messageCode = "itgenexl090";
								useSqlException = false;
							}
							else
							{
								messageCode = "itgenexl091";
								useSqlException = false;
							}
						}
						else if (countFatalErrors > 0)
						{
							if (countFatalErrors == 1L)
							{
								messageCode = "itgenexl057";
								useSqlException = false;
							}
							else if (countFatalErrors == 2L)
							{
								messageCode = "itgenexl079";
								useSqlException = false;
							}
							else
							{
								messageCode = "itgenexl080";
								useSqlException = false;
							}
						}
						else if (countErrors > 0)
						{
							if (countErrors == 1L)
							{
								messageCode = "itgenexl058";
								useSqlException = false;
							}
							else if (countErrors == 2L)
							{
								messageCode = "itgenexl081";
								useSqlException = false;
							}
							else
							{
								messageCode = "itgenexl082";
								useSqlException = false;
							}
						}
						else
						{
							messageCode = "itgenexl065";
							useSqlException = true;
						}
						// The privileges hint needs the partition's company details, so it applies
						// only when a partition code was given.
						if (partition != null && countNoAccessErrors != 0)
						{
							hint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_check_division_privileges").FormatSafe(partition.CompanyName, partition.CompanyEmailAddress, partition.OwnerCompanyName, topic);
						}
						else
						{
							hint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_check_division_selected");
						}
					}
					else
					{
						if (countNoAccessErrors > 0)
						{
							if (countNoAccessErrors == 1L)
							{
								messageCode = "itgenexl092";
								useSqlException = false;
							}
							else if (countNoAccessErrors == 2L)
							{
								messageCode = "itgenexl093";
								useSqlException = false;
							}
							else
							{
								messageCode = "itgenexl094";
								useSqlException = false;
							}
						}
						else if (countFatalErrors > 0)
						{
							if (countFatalErrors == 1L)
							{
								messageCode = "itgenexl083";
								useSqlException = false;
							}
							else if (countFatalErrors == 2L)
							{
								messageCode = "itgenexl084";
								useSqlException = false;
							}
							else
							{
								messageCode = "itgenexl085";
								useSqlException = false;
							}
						}
						else if (countErrors > 0)
						{
							if (countErrors == 1L)
							{
								messageCode = "itgenexl086";
								useSqlException = false;
							}
							else if (countErrors == 2L)
							{
								messageCode = "itgenexl087";
								useSqlException = false;
							}
							else
							{
								messageCode = "itgenexl088";
								useSqlException = false;
							}
						}
						else
						{
							messageCode = "itgenexl066";
							useSqlException = true;
						}
						if (countNoAccessErrors != 0)
						{
							// partitionLabel is null here when partitionCode was empty.
							hint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_xml_check_download_par2").FormatSafe(topic, partitionLabel);
						}
						else
						{
							hint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_contact_support");
						}
					}

					string userMessage = userMessageBuilder.ToString();
					string effectiveMessageCode;
					// An internal-issue code replaces the count-based code. The replaced code is
					// kept in the exception data below.
					if (!string.IsNullOrEmpty(internalIssueMessageCode))
					{
						effectiveMessageCode = internalIssueMessageCode;
					}
					else
					{
						effectiveMessageCode = messageCode;
					}

					// The exception is only created here. The caller decides whether to throw it.
					if (useSqlException)
					{
						ex = new DraritixSqlException(owner, executionOptions, effectiveMessageCode, userMessage, hint);
					}
					else
					{
						ex = new ValidationException(owner, executionOptions, effectiveMessageCode, userMessage, hint);
					}
					// No parameters are passed on for the partition properties.
					ParameterList parameters = null;
					AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", partitionLabel);
					if (!string.IsNullOrEmpty(internalIssueMessageCode))
					{
						ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-message-code-original", messageCode);
					}
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-url", url);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-topic", topic);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-count-errors", countErrors);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-count-warnings", countWarnings);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-count-successes", countSuccesses);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-count-no-access-errors", countNoAccessErrors);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-count-fatal-errors", countFatalErrors);
					// Timestamps are stored as 17 digits, from year down to milliseconds. A
					// category that never occurred is stored as null.
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-fatal-error-time-utc",
						lastFatalErrorUtc.HasValue ? lastFatalErrorUtc.GetValueOrDefault().ToString("yyyyMMddHHmmssfff") : null);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-no-access-error-time-utc",
						lastNoAccessErrorUtc.HasValue ? lastNoAccessErrorUtc.GetValueOrDefault().ToString("yyyyMMddHHmmssfff") : null);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-error-time-utc",
						lastErrorUtc.HasValue ? lastErrorUtc.GetValueOrDefault().ToString("yyyyMMddHHmmssfff") : null);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-warning-time-utc",
						lastWarningUtc.HasValue ? lastWarningUtc.GetValueOrDefault().ToString("yyyyMMddHHmmssfff") : null);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-fatal-error-text", lastFatalErrorText);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-no-access-error-text", lastNoAccessErrorText);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-error-text", lastErrorText);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-fail-last-warning-text", lastWarningText);
				}
				else
				{
					ex = null;
				}
			}
			else
			{
				ex = null;
			}
			responseErrorsOnly = errorsOnlyBuilder.ToString();
			// The retry payload is closed and returned only when errors occurred. Entries written
			// for warnings alone are dropped.
			if (hasErrors)
			{
				if (generatePayloadRetry)
				{
					payloadRetryBuilder.Append("</");
					payloadRetryBuilder.Append(SecurityElement.Escape(topic));
					payloadRetryBuilder.Append('>');
					payloadRetryBuilder.Append(Environment.NewLine);
					payloadRetryBuilder.Append("</eExact>");
					payloadRetryBuilder.Append(Environment.NewLine);
					responseXmlPayloadRetry = payloadRetryBuilder.ToString();
				}
				else
				{
					responseXmlPayloadRetry = null;
				}
			}
			else
			{
				responseXmlPayloadRetry = null;
			}

			// Topics is returned whether or not errors occurred, and is null when the root or the
			// element is missing.
			return document.DocumentElement?["Topics"];
		}
    }
}
