/*
 * Turns a comma-separated hint string, such as "ALL_ROWS,VERBOSE", into a set of boolean flags.
 * Parse splits the input and matches each token exactly against the known hint names, setting the
 * matching flag. Static counters write an Info trace the first time each hint is seen in the
 * process. An unknown token throws a ValidationException that lists the accepted hints. Any
 * exception raised while parsing gets the raw input attached to its Data before it is rethrown.
 */
using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Parameters passed for execution.
    /// </summary>
    public class ExecutionHints
    {
        private const string SHOWPROGRESS = "SHOWPROGRESS";
        private const string ASYNC = "ASYNC";
        private const string ALL_ROWS = "ALL_ROWS";
        private const string VERBOSE = "VERBOSE";
        private const string VERBOSEERR = "VERBOSEERR";
        private const string VERBOSENA = "VERBOSENA";

        /// <summary>
        /// These names are used only to build the list of accepted hints shown in the error for an
        /// unknown token.
        /// </summary>
        private static readonly string[] Hints =
            new[]
            {
                SHOWPROGRESS,
                ASYNC,
                ALL_ROWS,
                VERBOSE,
                VERBOSEERR,
                VERBOSENA
            };

        /// <summary>
        /// These counters are static, so they count uses across all Parse calls in the process.
        /// ASYNC has no counter and is never traced.
        /// </summary>
        private static int preInvokeCounterALL_ROWS;
        private static int preInvokeCounterSHOWPROGRESS;
        private static int preInvokeCounterVERBOSENA;
        private static int preInvokeCounterVERBOSEERR;
        private static int preInvokeCounterVERBOSE;

        /// <summary>
        /// Fetch all rows to local storage?
        /// 
        /// Use ALL_ROWS to enable prefetching.
        /// </summary>
        public bool IsFetchAllRows { get; set; }

        /// <summary>
        /// Show progress?
        /// 
        /// Use SHOWPROGRESS to show progress.
        /// </summary>
        public bool IsShowProgress { get; set; }
  
        /// <summary>
        /// Also show successful verbosed statements?
        ///
        /// Use VERBOSENA to enable.
        /// </summary>
        public bool IsVerboseNA { get; set; }

        /// <summary>
        /// Is error statement verbosed?
        /// 
        /// Use VERBOSEERR to enable.
        /// </summary>
        public bool IsVerboseERR { get; set; }

        /// <summary>
        /// Is all very verbosed?
        ///
        /// Use VERBOSE to enable.
        /// </summary>
        public bool IsVerboseAll { get; set; }

        public static ExecutionHints Parse(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string executionHints)
        {
            try
            {
                var result = new ExecutionHints();

                result.IsFetchAllRows = false;
                result.IsShowProgress = false;

                // A null or empty string returns an instance with every flag false, and nothing is
                // traced.
                if (string.IsNullOrEmpty(executionHints))
                {
                    return result;
                }

                // Tokens are matched case-sensitively and are not trimmed. So "verbose", "
                // VERBOSE" or the empty token from a trailing comma in "ALL_ROWS," all reach the
                // default branch and throw. A repeated token just sets the same flag again and
                // bumps its counter.
                foreach (string executionHint in executionHints.Split(','))
                {
                    switch (executionHint)
                    {
                        case ALL_ROWS:
                            preInvokeCounterALL_ROWS++;

                            // Only the first occurrence ever traces. If a later Parse call brings
                            // the counter to 2, no trace is written.
                            if (preInvokeCounterALL_ROWS == 1)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Found first use of execution hint 'ALL_ROWS'.",
                                    "itgenuee002",
                                    logLevel: LoggingLevel.Info);
                            }

                            result.IsFetchAllRows = true;
                            break;
                        case SHOWPROGRESS:
                            preInvokeCounterSHOWPROGRESS++;

                            if (preInvokeCounterSHOWPROGRESS == 1)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Found first use of execution hint 'SHOWPROGRESS'.",
                                    "itgenuee003",
                                    logLevel: LoggingLevel.Info);
                            }

                            result.IsShowProgress = true;
                            break;
                        case VERBOSE:
                            preInvokeCounterVERBOSE++;

                            if (preInvokeCounterVERBOSE == 1)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Found first use of execution hint 'VERBOSE'.",
                                    "itgenuee004",
                                    logLevel: LoggingLevel.Info);
                            }

                            result.IsVerboseAll = true;
                            break;
                        case VERBOSENA:
                            preInvokeCounterVERBOSENA++;

                            if (preInvokeCounterVERBOSENA == 1)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Found first use of execution hint 'VERBOSENA'.",
                                    "itgenuee005",
                                    logLevel: LoggingLevel.Info);
                            }

                            result.IsVerboseNA = true;
                            break;
                        case VERBOSEERR:
                            preInvokeCounterVERBOSEERR++;

                            if (preInvokeCounterVERBOSEERR == 1)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Found first use of execution hint 'VERBOSEERR'.",
                                    "itgenuee006",
                                    logLevel: LoggingLevel.Info);
                            }

                            result.IsVerboseERR = true;
                            break;
                        // ASYNC is accepted so that it does not throw, but it sets no flag.
                        case ASYNC:
                            break;
                        // The first message embeds the whole input string rather than only the bad
                        // token. The second message lists the six accepted hints in sorted order.
                        // Hints found before the bad token are discarded because no result is
                        // returned.
                        default:
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenuee001",
                                DataContext.Current.Translations.fenladex_execution_hint_not_parsed_par1.FormatSafe(
                                    executionHints),
                                DataContext.Current.Translations.fenladex_provide_execution_hint_par1.FormatSafe(
                                    StringifyFormat.JoinNull(
                                        ", ",
                                        Hints.OrderBy(d => d))));
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // The raw input is stored under this key on any exception, including the
                // ValidationException above. The bare throw then rethrows it with its original
                // stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-hints-value", executionHints, false);
                throw;
            }
        }
    }
}
