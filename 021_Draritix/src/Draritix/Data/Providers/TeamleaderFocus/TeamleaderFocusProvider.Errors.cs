/*
 * Turns the text of a failed Teamleader Focus reply into OData error processing instructions. The
 * reply is first read as a list of errors. If that gives a non-empty list, the first error's key
 * decides the mapping, then the joined text of all errors, then the first error's numeric code and
 * text prefixes. The result is a mapped code, three flags and an optional backoff, returned as
 * instructions. If no list was read, the text is parsed again for a single failure reason. Replies
 * that give neither, and text that does not look like JSON, go to the base OData mapping, whose
 * non-driver codes are then replaced by one generic Teamleader code. A rate-limit reply also sets
 * the API v2 pause through PauseApiV2Until, an effect outside the returned instructions.
 */
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.TeamleaderFocus.Errors;
using System;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.TeamleaderFocus
{
    public partial class TeamleaderFocusProvider : JsonProviderFromHttpWithOAuthBase
    {
        /// <summary>
        /// Maps a Teamleader Focus error reply to processing instructions: the mapped error code,
        /// whether to retry, whether to add the reply body, whether to treat the error as no data,
        /// and the backoff window. A reply whose JSON has neither a usable Errors list nor a
        /// failure reason goes to the base OData mapping, and its provider codes are rewrapped at
        /// the end.
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string responseText,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCode,
            HttpWebResponsePayload httpWebResponse,
            ParameterList parameters,
            string url,
            DateTime occurredUtc)
        {
            // Null when there is no object definition. The table-based rules below then match only
            // their default cases.
            var table = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
            // Text that does not look like JSON skips Teamleader parsing entirely and goes
            // straight to the base mapping.
            if (DataUtility.IsTextPossiblyJson(responseText))
            {
                // Declared outside the try so that both the successful parse and the catch, which
                // sets it to null, leave a value for the checks below.
                Message message;
                // A JSON object without an errors property parses to a message whose Errors is
                // null, and a JSON null reply parses to a null message. Both take the
                // failure-reason branch, just like a parse that threw.
                try
                {
                    // Deserialization failure is tolerated here. The failure-reason branch below
                    // then parses the same text again.
                    message = JsonConvert.DeserializeObject<Message>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
                }
                catch (Exception)
                {
                    // The warning keeps at most 512 characters of the reply, cut with an ellipsis,
                    // so only the start of a long body is logged.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "Could not deserialize JSON of Teamleader Focus error: " + responseText?.CutOutWithEllipsis(512),
                        "itgentlr069",
                        LoggingLevel.Warning,
                        table: table,
                        url: url
                    );
                    message = null;
                }

                // A null message, including one whose JSON could not be deserialized, goes to the
                // failure-reason branch. A present but empty Errors list skips that branch: it
                // only logs and falls through to the base mapping.
                if (message?.Errors is not null)
                {
                    // A non-empty list is handled entirely inside this block and always returns
                    // from it. An empty list drops to the warning after the block and then to the
                    // base mapping.
                    if (message.Errors.Count > 0)
                    {
                        // Only the first error decides the key and the numeric code used for
                        // mapping. The message text joins all errors, so the text checks below see
                        // every error combined.
                        int? errorCode = message.Errors.FirstOrDefault()?.Code;
                        // On a non-empty list, FirstOrDefault returns the first entry. That entry
                        // can itself be null when the JSON array holds a null, so the access stays
                        // null-conditional and then gives a null key or code.
                        string errorKey = message.Errors.FirstOrDefault()?.Key;
                        // For two errors mapped to "A" and "B", errorMessage is "A, B". An
                        // exact-text case written for one error's text therefore cannot match a
                        // reply that carries several errors.
                        string errorMessage = StringifyFormat.JoinNull(", ", message.Errors.Select(m => Map(owner, executionOptions, m)));

                        // These four flags have no initial value. The compiler's
                        // definite-assignment check forces every path through the switch to set
                        // all of them before use, so a new case that forgets one fails to build.
                        string errorCodeMapped;
                        bool isRetryable;
                        bool addBodyToMessage;
                        bool ignoreError;
                        // A zero backoff means no backoff window. Only the gateway, unavailable
                        // and rate-limit cases change these values.
                        double minBackoff = 0;
                        double maxBackoff = 0;

                        // Only the first error's key is matched. A null key goes to the default
                        // branch, like any key without its own case.
                        switch (errorKey)
                        {
                            // This case and the module-access case are the only ones whose ignore
                            // flag is always true; the timer case sets it only for one table.
                            // Every other mapping in this method leaves it false.
                            case "user_not_found":
                                errorCodeMapped = "itgentlr064";
                                isRetryable = false;
                                addBodyToMessage = false;
                                ignoreError = true;
                                break;
                            // For this key the text rules in the default branch never run. Prefix
                            // rules there, such as the key-chain one, therefore apply only to
                            // replies with other keys.
                            case "validation_error":
                                // Within validation_error, only this specific subject filter
                                // prefix gets its own code. Every other validation error maps to
                                // the generic validation code.
                                if (errorMessage?.StartsWith("No items were found for key chain filter.subject") == true)
                                {
                                    // StartsWith tests only the start of the joined text, so with
                                    // several errors only the first part can select this code.
                                    errorCodeMapped = "itgentlr050";
                                    isRetryable = false;
                                    addBodyToMessage = false;
                                    ignoreError = false;
                                    break;
                                }

                                // Also taken when the joined text is null, because the
                                // null-conditional test then gives null, which is not equal to
                                // true.
                                errorCodeMapped = "itgentlr066";
                                isRetryable = false;
                                addBodyToMessage = false;
                                ignoreError = false;
                                break;

                            // Reached for every key except the two above, including a null or
                            // empty key. From here on the decision moves to the message text.
                            default:
                                if (!string.IsNullOrEmpty(errorKey))
                                {
                                    // The unknown-key warning is only a log entry. Mapping
                                    // continues with the text rules, so a known text still gets
                                    // its own code.
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"No logic for error key '{errorKey}'.",
                                        "itgentlr083",
                                        LoggingLevel.Warning,
                                        table: table);
                                }

                                // Several messages appear both with and without a trailing period,
                                // or with and without a space, so each variant needs its own case.
                                // Exact-text cases here are checked before any prefix checks
                                // further down.
                                switch (errorMessage)
                                {
                                    // The comparison is exact and case-sensitive on the whole
                                    // joined text. Any extra character, such as a second joined
                                    // error, sends the reply to the default branch.
                                    case "You have no access to this module.":
                                    case "You have no access to this module":
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        // Lack of module access is marked to be ignored for every
                                        // table. Only the code and the message depend on which
                                        // table was queried.
                                        ignoreError = true;

                                        // The table is the fully qualified name, so these cases
                                        // match only that exact qualified form. Any other table
                                        // gets a message that includes its name.
                                        switch (table)
                                        {
                                            // The API text is replaced by a translated message, so
                                            // the original wording of the reply no longer reaches
                                            // the error detail.
                                            case "Teamleader.V2.Projects":
                                                errorCodeMapped = "itgentlr073";
                                                errorMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tlr073_msg");
                                                break;

                                            // Milestones gets the same treatment as Projects, with
                                            // its own code and translated message. Only these two
                                            // qualified names get a fixed message.
                                            case "Teamleader.V2.Milestones":
                                                errorCodeMapped = "itgentlr074";
                                                errorMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tlr074_msg");
                                                break;

                                            // A null table, which comes from a missing object
                                            // definition, also lands here and is handed to
                                            // FormatSafe as the format argument.
                                            default:
                                                errorCodeMapped = "itgentlr015";
                                                errorMessage = ((ITranslator)Helpers.Translations)
                                                    .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tlr015_msg_par1")
                                                    .FormatSafe(table);
                                                break;
                                        }
                                        break;

                                    case "You have no running timer.":
                                    case "You have no running timer":
                                        // The timer test further down compares the plain TableName
                                        // with TableCurrentTimer. This is unlike the module cases
                                        // above, which compare the fully qualified name.
                                        errorCodeMapped = "itgentlr017";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        // A missing running timer counts as no data only when the
                                        // current-timer table itself was queried. For any other
                                        // table it stays a real error.
                                        ignoreError = objectDefinition?.TableName == TableCurrentTimer;
                                        break;

                                    // Only this exact text gets this code. A longer text that
                                    // merely starts with the same words falls to the prefix rules
                                    // and gets a different code there.
                                    case "Access token expired":
                                        errorCodeMapped = "itgentlr065";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "Malformed JSON":
                                        errorCodeMapped = "itgentlr053";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    // Matching is case-sensitive. This lower-case text and the
                                    // capitalized texts of the next cases are each recognised only
                                    // in the casing written here.
                                    case "company not found":
                                        errorCodeMapped = "itgentlr026";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "Contact not found":
                                        errorCodeMapped = "itgentlr027";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "Deal not found":
                                        errorCodeMapped = "itgentlr028";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "Meeting not found":
                                        errorCodeMapped = "itgentlr029";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "Project not found":
                                        errorCodeMapped = "itgentlr030";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    // This exact text differs in casing from the later prefix "No
                                    // Invoice found for id: ", so the two kinds of text get
                                    // different codes.
                                    case "No invoice found":
                                        errorCodeMapped = "itgentlr031";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "security error - no access to this object":
                                        errorCodeMapped = "itgentlr032";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    // The two spellings differ only in the space after the period.
                                    // Other texts that start with "Something went wrong" reach the
                                    // prefix rule further down.
                                    case "Something went wrong. Contact Teamleader.":
                                    case "Something went wrong.Contact Teamleader.":
                                        errorCodeMapped = "itgentlr016";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "id invalid uuid (id).":
                                        errorCodeMapped = "itgentlr018";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "Service Unavailable":
                                        errorCodeMapped = "itgentlr019";
                                        isRetryable = false;
                                        // The reply body is added to the message in this case and
                                        // in two others, Bad Gateway and the rate limit. Every
                                        // other mapping in this method leaves the body out.
                                        addBodyToMessage = true;
                                        ignoreError = false;
                                        // Together with the Bad Gateway case, this is the only
                                        // mapping besides the rate limit that sets a backoff
                                        // window, 30 to 300 seconds. It also marks the error not
                                        // retryable and includes the reply body.
                                        minBackoff = 30000;
                                        maxBackoff = 300000;
                                        break;

                                    // This case uses the same flags and the same 30000 to 300000
                                    // ms window as Service Unavailable, with its own code.
                                    case "Bad Gateway":
                                        errorCodeMapped = "itgentlr025";
                                        isRetryable = false;
                                        addBodyToMessage = true;
                                        ignoreError = false;
                                        minBackoff = 30000;
                                        maxBackoff = 300000;
                                        break;

                                    // The whole text must match verbatim, including the quoted
                                    // format sample and the field name in parentheses.
                                    case "filter.updated_since must be a valid date/time in the format \"2005-12-30T01:02:03+01:00\" (filter.updated_since)":
                                        errorCodeMapped = "itgentlr024";
                                        isRetryable = false;
                                        addBodyToMessage = false;
                                        ignoreError = false;
                                        break;

                                    case "API rate limit exceeded":
                                        errorCodeMapped = "itgentlr055";
                                        // The rate limit is the only mapping in this method marked
                                        // retryable.
                                        isRetryable = true;
                                        addBodyToMessage = true;
                                        ignoreError = false;

                                        // TFN API v2 can return an absolute X-RateLimit-Reset timestamp. Use this header
                                        // exclusively: never sleep for X-RateLimit-Remaining, because that can be 0 after
                                        // a successful response even though the rate-limit quota is not exhausted.
                                        string resetAt = httpWebResponse?.GetResponseHeader("X-RateLimit-Reset");

                                        // The reset header is an absolute time, so the wait is
                                        // reset time minus corrected now, plus one second of
                                        // margin. For example, a reset at 12:00:05 with now at
                                        // 12:00:02 gives 3000 + 1000 = 4000 ms. A reset already in
                                        // the past gives 0 + 1000 = 1000 ms. Minimum and maximum
                                        // are set equal so the caller waits exactly that long.
                                        // Without a parsable header, both stay 0.
                                        if (!string.IsNullOrEmpty(resetAt) &&
                                            DataUtility.TryParseRfc3339UtcDate(owner, executionOptions, resetAt, out DateTime? resetAtUtc) &&
                                            resetAtUtc.HasValue)
                                        {
                                            // Now comes from the corrected clock, so the wait
                                            // depends on that correction as well as on the header
                                            // value.
                                            DateTime nowUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);
                                            TimeSpan waitAfterReset = resetAtUtc.Value - nowUtc;

                                            // TotalMilliseconds keeps fractions, so the backoff
                                            // can carry a fractional millisecond. The N0 format in
                                            // the final log rounds it for display only.
                                            minBackoff = waitAfterReset.TotalMilliseconds;
                                            minBackoff = (minBackoff < 0 ? 0 : minBackoff) + 1000;
                                            maxBackoff = minBackoff;
                                        }

                                        // The API v2 pause always gets set, even without a reset
                                        // header: a minimum backoff of 0 falls back to a 60000 ms
                                        // pause. That fallback only affects the pause; the
                                        // instructions still carry the 0 backoff values. The pause
                                        // end is computed from DateTime.UtcNow, not from the
                                        // corrected clock used above.
                                        PauseApiV2Until(owner, executionOptions,
                                            DateTime.UtcNow.AddMilliseconds(minBackoff > 0 ? minBackoff : 60000),
                                            reason: "HTTP 429 API rate limit exceeded");
                                        break;

                                    default:
                                        // Logged for any key and text that matched no case above.
                                        // The code-based rules and the prefix rules still run
                                        // after this warning.
                                        DraritixTrace.WriteLine(
                                            owner, executionOptions,
                                            $"No logic for error '{errorKey}: {errorMessage}'.",
                                            "itgentlr084",
                                            LoggingLevel.Warning,
                                            table: table
                                        );

                                        // The numeric code of the first error is consulted only
                                        // when no key or text rule matched. Codes 8 and 9 take
                                        // precedence over the text prefixes below.
                                        switch (errorCode)
                                        {
                                            // The code is the nullable code of the first error. A
                                            // null code, like any code other than 8 or 9, goes on
                                            // to the prefix rules.
                                            case 8:
                                                errorCodeMapped = "itgentlr082";
                                                isRetryable = false;
                                                addBodyToMessage = false;
                                                ignoreError = false;
                                                break;

                                            case 9:
                                                errorCodeMapped = "itgentlr052";
                                                isRetryable = false;
                                                addBodyToMessage = false;
                                                ignoreError = false;
                                                break;

                                            default:
                                                // An empty joined message cannot match any prefix,
                                                // so it gets a generic code without trying them.
                                                if (string.IsNullOrEmpty(errorMessage))
                                                {
                                                    // The key and the code are logged together here,
                                                    // since the text part of the message is empty.
                                                    DraritixTrace.WriteLine(
                                                        owner, executionOptions,
                                                        $"No logic for error '{errorKey} / {errorCode}: {errorMessage}'.",
                                                        "itgentlr085",
                                                        LoggingLevel.Warning,
                                                        table: table
                                                    );

                                                    errorCodeMapped = "itgentlr049";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("project_id must be present"))
                                                {
                                                    // From here the rules are tried in order and the
                                                    // first that holds wins. Moving a broad prefix above
                                                    // a narrower one would change which code a text
                                                    // gets.
                                                    errorCodeMapped = "itgentlr054";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("No deal found for id: "))
                                                {
                                                    errorCodeMapped = "itgentlr033";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("type must be present"))
                                                {
                                                    // This prefix and the later "type must be in "
                                                    // differ after "type must be ", so their order does
                                                    // not change the result.
                                                    errorCodeMapped = "itgentlr034";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("id must be present"))
                                                {
                                                    // A text starting with "project_id must be present"
                                                    // was taken by an earlier rule. It would not match
                                                    // this prefix anyway, because the two differ from
                                                    // the first character.
                                                    errorCodeMapped = "itgentlr035";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("Cannot access events for user"))
                                                {
                                                    errorCodeMapped = "itgentlr036";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("filter must not be empty"))
                                                {
                                                    errorCodeMapped = "itgentlr037";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("No Invoice found for id: "))
                                                {
                                                    // This prefix starts with a capital I. A text "No
                                                    // invoice found for id: ..." does not match it; only
                                                    // the exact lower-case "No invoice found" has a case
                                                    // above.
                                                    errorCodeMapped = "itgentlr038";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("No quotation found for id: "))
                                                {
                                                    errorCodeMapped = "itgentlr039";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("Something went wrong"))
                                                {
                                                    // Reached only by texts that start this way but are
                                                    // neither of the two exact spellings matched
                                                    // earlier, for example "Something went wrong" with
                                                    // no period.
                                                    errorCodeMapped = "itgentlr040";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("The employee"))
                                                {
                                                    errorCodeMapped = "itgentlr041";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("No Quotation found for id: "))
                                                {
                                                    // This prefix differs from the earlier quotation
                                                    // prefix only in the capital Q. StartsWith with a
                                                    // string argument compares case-sensitively, so each
                                                    // casing reaches its own code.
                                                    errorCodeMapped = "itgentlr042";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("This uuid is not a valid"))
                                                {
                                                    errorCodeMapped = "itgentlr043";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("type must be in "))
                                                {
                                                    errorCodeMapped = "itgentlr044";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("No Project found for id:"))
                                                {
                                                    errorCodeMapped = "itgentlr048";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("Missing required parameter "))
                                                {
                                                    errorCodeMapped = "itgentlr051";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("Access token expired"))
                                                {
                                                    // Reached only when the text starts with this phrase
                                                    // but is not exactly it, since the exact text was
                                                    // taken by its own case. One example is "Access
                                                    // token expired." with a period.
                                                    errorCodeMapped = "itgentlr059";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.Contains("must be a valid date in the format"))
                                                {
                                                    // Unlike the other rules this one uses Contains, so
                                                    // the phrase may appear anywhere, for example after
                                                    // a field name. The exact updated_since text above
                                                    // says date/time, so it does not contain this
                                                    // phrase.
                                                    errorCodeMapped = "itgentlr060";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("User not found"))
                                                {
                                                    // This is a text rule, separate from the
                                                    // user_not_found key case; replies with that key
                                                    // never get this far.
                                                    errorCodeMapped = "itgentlr061";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage.StartsWith("No items were found for key chain"))
                                                {
                                                    // Reached only with keys other than
                                                    // validation_error, because that key is decided
                                                    // before any text rule runs.
                                                    errorCodeMapped = "itgentlr062";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "404: Not found.")
                                                {
                                                    errorCodeMapped = "itgentlr068";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "validation_failed: No items were found for key chain filter.subject.id, validation_failed: No items were found for key chain filter.subject.type")
                                                {
                                                    errorCodeMapped = "itgentlr075";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "validation_failed: filter.subject.id is an invalid uuid, validation_failed: filter.subject.type must be in `{ \"incomingInvoice\", \"incomingCreditNote\", \"receipt\" }`")
                                                {
                                                    errorCodeMapped = "itgentlr076";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "validation_failed: filter.subject.id is an invalid uuid.")
                                                {
                                                    // This rule and the next differ only in the trailing
                                                    // period, and each variant maps to its own code.
                                                    errorCodeMapped = "itgentlr078";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "validation_failed: filter.subject.id is an invalid uuid")
                                                {
                                                    errorCodeMapped = "itgentlr079";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "filter must be of type object.")
                                                {
                                                    errorCodeMapped = "itgentlr077";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "subject_does_not_exist_for_account: Subject does not exist for account")
                                                {
                                                    errorCodeMapped = "itgentlr080";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else if (errorMessage == "validation_failed: filter.subject.type must be in `{ \"incomingInvoice\", \"incomingCreditNote\", \"receipt\" }`")
                                                {
                                                    // The comparison is equality with the whole joined
                                                    // text. The longer combined text, which starts with
                                                    // the invalid-uuid error, is therefore taken by its
                                                    // own rule above and not by this one.
                                                    errorCodeMapped = "itgentlr081";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }
                                                else
                                                {
                                                    // This is the last fallback for a non-empty text. It
                                                    // differs from the earlier unmatched-text warning
                                                    // only in its log code, so both entries appear for
                                                    // the same reply.
                                                    DraritixTrace.WriteLine(
                                                        owner, executionOptions,
                                                        $"No logic for error '{errorKey}: {errorMessage}'.",
                                                        "itgentlr086",
                                                        LoggingLevel.Warning,
                                                        table: table
                                                    );

                                                    // Because this is the final branch, every text that
                                                    // reaches the prefix rules leaves with some code.
                                                    errorCodeMapped = "itgentlr014";
                                                    isRetryable = false;
                                                    addBodyToMessage = false;
                                                    ignoreError = false;
                                                }

                                                break;
                                        }
                                        break;
                                }

                                break;
                        }

                        // The capacity of 128 is only a starting size; the builder grows to fit
                        // longer text.
                        var sb = new StringBuilder(128);
                        // With more than one error, a translated "all messages" label is prepended
                        // so the reader knows the text lists several errors.
                        if (message.Errors.Count > 1)
                        {
                            // With two errors mapped to "A" and "B", the detail becomes the
                            // translated label, the translated separator, a space, and then "A,
                            // B".
                            sb.Append(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_all_messages"));
                            sb.Append(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));
                            sb.Append(' ');
                        }

                        // StringBuilder.Append with a null string adds nothing. A null joined text
                        // therefore leaves the detail empty, or holding just the label.
                        sb.Append(errorMessage);
                        var transportDetail = sb.ToString();

                        // The detail built above, not the raw reply, becomes the error text. The
                        // provider name, the qualified table and the partition code travel with
                        // it.
                        var mapped = new OData3Error(
                            owner, executionOptions,
                            errorCodeMapped, transportDetail,
                            null, null, null, occurredUtc,
                            providerName: Name,
                            objectName: table,
                            partitionCode: partitionCode

                        );

                        // The backoff values are set after construction because the constructor
                        // takes only the error and the three flags.
                        var odataErrorProcessingInstructions = new ODataErrorProcessingInstructions(mapped, isRetryable, addBodyToMessage, ignoreError);
                        // Both bounds are written for every mapping, so explicit zeros are stored
                        // when no case chose a window.
                        odataErrorProcessingInstructions.MinimumBackoffTimeMs = minBackoff;
                        odataErrorProcessingInstructions.MaximumBackoffTimeMs = maxBackoff;

                        // N0 prints the backoff values with group separators and no decimals; in
                        // an English culture, 300000 shows as 300,000.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Mapped Teamleader Focus error to {mapped.Label} from: {responseText?.CutOutWithEllipsis(512)}. Minimum backoff {minBackoff:N0} ms, maximum backoff {maxBackoff:N0} ms.",
                            "itgentlr047",
                            LoggingLevel.Warning,
                            table: table,
                            url: errorMessage
                        );

                        // A mapped error list returns here and never reaches the base mapping or
                        // the code rewrapping below.
                        return odataErrorProcessingInstructions;

                    }

                    // Only an empty errors list reaches this warning. Control then leaves the
                    // branch and continues to the base mapping.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "No Errors object in JSON Teamleader Focus error: " + responseText?.CutOutWithEllipsis(512),
                        "itgentlr071",
                        LoggingLevel.Warning,
                        table: table
                    );
                }
                else
                {
                    FailureMessage failureMessage;
                    // An empty reply text skips the second parse and gives no reason, so it ends
                    // at the no-reason warning.
                    if (string.IsNullOrEmpty(responseText))
                    {
                        failureMessage = null;
                    }
                    else
                    {
                        // Unlike the first parse, this one does not swallow failures. The reply
                        // text, cut to 4096 characters, is attached to the exception data and the
                        // exception leaves the method.
                        try
                        {
                            // When the first parse threw, this same text is parsed again. If it
                            // throws here too, the exception leaves the method and no base mapping
                            // takes place.
                            failureMessage = JsonConvert.DeserializeObject<FailureMessage>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
                        }
                        catch (Exception ex)
                        {
                            // The reply text is attached under a fixed key before the rethrow, so
                            // a caller that catches the exception can read the reply that failed.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-teamleader-error-json", responseText?.CutOutWithEllipsis(4096), false);
                            // A bare throw rethrows the caught exception with its original stack
                            // trace.
                            throw;
                        }
                    }

                    // A reason that is null or empty counts as none and falls through to the base
                    // mapping.
                    if (failureMessage != null && !string.IsNullOrEmpty(failureMessage.Reason))
                    {
                        var errorMessage = failureMessage.Reason;
                        // Only the missing api_group reason has its own code. Any other failure
                        // reason shares one generic code.
                        var errorCodeMapped = errorMessage == "Please set api_group."
                            ? "itgentlr020"
                            : "itgentlr021";

                        // The reason is used as the message unchanged, without the multi-error
                        // label that error lists get.
                        var mapped = new OData3Error(
                            owner, executionOptions,
                            errorCodeMapped, errorMessage,
                            null, null, null, occurredUtc,
                            providerName: Name,
                            objectName: table,
                            partitionCode: partitionCode
                        );

                        // Failure-reason errors use the default instruction flags and carry no
                        // backoff.
                        var instructions = new ODataErrorProcessingInstructions(mapped);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Mapped Teamleader Focus error to {mapped.Label} from: {responseText?.CutOutWithEllipsis(512)}",
                            "itgentlr046",
                            LoggingLevel.Warning,
                            table: table,
                            url: url
                        );

                        // Like the error-list branch, a mapped failure reason returns without
                        // consulting the base mapping.
                        return instructions;
                    }

                    // Reached when there is no reason. Execution continues to the base mapping
                    // below.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "No failure or failure reason in JSON Teamleader Focus error: " + responseText?.CutOutWithEllipsis(512),
                        "itgentlr072",
                        LoggingLevel.Warning,
                        table: table,
                        url: url
                    );
                }
            }

            // Reached from three paths: text that does not look like JSON, an empty errors list,
            // and JSON without a failure reason.
            DraritixTrace.WriteLine(
                owner, executionOptions,
                "Could not map text to Teamleader Focus error: " + responseText?.CutOutWithEllipsis(512),
                "itgentlr045",
                LoggingLevel.Warning,
                table: table,
                url: url
            );

            // Fallback for replies this provider could not map. Codes coming from the base mapping
            // are rewrapped below.
            var odataOrg = base.GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, responseText, objectDefinition, queryObject, partitionCode, httpWebResponse, parameters, url, occurredUtc);

            // Either the instructions or their OData 3 error may be null. The null-conditional
            // chain then gives null and the rewrap is skipped.
            OData3ErrorBody errorResourceOdata3 = odataOrg?.oData3Error?.Error;
            // Codes that are not driver errors become the generic Teamleader code, and the
            // original code is kept at the front of the message. For example, code "E42" with
            // message "Bad input" becomes "itgentlr301" with "E42: Bad input". Driver error codes
            // pass through unchanged.
            if (errorResourceOdata3 != null && !string.IsNullOrEmpty(errorResourceOdata3.Code) && !IsDriverError(errorResourceOdata3.Code))
            {
                // The OData 3 message object may be null. In that case only the code is replaced.
                if (errorResourceOdata3.Message != null)
                {
                    // The prefix is written before the code is replaced, so it still holds the
                    // original code.
                    errorResourceOdata3.Message.Value = errorResourceOdata3.Code + ": " + errorResourceOdata3.Message.Value;
                }

                errorResourceOdata3.Code = "itgentlr301";
            }

            // The OData 4 body is handled on its own. When both bodies exist, each one is
            // rewritten under the same rule.
            OData4ErrorBody errorResourceOdata4 = odataOrg?.oData4Error?.Error;

            if (errorResourceOdata4 != null && !string.IsNullOrEmpty(errorResourceOdata4.Code) && !IsDriverError(errorResourceOdata4.Code))
            {
                // A null OData 4 message still gets the prefix, because concatenating null yields
                // an empty string. For example, code "E42" gives "E42: ".
                errorResourceOdata4.Message = errorResourceOdata4.Code + ": " + errorResourceOdata4.Message;
                // The code is replaced only after the message has taken the original code into its
                // prefix.
                errorResourceOdata4.Code = "itgentlr301";
            }

            // The bodies were changed in place through references, so the returned instructions
            // carry the new codes and messages.
            return odataOrg;
        }
    }
}
