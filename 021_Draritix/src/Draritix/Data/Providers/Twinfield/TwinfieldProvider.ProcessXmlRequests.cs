/*
 * Builds and sends XML write requests to Twinfield's ProcessXml web service and turns its answers
 * into success or translated validation errors. ResolveOfficeCode picks the office a write goes
 * to. SendProcessXmlRequest wraps a request element in a ProcessXmlDocument envelope, posts it,
 * and retries on HTTP 429 using the wait that IsTooManyRequests reads. After a write it clears the
 * HTTP memory cache and returns the first element inside the result. That element can then be
 * checked by ValidateResponse for one answer, or by WriteElementsWithPartialFailure, which
 * validates each child row of a bulk write and reports which rows were written and which were
 * refused.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Globalization;

using System.Xml.Linq;

namespace Draritix.Data.Providers.Twinfield
{
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        /// <summary>
        /// Office code for a write: the value of the partition code column, else the partition of
        /// the operation, else the single selected office.
        /// </summary>
        /// <param name="state">Process state.</param>
        /// <param name="options">Options with execution context.</param>
        /// <param name="sql_execution_step">The SQL-statement being processed.</param>
        /// <param name="values">SQL-values with names.</param>
        /// <param name="partition_code">Partition value from the operation.</param>
        /// <param name="object_definition">Object being written.</param>
        private string ResolveOfficeCode(GlobalState
                                             state,
                                         ExecutionOptions
                                             options,
                                         SqlExecutionStep
                                             sql_execution_step,
                                         ParameterList
                                             values,
                                         string
                                             partition_code,
                                         ObjectDefinition
                                             object_definition
                                        )
        {
            // Stays null until one of the three sources below gives a non-empty value; each later
            // source is tried only while the result is still null or empty.
            string result = null;

            // The column is only consulted when there are row values and a partition code column
            // is configured. Otherwise the code falls through to the operation's partition.
            if (values != null && PartitionCodeColumnName != null)
            {
                // Takes the first value whose name matches the column name exactly
                // (case-sensitive). A value that converts to null or empty leaves the fallbacks
                // below in play.
                result = DataBasicUtility.ConvertToString(state, options, values.FirstOrDefault(v => v.Name == PartitionCodeColumnName)?.Value);
            }

            // "DEFAULT" is treated the same as no partition, so it never becomes an office code.
            // Example: column empty, partition "DEFAULT", selected offices ["1001"] gives "1001".
            if (String.IsNullOrEmpty(result) && !String.IsNullOrEmpty(partition_code) && partition_code != "DEFAULT")
            {
                result = partition_code;
            }

            if (String.IsNullOrEmpty(result))
            {
                // The property is read once into a local, so the null check, the length check and
                // the index all see the same array.
                var selected_partition_codes = SelectedPartitionCodes;

                // Only an unambiguous selection is used: with two or more selected offices (or
                // none) nothing is chosen and the exception below is thrown.
                if (selected_partition_codes != null && selected_partition_codes.Length == 1)
                {
                    result = selected_partition_codes[0];
                }
            }

            if (String.IsNullOrEmpty(result))
            {
                // CreateTranslatedException only builds the exception; the throw happens here. The
                // object's fully qualified name fills {0} of the message.
                throw CreateTranslatedException(state, options,
                                                "itgentfr545", "fenladex_twinfield_write_office_required_par1", "Name the office to write {0} to in the column COMPANY_CODE, or select one office with use.",
                                                object_definition.GetFullQualifiedName(state, options, sql_execution_step));
            }

            // Never null or empty at this point, since every path without a value throws above.
            return result;
        }

        /// <summary>
        /// Runs one ProcessXml-request and returns the result element.
        /// </summary>
        /// <param name="state">Process state.</param>
        /// <param name="options">Options with execution context.</param>
        /// <param name="sql_execution_step">The SQL-statement being processed.</param>
        /// <param name="object_definition">Object being written.</param>
        /// <param name="company_code">Office code.</param>
        /// <param name="xml_root_request_element">XML-element with the request.</param>
        /// <param name="description">What the request does, for the trace.</param>
        /// <param name="resource_type">WRITE for a mutation, which also resets the HTTP memory cache.</param>
        /// <returns>The result XML-element.</returns>
        private XElement SendProcessXmlRequest(GlobalState
                                                   state,
                                               ExecutionOptions
                                                   options,
                                               SqlExecutionStep
                                                   sql_execution_step,
                                               ObjectDefinition
                                                   object_definition,
                                               string
                                                   company_code,
                                               XElement
                                                   xml_root_request_element,
                                               string
                                                   description,
                                               string
                                                   resource_type = "WRITE")
        {
            // Serialized without formatting so the string index found on the next line is exact.
            var inner_xml = xml_root_request_element.ToString(SaveOptions.DisableFormatting);
            // Searching from index 1 skips the opening '<' and finds where the element name ends.
            // Example: "<dimensions>" gives 11, the position of '>'.
            var xml_name_split_position = inner_xml.IndexOfAny(new [] {' ', '>' , '/'} , 1);
            // The empty default namespace keeps the request element and its children out of the
            // Twinfield namespace declared on the wrapping ProcessXmlDocument below. Without it
            // they would inherit that namespace. Example: "<dimensions>" becomes "<dimensions
            // xmlns=\"\">".
            inner_xml = inner_xml.Insert(xml_name_split_position, " xmlns=\"\"");

            // The request is embedded as literal markup inside xmlRequest, not as escaped text, so
            // the posted body is one XML document.
            var xml = @"<ProcessXmlDocument xmlns=""http://www.twinfield.com/""><xmlRequest>" + inner_xml + @"</xmlRequest></ProcessXmlDocument>";

            // Cache settings start from the predefined all-user-disabled settings, merged with
            // this data source's public flag, and are passed to the post below.
            var cache_settings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(state, options, default(CacheType), IsPublicDataSource);

            // ProcessXml is refused above a certain rate with HTTP 429. A request refused that way
            // was not processed, so it is sent again after the Retry-After wait, growing with each
            // attempt, up to seven times and rethrown afterwards.
            string response = null;

            // No upper bound in the loop header: the loop ends either through the break after a
            // successful post, or when an exception escapes the filter of the catch below.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    // Posts to the processxml.asmx endpoint with the resource type, the topic of
                    // an XmlObjectDefinition (null for other object kinds), the office code and
                    // the description.
                    response = PostSoapProcessXml(state,
                                           options,
                                           sql_execution_step,
                                           resource_type,
                                           "webservices/processxml.asmx",
                                           (object_definition as XmlObjectDefinition)?.Topic,
                                           xml,
                                           object_definition,
                                           null,
                                           cache_settings,
                                           out var execution_statistics_final,
                                           "application/soap+xml, text/xml;q=0.9",
                                           null,
                                           true,
                                           true,
                                           company_code,
                                           null,
                                           null,
                                           description,
                                           null);

                    // Only reached when the post returned without throwing.
                    break;
                }
                catch (Exception exception) when (attempt < 8 &&
                                                  IsTooManyRequests(exception, out var wait_milliseconds))
                {
                    // The trace records the server's wait, while the sleep below multiplies it by
                    // the attempt number.
                    DraritixTrace.WriteLine(state,
                                             options,
                                             $"Twinfield refused '{description}' with HTTP 429 on attempt {attempt}; it was not processed and is sent again after {wait_milliseconds:N0} ms.",
                                             "itgentfr546",
                                             LoggingLevel.Info,
                                             fullQualifiedObjectName:
                                                object_definition.GetFullQualifiedName(state, options, sql_execution_step),
                                             partitionCode:
                                                company_code,
                                             durationMilliseconds:
                                                wait_milliseconds);

                    // Back-off grows linearly. Example: Retry-After 2 on attempt 3 sleeps 2000 × 3
                    // = 6000 ms. Without the header, seven refusals wait 1000 × (1+…+7) = 28000 ms
                    // in total.
                    ThreadUtility.Sleep(state, options, sql_execution_step, wait_milliseconds * attempt, "itgentfr547", "twinfield write 429", company_code, null, 0);

                    // Checked after each wait, so a cancelled operation stops instead of sending
                    // another attempt.
                    options.CancellationToken.ThrowIfCancellationRequested();
                }
            }

            // Only mutations clear the cache, so reads made after a write do not get responses
            // cached before it. A non-WRITE resource type leaves both the cache and the counter
            // untouched.
            if (resource_type == "WRITE")
            {
                HttpFetchAndCacheStatistics.ResetHttpMemoryCache(state,
                                     options);

                // Interlocked keeps the increment of the shared counter atomic when several
                // threads write at once.
                Interlocked.Increment(ref LastRefreshTicks);
            }

            // The result element is matched on its local name only, so its namespace does not
            // matter. Its first child element is the answer. An empty response, a missing result
            // element or one without children all yield null.
            var message_container = String.IsNullOrEmpty(response)
                ? null
                : XDocument.Parse(response).Descendants().Where(n => n.Name.LocalName == ProcessXmlResultName).FirstOrDefault()?.Elements().FirstOrDefault();

            var result = message_container;

            // A missing answer is reported instead of assumed to be success. The message asks the
            // user to check whether the write went through before repeating it.
            if (message_container == null)
            {
                throw new ValidationException(state,
                                              options,
                                              "itgentfr548",
                                              TranslationsUtility.GetTranslationOfKeyWithDefault(state,
                                                                                                 options,
                                                                                                 "fenladex_twinfield_write_no_answer_par2",
                                                                                                 "Twinfield gave no answer to '{0}' in office {1}; check in Twinfield whether it was processed before repeating it.")
                                                  .FormatSafe(description, company_code),
                                              null,
                                              null,
                                              null,
                                              null,
                                              false,
                                              null,
                                              null,
                                              null,
                                              null,
                                              null,
                                              company_code);
            }

            // The element still belongs to the parsed response document, so ValidateResponse can
            // build paths from its ancestors.
            return result;
        }

        /// <summary>
        /// Whether the call was refused with HTTP 429 (too many requests) and how long to wait,
        /// from the Retry-After-header.
        /// </summary>
        /// <param name="exception">Exception of the call.</param>
        /// <param name="wait_milliseconds">Wait in milliseconds.</param>
        /// <returns>Was the call refused with HTTP 429?</returns>
        private static bool IsTooManyRequests(Exception         exception,
                                              out double        wait_milliseconds)
        {
            // The default of one second holds when the header is absent, does not parse as a
            // number, or is zero or negative.
            wait_milliseconds = 1000;

            // Walks the exception and its chain of inner exceptions, so a 429 wrapped by other
            // exceptions is still recognised.
            for (var inner = exception; inner != null; inner = inner.InnerException)
            {
                // Only a DraritixHttpException with a response payload whose status is 429 counts.
                // The first such exception in the chain decides.
                if (inner is DraritixHttpException http_exception &&
                    http_exception.ResponsePayload?.StatusCode == HttpStatusCode.TooManyRequests)
                {
                    // Only numeric seconds are accepted, parsed with the invariant culture.
                    // Example: "2.5" gives 2500 ms, while a date-form value fails to parse and
                    // keeps 1000.
                    if (http_exception.ResponsePayload.ResponseHeaders != null &&
                        http_exception.ResponsePayload.ResponseHeaders.TryGetValue("Retry-After", out var retry_after) &&
                        Double.TryParse(retry_after, NumberStyles.Float, CultureInfo.InvariantCulture, out var retry_seconds) &&
                        retry_seconds > 0)
                    {
                        wait_milliseconds = retry_seconds * 1000;
                    }

                    return true;
                }
            }

            // No exception in the chain was a 429, so the caller's catch filter declines and the
            // exception propagates.
            return false;
        }

        /// <summary>
        /// Checks whether Twinfield processed everything without any ERROR-message.
        /// </summary>
        /// <param name="state">Process state.</param>
        /// <param name="options">Options with execution context.</param>
        /// <param name="object_definition">Object being written.</param>
        /// <param name="company_code">Office code.</param>
        /// <param name="xml_element">Element of the result.</param>
        /// <param name="row_write">Is the element one row of a write?</param>
        private void ValidateResponse(GlobalState
                                          state,
                                      ExecutionOptions
                                          options,
                                      ObjectDefinition
                                          object_definition,
                                      string
                                          company_code,
                                      XElement
                                          xml_element,
                                      bool
                                          row_write,
                                      string
                                          assigned_key_path = null)
        {
            // Messages are collected first and judged after the whole tree is walked, so one
            // exception can list every problem.
            var errors   = new List<string>();
            var warnings = new List<string>();

            // Includes the element itself, so a message on the row or result element is found as
            // well as those on nested fields.
            foreach (var element in xml_element.DescendantsAndSelf())
            {
                var msg = element.Attribute("msg")?.Value;

                if (string.IsNullOrEmpty(msg))
                {
                    continue;
                }

                // A message without a type is counted as an error, and so is any type other than
                // "warning".
                var msgtype = element.Attribute("msgtype")?.Value ?? "error";

                // A message repeated lower down is reported only once, at the deepest element.
                if (element.Elements().Any(child => child.DescendantsAndSelf().Any(e => e.Attribute("msg")?.Value == msg)))
                {
                    continue;
                }

                // The path runs from the topmost ancestor down to this element, joined by '/', so
                // the user can see which field the message concerns.
                var path = String.Join("/", element.AncestorsAndSelf().Reverse().Select(a => a.Name.LocalName));

                // The comparison ignores case, so "Warning" and "WARNING" count as warnings too.
                if (String.Equals(msgtype, "warning", StringComparison.OrdinalIgnoreCase))
                {
                    DraritixTrace.WriteLine(state,
                                             options,
                                             $"Twinfield warns on {path} of office {company_code}: {msg}",
                                             "itgentfr549",
                                             LoggingLevel.Info,
                                             fullQualifiedObjectName:
                                                object_definition.GetFullQualifiedName(state, options, null),
                                             partitionCode:
                                                company_code);

                    // Warnings are traced at once but do not fail the call here; the result check
                    // below decides whether they do.
                    warnings.Add(path + ": " + msg);
                }
                else
                {
                    errors.Add(path + ": " + msg);
                }
            }

            // Without errors, only an explicit result="0" is treated as refused. A missing result
            // attribute, or any other value, passes.
            if (errors.Count == 0 &&
                xml_element.Attribute("result")?.Value == "0")
            {
                // 'result=0' with warnings counts as written when the row received a key.
                if (warnings.Count > 0 &&
                    assigned_key_path != null &&
                    !String.IsNullOrEmpty(GetValueAtPath(xml_element, assigned_key_path.Split('/'), false)))
                {
                    // The key is looked up again only for the trace text; this branch neither
                    // throws nor adds an error.
                    DraritixTrace.WriteLine(state,
                                             options,
                                             $"Twinfield wrote {xml_element.Name.LocalName} {GetValueAtPath(xml_element, assigned_key_path.Split('/'), false)} of office {company_code} with warnings.",
                                             "itgentfr569",
                                             LoggingLevel.Info,
                                             fullQualifiedObjectName:
                                                object_definition.GetFullQualifiedName(state, options, null),
                                             partitionCode:
                                                company_code);
                }
                else if (warnings.Count > 0)
                {
                    // A refusal caused only by warnings gets its own message and a hint, separate
                    // from the general refusal below.
                    throw new ValidationException(state,
                                                  options,
                                                  "itgentfr568",
                                                  TranslationsUtility.GetTranslationOfKeyWithDefault(state,
                                                                                                     options,
                                                                                                     "fenladex_twinfield_write_refused_on_warning_par3",
                                                                                                     "Twinfield refused to write {0} in office {1} because of warnings: {2}")
                                                      .FormatSafe(object_definition.GetFullQualifiedName(state, options, null),
                                                                  company_code,
                                                                  string.Join("; ", warnings.Distinct())),
                                                  TranslationsUtility.GetTranslationOfKeyWithDefault(state,
                                                                                                     options,
                                                                                                     "fenladex_twinfield_write_refused_on_warning_hint",
                                                                                                     "Check the warnings; to write anyway, set the column raisewarning to false."),
                                                  null,
                                                  null,
                                                  null,
                                                  false,
                                                  null,
                                                  null,
                                                  null,
                                                  null,
                                                  null,
                                                  company_code);
                }
                else
                {
                    // Result 0 with no message at all still fails, named after the element.
                    errors.Add(xml_element.Name.LocalName + ": result 0");
                }
            }

            // Duplicate texts are dropped when joining, so a message repeated on several elements
            // appears once.
            if (errors.Count > 0)
            {
                throw new ValidationException(state,
                                              options,
                                              "itgentfr550",
                                              TranslationsUtility.GetTranslationOfKeyWithDefault(state,
                                                                                                 options,
                                                                                                 "fenladex_twinfield_write_refused_par3",
                                                                                                 "Twinfield refused to write {0} in office {1}: {2}")
                                                  .FormatSafe(object_definition.GetFullQualifiedName(state, options, null),
                                                              company_code,
                                                              string.Join("; ", errors.Distinct())),
                                              null,
                                              null,
                                              null,
                                              null,
                                              false,
                                              null,
                                              null,
                                              null,
                                              null,
                                              null,
                                              company_code);
            }
        }

        /// <summary>
        /// Checks a write of one or more rows. A single refused row fails with its own message.
        /// A refusal of part of a bulk-write fails naming the written and the refused rows, since
        /// the written rows are kept.
        /// </summary>
        /// <param name="state">Process state.</param>
        /// <param name="options">Options with execution context.</param>
        /// <param name="object_definition">Object being written.</param>
        /// <param name="company_code">Office code.</param>
        /// <param name="xml_element">Element of the result.</param>
        /// <param name="key_path">Names of the elements which identify one row.</param>
        private void WriteElementsWithPartialFailure(GlobalState
                                                         state,
                                                     ExecutionOptions
                                                         options,
                                                     ObjectDefinition
                                                         object_definition,
                                                     string
                                                         company_code,
                                                     XElement
                                                         xml_element,
                                                     string
                                                         key_path,
                                                     string
                                                         assigned_key_path = null)
        {
            // Each direct child element is treated as one row. With no children nothing is checked
            // and the method returns without error.
            var rows = xml_element.Elements().ToList();

            var refused_rows   = new List<XElement>();
            var refusel_texts = new List<string>();

            // Every row is checked, even after a refusal, so the final message can list all
            // refused rows, not only the first.
            foreach (var row in rows)
            {
                try
                {
                    ValidateResponse(state,
                                     options,
                                     object_definition,
                                     company_code,
                                     row,
                                     true,
                                     assigned_key_path);
                }
                catch (ValidationException validation_exception)
                {
                    // Only ValidationException is collected. Any other exception escapes at the
                    // row where it occurs and skips the summary.
                    refused_rows.Add(row);
                    // Row numbers are 1-based positions among the children. Example: of three rows
                    // with the second refused, the text starts with "#2: ".
                    refusel_texts.Add($"#{rows.IndexOf(row) + 1}: {validation_exception.Message}");
                }
            }

            // Every row passed, so nothing was partly written.
            if (refused_rows.Count == 0)
            {
                return;
            }

            // The exception caught in the loop was not kept, so validating the one row again
            // throws that same exception and ends the method before the bulk message. A single-row
            // write is therefore never reported as partial.
            if (refused_rows.Count == rows.Count && rows.Count == 1)
            {
                ValidateResponse(state,
                                 options,
                                 object_definition,
                                 company_code,
                                 rows[0],
                                 true,
                                 assigned_key_path);
            }

            // Except compares XElement by reference here. A row's key is "?" when there is no key
            // path or no value is found at it.
            var written_keys = rows.Except(refused_rows)
                                   .Select(row => (key_path == null ? null : GetValueAtPath(row, key_path.Split('/'), false)) ?? "?")
                                   .ToList();

            // Example: 3 rows with 1 refused reads "wrote 2 of the 3 rows". When every row of a
            // multi-row write was refused, the written list shows "-".
            throw new ValidationException(state,
                                          options,
                                          "itgentfr565",
                                          TranslationsUtility.GetTranslationOfKeyWithDefault(state,
                                                                                             options,
                                                                                             "fenladex_twinfield_write_bulk_partial_par6",
                                                                                             "Twinfield wrote {0} of the {1} rows of {2} sent together to office {3} and refused the others, so they were partly written. Written: {4}. Refused: {5}. Roll back the transaction and insert only the refused rows again.")
                                              .FormatSafe(rows.Count - refused_rows.Count,
                                                          rows.Count,
                                                          object_definition.GetFullQualifiedName(state, options, null),
                                                          company_code,
                                                          written_keys.Count == 0 ? "-" : String.Join(", ", written_keys),
                                                          String.Join("; ", refusel_texts)),
                                          null,
                                          null,
                                          null,
                                          null,
                                          false,
                                          null,
                                          null,
                                          null,
                                          null,
                                          null,
                                          company_code);
        }

        /// <summary>
        /// Validation error with a translated message.
        /// </summary>
        private ValidationException CreateTranslatedException(GlobalState
                                                                  state,
                                                              ExecutionOptions
                                                                  options,
                                                              string
                                                                  fenladex_code,
                                                              string
                                                                  resource_key,
                                                              string
                                                                  default_message,
                                                              params
                                                                  object[]
                                                                  arguments)
        {
            // The arguments are formatted into the translated text, or into the default message
            // when no translation exists. The exception is only returned; the caller must throw
            // it.
            return new ValidationException(state,
                                           options,
                                           fenladex_code,
                                           TranslationsUtility.GetTranslationOfKeyWithDefault(state,
                                                                                              options,
                                                                                              resource_key,
                                                                                              default_message).FormatSafe(arguments));
        }
    }
}
