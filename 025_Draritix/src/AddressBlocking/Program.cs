/*
 * Rewrites an incoming SQL statement by walking a chain of regular-expression rules taken from the
 * static server configuration. Enabled rules are ordered by their sorting order, and the walk
 * starts at the first. After each rule it either jumps to the rule named by that rule's next code
 * for the match or no-match outcome, or moves on to the next rule in sort order. Each matching
 * rule replaces text in the statement, so later rules see earlier output, and a rule may end the
 * chain with success or with a validation error. Exceptions are tagged with the current statement,
 * the RPC flag and the table-valued parameters, then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

using Microsoft.Data.Tools.TdsLib.Payloads;
using RpcRequest = Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

namespace AddressBlocking;

/// <summary>
/// Holds no state of its own: all input comes from the parameters and from the shared configuration
/// in StaticContext, so calls do not depend on one another.
/// </summary>
internal static class QueryRewriter
{
    /// <summary>
    /// Converts the specified SQL using the specified rewrite rules.
    ///
    /// Throws on validation errors and failures.
    /// </summary>
    /// <param name="currentGlobalState">Non-null current global state.</param>
    /// <param name="executionOptions">Non-null execution options.</param>
    /// <param name="serverHelper">Non-null server helper.</param>
    /// <param name="context">Non-null server context.</param>
    /// <param name="inputSql">SQL statement to be rewritten.</param>
    /// <param name="isRpc">Whether the statement is an RPC call.</param>
    /// <param name="tableValuedParameterWithHeaderRow">Header info for table value rows, otherwise <c>null</c>.</param>
    internal static (int appliedRewrites, String possiblyRewrittenSql, RpcRequest.TableValuedParameters? possiblyRewrittenTableValuedParameterWithHeaderRow) QueryRewriting
    (
        GlobalState            currentGlobalState,
        ExecutionOptions       executionOptions,
        ITdsServerHelper       serverHelper,
        TdsServerContext       context,
        string                 inputSql,
        bool                   isRpc,
        RpcRequest.TableValuedParameters? tableValuedParameterWithHeaderRow)
    {
        // Counts rules whose pattern matched, not single replacements, so one rule that replaces
        // three occurrences adds one.
        int                                 rewritesApplied  = 0;

        // The try spans the whole walk so that any failure, including the validation exceptions
        // thrown below, gets the diagnostic data added in the catch block.
        try
        {
            // The configuration is read once per call, so all rules in this run come from the same
            // snapshot reference.
            ServerConfig svConfig = StaticContext.Config;

            // A null or empty statement is only logged; the method still returns zero rewrites and
            // the input as given.
            if (String.IsNullOrEmpty(inputSql))
            {
                DraritixTrace.WriteLine
                (
                    currentGlobalState,
                    executionOptions,
                    "There is no SQL statement.",
                    "itgenqrr004",
                    LoggingLevel.Debug,
                    tags: LoggingTags.UniversalSqlServerTags
                );
            }
            else
            {
                // With no rule list configured, the statement passes through untouched and the
                // count stays zero.
                if (svConfig.QueryRewriteRules != null)
                {
                    // Only enabled rules are kept, sorted by SortingOrder; for example orders
                    // "10", "30", "20" become "10", "20", "30". Jumps by code below search this
                    // filtered set, so they can only reach enabled rules.
                    QueryRewriteRules rules =
                        new
                        (
                            svConfig
                                .QueryRewriteRules
                                .Where(x => x.IsEnabled)
                                .OrderBy(x => x.SortingOrder)
                        );

                    // An empty set, for instance when every configured rule is disabled, skips the
                    // loop and leaves the statement unchanged.
                    if (rules.Any())
                    {
                        // The walk always begins at the lowest sorting order, whatever rule codes
                        // are configured.
                        QueryRewriteRule enabledRule          = rules          .First    ( );
                        // Set when a rule exits with success or when no rule follows the current
                        // one in sort order; either ends the loop normally.
                        Boolean          isLastEnabledRuleDone = false;

                        // Rule and statement pairs already evaluated. Evaluation is deterministic,
                        // so a repeated pair would repeat forever.
                        HashSet<(QueryRewriteRule, String)> visitedStates = new();

                        // Each pass evaluates one rule against the current SQL and then picks the
                        // rule for the next pass.
                        while (!isLastEnabledRuleDone)
                        {
                            // The pair is recorded before evaluation. If rule A jumps to B on no
                            // match and B jumps back to A, the second visit to A with the same SQL
                            // fails here instead of looping.
                            if (!visitedStates.Add((enabledRule, inputSql)))
                            {
                                throw new InvalidOperationException($"The query rewrite rules form a cycle at rule {enabledRule.Code} without changing the SQL statement.");
                            }

                            // Assigned on every branch below: NextCodeOnMatch after a match,
                            // NextCodeOnNoMatch in all other cases.
                            String?                specificCodeOnNext;

                            if (enabledRule.IsEnabled)
                            {
                                // A rule needs both a pattern and a non-empty replacement to take
                                // part; otherwise it is treated like a rule that did not match.
                                if
                                (
                                    !String.IsNullOrEmpty(enabledRule.RegexPattern) &&
                                    !String.IsNullOrEmpty(enabledRule.Replacement)
                                )
                                {
                                    // CultureInvariant is always set, and each of the rule's four
                                    // flags adds the matching RegexOptions value. A rule with
                                    // IgnoreCase and Multiline set gets CultureInvariant |
                                    // IgnoreCase | Multiline.
                                    RegexOptions regexOptions =
                                        RegexOptions
                                            .CultureInvariant |
                                        (
                                            enabledRule
                                            .IgnoreCase
                                                ? RegexOptions.IgnoreCase
                                                : RegexOptions.None
                                        ) |
                                        (
                                            enabledRule
                                            .Multiline
                                                ? RegexOptions.Multiline
                                                : RegexOptions.None
                                        ) |
                                        (
                                            enabledRule
                                            .Singleline
                                                ? RegexOptions.Singleline
                                                : RegexOptions.None
                                        ) |
                                        (
                                            enabledRule
                                            .IgnorePatternWhitespace
                                                ? RegexOptions.IgnorePatternWhitespace
                                                : RegexOptions.None
                                        );

                                    // The pattern comes straight from configuration. An invalid
                                    // pattern makes the Regex constructor throw, and that
                                    // exception reaches the catch block below.
                                    Regex regex =
                                        new
                                        (
                                            enabledRule.RegexPattern,
                                            regexOptions
                                        );

                                    // The match test decides which next code applies and whether
                                    // the rule counts as applied, independently of how many
                                    // replacements follow.
                                    Boolean matches =
                                        regex
                                            .Matches(inputSql)
                                            .Any   ();

                                    if (matches)
                                    {
                                        // The count rises before the replacement and before any
                                        // exit checks, so a rule that then exits with an error has
                                        // already been counted.
                                        rewritesApplied++;

                                        // MaximumApplications is the count argument of
                                        // Regex.Replace, so at most that many leftmost matches are
                                        // replaced; a negative value replaces every match to the
                                        // end of the string.
                                        String updatedSql =
                                            regex
                                                .Replace
                                                (
                                                    inputSql,
                                                    enabledRule.Replacement,
                                                    enabledRule.MaximumApplications
                                                );

                                        // Three debug entries record the rule code and the full
                                        // statement before and after the rewrite.
                                        DraritixTrace.WriteLine
                                        (
                                            currentGlobalState,
                                            executionOptions,
                                            $"The query rewrite rule {enabledRule.Code} was applied.",
                                            "itgenqrr003",
                                            LoggingLevel.Debug,
                                            tags: LoggingTags.UniversalSqlServerTags
                                        );

                                        DraritixTrace.WriteLine
                                        (
                                            currentGlobalState,
                                            executionOptions,
                                            $"Before: {inputSql}",
                                            "itgenqrr005",
                                            LoggingLevel.Debug,
                                            tags: LoggingTags.UniversalSqlServerTags
                                        );
                                        DraritixTrace.WriteLine
                                        (
                                            currentGlobalState,
                                            executionOptions,
                                            $"After: {updatedSql}",
                                            "itgenqrr006",
                                            LoggingLevel.Debug,
                                            tags: LoggingTags.UniversalSqlServerTags
                                        );

                                        // From here on the rewritten text is the statement that
                                        // every later rule matches, that the cycle check records
                                        // and that the catch block reports.
                                        inputSql = updatedSql;

                                        specificCodeOnNext =
                                            enabledRule.NextCodeOnMatch;

                                        // ExitError is checked before ExitSuccess, so a rule with
                                        // both flags set ends in an error. Both exits are reached
                                        // only after a match.
                                        if (enabledRule.ExitError)
                                        {
                                            // The message variant names both the rule code and the
                                            // configured text; the other variant names only the
                                            // rule code.
                                            if (!String.IsNullOrEmpty(enabledRule.ExitErrorMessage))
                                            {
                                                // The rewritten statement is passed into the
                                                // exception, so the error shows the SQL after this
                                                // rule's replacement.
                                                throw new ValidationException
                                                      (
                                                          currentGlobalState,
                                                          executionOptions,
                                                          "itgenqrr012",
                                                          StringifyFormat.FormatSafe
                                                          (
                                                              Helpers.Translations.GetTranslation(currentGlobalState, executionOptions, "{res:fenladex_uss_qrr012_msg_par2}"),
                                                              enabledRule.Code,
                                                              enabledRule.ExitErrorMessage
                                                          ),
                                                          null,
                                                          null,
                                                          inputSql
                                                      );
                                            }
                                            else
                                            {
                                                throw new ValidationException
                                                      (
                                                          currentGlobalState,
                                                          executionOptions,
                                                          "itgenqrr011",
                                                          StringifyFormat.FormatSafe
                                                          (
                                                              Helpers.Translations.GetTranslation(currentGlobalState, executionOptions, "{res:fenladex_uss_qrr011_msg_par2}"),
                                                              enabledRule.Code
                                                          ),
                                                          null,
                                                          null,
                                                          inputSql
                                                      );
                                            }
                                        }

                                        // A success exit stops the walk after this rule's
                                        // replacement, without following NextCodeOnMatch or the
                                        // sort order.
                                        if (enabledRule.ExitSuccess)
                                        {
                                            DraritixTrace.WriteLine
                                            (
                                                currentGlobalState,
                                                executionOptions,
                                                $"The query rewrite rule {enabledRule.Code} specifies exit with success.",
                                                "itgenqrr013",
                                                LoggingLevel.Debug,
                                                tags: LoggingTags.UniversalSqlServerTags
                                            );

                                            // Setting the flag also skips the next-rule selection
                                            // below, which is guarded by the same flag.
                                            isLastEnabledRuleDone = true;
                                        }
                                    }
                                    else
                                    {
                                        // No match leaves the statement and the count unchanged
                                        // and switches to the no-match branch of the chain.
                                        DraritixTrace.WriteLine
                                        (
                                            currentGlobalState,
                                            executionOptions,
                                            $"The query rewrite rule {enabledRule.Code} is not applicable.",
                                            "itgenqrr002",
                                            LoggingLevel.Debug,
                                            tags: LoggingTags.UniversalSqlServerTags
                                        );

                                        // The no-match code lets a chain branch, for example
                                        // trying an alternative rule when the first pattern fails.
                                        specificCodeOnNext =
                                            enabledRule.NextCodeOnNoMatch;
                                    }
                                }
                                else
                                {
                                    // A rule without a pattern or replacement never rewrites, yet
                                    // it can still route the chain through its NextCodeOnNoMatch.
                                    DraritixTrace.WriteLine
                                    (
                                        currentGlobalState,
                                        executionOptions,
                                        $"The query rewrite rule {enabledRule.Code} has no regular expression or no replacement.",
                                        "itgenqrr007",
                                        LoggingLevel.Debug,
                                        tags: LoggingTags.UniversalSqlServerTags
                                    );

                                    specificCodeOnNext =
                                        enabledRule.NextCodeOnNoMatch;
                                }
                            }
                            else
                            {
                                // Logs the disabled rule and routes the chain through its no-match
                                // code, as for a rule without a pattern.
                                DraritixTrace.WriteLine
                                (
                                    currentGlobalState,
                                    executionOptions,
                                    $"The query rewrite rule {enabledRule.Code} is disabled.",
                                    "itgenqrr001",
                                    LoggingLevel.Debug,
                                    tags: LoggingTags.UniversalSqlServerTags
                                );

                                specificCodeOnNext =
                                    enabledRule.NextCodeOnNoMatch;
                            }

                            // Only when neither a success exit nor the end of the chain was
                            // reached is a next rule selected.
                            if (!isLastEnabledRuleDone)
                            {
                                // A non-empty next code takes priority over sort order and may
                                // jump backwards, which is why the cycle check above is needed.
                                if (!String.IsNullOrEmpty(specificCodeOnNext))
                                {
                                    // Codes are compared with ordinal, case-sensitive equality,
                                    // and the first enabled rule in sort order with that code is
                                    // taken.
                                    QueryRewriteRule? nextRuleByCode =
                                        rules
                                            .Where ( x => string.Equals(x.Code, specificCodeOnNext) )
                                            .FirstOrDefault();

                                    // A code that names no enabled rule, whether it is missing or
                                    // disabled, stops the walk with a validation error that
                                    // reports both codes.
                                    if(nextRuleByCode == null)
                                    {
                                        throw
                                            new ValidationException
                                            (
                                                currentGlobalState,
                                                executionOptions,
                                                "itgenqrr008",
                                                StringifyFormat.FormatSafe
                                                (
                                                    Helpers.Translations.GetTranslationOfKey(currentGlobalState, executionOptions, "fenladex_qrr008_msg_par2"),
                                                    specificCodeOnNext,
                                                    enabledRule.Code
                                                ),
                                                StringifyFormat.FormatSafe
                                                (
                                                    Helpers.Translations.GetTranslationOfKey(currentGlobalState, executionOptions, "fenladex_qrr008_hint_par1"),
                                                    specificCodeOnNext
                                                )
                                            );
                                    }

                                    DraritixTrace.WriteLine
                                    (
                                        currentGlobalState,
                                        executionOptions,
                                        $"Next query rewrite rule jumped to is {specificCodeOnNext}.",
                                        "itgenqrr010",
                                        LoggingLevel.Debug,
                                        tags: LoggingTags.UniversalSqlServerTags
                                    );

                                    // The jump target is evaluated on the next pass against the
                                    // current statement.
                                    enabledRule = nextRuleByCode;
                                }
                                else
                                {
                                    // Without a next code, the walk falls through to the first
                                    // rule whose sorting order compares greater than the current
                                    // one.
                                    QueryRewriteRule? possiblyNextRuleByCode = null;

                                    foreach (QueryRewriteRule rule in rules)
                                    {
                                        // The set is already sorted, so the first greater value is
                                        // the immediate successor: from "20" in "10", "20", "30"
                                        // the next rule is "30".
                                        if (String.Compare(rule.SortingOrder, enabledRule.SortingOrder) > 0)
                                        {
                                            possiblyNextRuleByCode = rule;

                                            break;
                                        }
                                    }

                                    // No greater sorting order means the current rule was the last
                                    // one, and the walk ends normally.
                                    if (possiblyNextRuleByCode == null)
                                    {
                                        isLastEnabledRuleDone = true;
                                    }
                                    else
                                    {
                                        // After a backward jump, falling through by sort order
                                        // continues from the jump target's position, not from
                                        // where the jump began.
                                        enabledRule = possiblyNextRuleByCode;

                                        DraritixTrace.WriteLine
                                        (
                                            currentGlobalState,
                                            executionOptions,
                                            $"Next query rewrite rule is {enabledRule.Code}.",
                                            "itgenqrr009",
                                            LoggingLevel.Debug,
                                            tags: LoggingTags.UniversalSqlServerTags
                                        );
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception exception)
        {
            // The statement stored here is the latest rewritten SQL, not necessarily the text the
            // caller passed in.
            exception
                .Data
                .AddOrKeepUntyped(currentGlobalState, executionOptions, "draritix-tds-rewrite-sql-statement", inputSql);
            exception
                .Data
                .AddOrKeepUntyped(currentGlobalState, executionOptions, "draritix-tds-rewrite-is-rpc"       , isRpc);
            // The table-valued parameters are stored in their string form, or as null when none
            // were passed.
            exception
                .Data
                .AddOrKeepUntyped(currentGlobalState, executionOptions, "draritix-tds-rewrite-tvparameters" , tableValuedParameterWithHeaderRow?.ToString());

            // The bare throw rethrows the same exception with its original stack trace and the
            // added data.
            throw;
        }

        // The table-valued parameters are returned exactly as received. The SQL is the caller's
        // input when no rule matched, otherwise the result of the last replacement.
        return (
                   rewritesApplied,
                   inputSql,
                   tableValuedParameterWithHeaderRow
               );
    }
}
