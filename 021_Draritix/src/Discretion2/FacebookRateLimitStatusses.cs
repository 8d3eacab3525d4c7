/*
 * Tracks the rate-limit load percentages that Facebook reports and turns the highest of them into
 * a sleep duration in milliseconds. Each status class keeps its percentages in private fields. A
 * setter writes a trace line only when the value really changes: it uses "from X to Y" wording
 * once an earlier change has been traced, and plain "to Y" wording the first time. The Graph
 * status combines three percentages, the Insights status combines two, and the Marketing status
 * has one. Both collection classes keep one status per ad account string, create it on the first
 * update, overwrite its percentages on later updates, and return the stored instance.
 */
using Draritix.Basics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Discretion2;

/// <summary>
/// Status of the rate limit as published in the header by Facebook.
/// </summary>
class GraphRateLimitStatus
{
    /// <summary>
    /// The static trace owner is shared by every instance of this class, so each setter trace line
    /// is attributed to it rather than to any caller's state.
    /// </summary>
    static readonly GlobalState _owner = GlobalState
                                            .ForAuto("FacebookGraphApiRateLimitStatus", "_owner");

    /// <summary>
    /// This cache is passed by reference to GetDefaultExecutionOptionsWithoutWaiting each time the
    /// executionOptions property below is read.
    /// </summary>
    static ExecutionOptions _executionOptions;

    private static ExecutionOptions executionOptions
        => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref _executionOptions);

    /// <summary>
    /// Each percentage field starts at 0, so assigning 0 to a fresh instance counts as no change:
    /// nothing is traced and its IsIssued flag stays false.
    /// </summary>
    private int _callCountPercentageLoad;
    /// <summary>
    /// This flag records whether a change to this percentage has been traced yet, and it selects
    /// the wording of the next trace message.
    /// </summary>
    private bool _callCountPercentageLoadIsIssued = false;

    private int _totalTimePercentageLoad;
    private bool _totalTimePercentageLoadIsIssued = false;

    private int _totalCpuTimePercentageLoad;
    private bool _totalCpuTimePercentageLoadIsIssued = false;

    /// <summary>
    /// The setter compares, traces, then stores, in that order. The three percentage setters in
    /// this class follow the same pattern.
    /// </summary>
    public int CallCountLoadPercentage
    {
        get => _callCountPercentageLoad;
        set
        {
            // Assigning the current value returns without tracing, so repeated reports of the same
            // percentage add no trace lines.
            if (_callCountPercentageLoad != value)
            {
                // After the first traced change, the message shows both values. For example, a
                // change from 12 to 30 is traced as "from 12 to 30".
                if (_callCountPercentageLoadIsIssued)
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Graph call count load percentage from {_callCountPercentageLoad} to {value:N0}.",
                        "itgenfpr071");
                }
                else
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Graph call count load percentage to {value:N0}.",
                        "itgenfpr072");
                }

                // The store comes after the trace so that the message can still read the old
                // value.
                _callCountPercentageLoad = value;
                _callCountPercentageLoadIsIssued = true;
            }
        }
    }

    /// <summary>
    /// The percentage of calls that have been made (based on either the total number of calls or the total CPU time configured for the app) compared to the application's calls limit.
    /// </summary>
    public int TotalTimeLoadPercentage
    {
        get => _totalTimePercentageLoad;
        set
        {
            // This uses the same change-only pattern as CallCountLoadPercentage, under its own
            // pair of trace codes.
            if (_totalTimePercentageLoad != value)
            {
                if (_totalTimePercentageLoadIsIssued)
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Graph total time load percentage from {_totalTimePercentageLoad} to {value:N0}.",
                        "itgenfpr073");
                }
                else
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Graph total time load percentage to {value:N0}.",
                        "itgenfpr074");
                }

                _totalTimePercentageLoad = value;
                _totalTimePercentageLoadIsIssued = true;
            }
        }
    }

    /// <summary>
    /// The percentage of calls that have been made (based on either the total number of calls or the total CPU time configured for the app) compared to the application's calls limit.
    /// </summary>
    public int CpuTimeLoadPercentage
    {
        get => _totalCpuTimePercentageLoad;
        set
        {
            // This is the same pattern again with the comparison operands swapped, which behaves
            // identically.
            if (value != _totalCpuTimePercentageLoad)
            {
                if (_totalCpuTimePercentageLoadIsIssued)
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Graph total CPU time load percentage from {_totalCpuTimePercentageLoad} to {value:N0}.",
                        "itgenfpr075");
                }
                else
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Graph total CPU time load percentage to {value:N0}.",
                        "itgenfpr076");
                }

                _totalCpuTimePercentageLoad = value;
                _totalCpuTimePercentageLoadIsIssued = true;
            }
        }
    }

    /// <summary>
    /// Returns the largest of the three percentages, and ties keep the earlier one. For example,
    /// call count 10, total time 85 and CPU time 40 give 85.
    /// </summary>
    public int MaxLoadPercentage
    {
        get
        {
            var result = CallCountLoadPercentage;

            if (TotalTimeLoadPercentage > result)
            {
                result = TotalTimeLoadPercentage;
            }

            if (CpuTimeLoadPercentage > result)
            {
                result = CpuTimeLoadPercentage;
            }

            return result;
        }
    }

    /// <summary>
    /// Maps MaxLoadPercentage to a pause in milliseconds through a descending chain of bands. The
    /// int result is widened to long on return.
    /// </summary>
    public long GetSleepDuration(GlobalState ownerAsGlobalState, ExecutionOptions executionOptions)
    {
        int highest = MaxLoadPercentage;

        int sleep;
        // The bands are tested from the top down, so the first match wins. Only the 95 band is
        // inclusive and the others use strict comparisons: 91 gives 72000 ms, exactly 90 falls to
        // 20000 ms, and anything at or below 20, negatives included, gives 0.
        if (highest >= 95)
        {
            sleep = 300000;
        }
        else if (highest > 90)
        {
            sleep = 72000;
        }
        else if (highest > 80)
        {
            sleep = 20000;
        }
        else if (highest > 70)
        {
            sleep = 5000;
        }
        else if (highest > 50)
        {
            sleep = 2000;
        }
        else if (highest > 40)
        {
            sleep = 1000;
        }
        else if (highest > 30)
        {
            sleep = 500;
        }
        else if (highest > 20)
        {
            sleep = 250;
        }
        else
        {
            sleep = 0;
        }

        return sleep;
    }
}

/// <summary>
/// Status of the rate limit as published in the header by Facebook.
/// </summary>
class MarketingRateLimitStatus
{
    /// <summary>
    /// This owner is separate from the Graph status owner, so Marketing load changes are traced
    /// under their own name.
    /// </summary>
    static readonly GlobalState _owner = GlobalState
        .ForAuto("FacebookMarketingApiRateLimitStatus", "_owner");

    static ExecutionOptions _executionOptions;

    static ExecutionOptions executionOptions
        => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref _executionOptions);

    private int _adAccountPercentageLoad;
    private bool _adAccountPercentageLoadIsIssued = false;

    /// <summary>
    /// Holds the ad account key that the collection stored this status under.
    /// </summary>
    public string AccountName { get; set; }

    /// <summary>
    /// Uses the same change-only tracing as the Graph setters. The first change of a fresh instance
    /// uses the "to Y" message.
    /// </summary>
    public int LoadPercentage
    {
        get => _adAccountPercentageLoad;
        set
        {
            if (_adAccountPercentageLoad != value)
            {
                if (_adAccountPercentageLoadIsIssued)
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Marketing ad account load percentage from {_adAccountPercentageLoad} to {value:N0}.",
                        "itgenfpr077");
                }
                else
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Marketing ad account load percentage to {value:N0}.",
                        "itgenfpr078");
                }

                _adAccountPercentageLoad = value;
                _adAccountPercentageLoadIsIssued = true;
            }
        }
    }

    /// <summary>
    /// Every band here is inclusive, unlike the Graph bands. Both the 95 and 90 bands give 300000
    /// ms, so anything from 90 up sleeps five minutes. For example, 80 gives 60000 ms, 25 gives
    /// 1000 ms and 24 gives 0.
    /// </summary>
    public long GetSleepDuration(GlobalState ownerAsGlobalState, ExecutionOptions executionOptions)
    {
        int result;

        if (LoadPercentage >= 95)
        {
            result = 300000;
        }
        else if (LoadPercentage >= 90)
        {
            result = 300000;
        }
        else if (LoadPercentage >= 80)
        {
            result = 60000;
        }
        else if (LoadPercentage >= 70)
        {
            result = 30000;
        }
        else if (LoadPercentage >= 50)
        {
            result = 10000;
        }
        else if (LoadPercentage >= 40)
        {
            result = 5000;
        }
        else if (LoadPercentage >= 25)
        {
            result = 1000;
        }
        else
        {
            result = 0;
        }

        return result;
    }
}

/// <summary>
/// Status of the rate limits as published in the header by Facebook.
/// </summary>
class MarketingRateLimitStatusCollection : IEnumerable
{
    /// <summary>
    /// Maps each ad account string to its single status object. A null key would make Dictionary
    /// lookups throw ArgumentNullException.
    /// </summary>
    Dictionary<string, MarketingRateLimitStatus> _facebookMarketingApiRateLimitStatusses = new();

    /// <summary>
    /// The Select is lazy, so adding an account through UpdateLoad while this enumerator is in use
    /// makes the next MoveNext throw InvalidOperationException.
    /// </summary>
    public IEnumerator<MarketingRateLimitStatus> GetStatuses()
    {
        return _facebookMarketingApiRateLimitStatusses.Select(kvp => kvp.Value)
            .GetEnumerator();
    }

    /// <summary>
    /// Yields the same status values as GetStatuses, so a foreach over the collection sees every
    /// stored status.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return _facebookMarketingApiRateLimitStatusses.Select(kvp => kvp.Value)
            .GetEnumerator();
    }

    /// <summary>
    /// For a known account, it assigns through the setter, which traces only on change. For a new
    /// account, the object initializer runs the setter on a fresh instance, so a nonzero value is
    /// traced with the first-change wording.
    /// </summary>
    internal MarketingRateLimitStatus UpdateLoad(
        GlobalState noSessionState, ExecutionOptions executionOptions, string adAccount,
        int adAccountPercentageLoad)
    {
        MarketingRateLimitStatus facebookRateLimitStatus;

        if (_facebookMarketingApiRateLimitStatusses.TryGetValue(adAccount, out facebookRateLimitStatus))
        {
            facebookRateLimitStatus.LoadPercentage = adAccountPercentageLoad;
        }
        else
        {
            facebookRateLimitStatus = new MarketingRateLimitStatus
            {
                AccountName = adAccount,
                LoadPercentage = adAccountPercentageLoad,
            };

            // This indexer assignment adds the key and is reached only after TryGetValue has
            // failed, so it never replaces an existing status.
            _facebookMarketingApiRateLimitStatusses[adAccount] = facebookRateLimitStatus;
        }

        // Returns the stored instance itself, so later updates to that account are visible through
        // this reference.
        return facebookRateLimitStatus;
    }
}

/// <summary>
/// Status of the rate limit as published in the header by Facebook.
/// </summary>
class InsightsRateLimitStatus
{
    /// <summary>
    /// This owner is distinct from the other two, so Insights account and app load changes are
    /// traced apart from them.
    /// </summary>
    static readonly GlobalState _owner = GlobalState
                                        .ForAuto("FacebookMarketingInsightsAccountRateLimitStatus", "_owner");

    static ExecutionOptions _executionOptions;

    private static ExecutionOptions executionOptions
        => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref _executionOptions);

    private int _adAccountPercentageLoad;
    private bool _adAccountPercentageLoadIsIssued = false;

    /// <summary>
    /// The app-wide percentage is stored on each account's status, so every account entry holds its
    /// own copy of the last app value passed in.
    /// </summary>
    private int _appPercentageLoad;
    private bool _appPercentageLoadIsIssued = false;

    public string AccountName { get; set; }

    /// <summary>
    /// Uses the change-only tracing pattern for the account's own percentage.
    /// </summary>
    public int AccountLoadPercentage
    {
        get => _adAccountPercentageLoad;
        set
        {
            if (_adAccountPercentageLoad != value)
            {
                if (_adAccountPercentageLoadIsIssued)
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Marketing Insights ad account load percentage from {_adAccountPercentageLoad} to {value:N0}.",
                        "itgenfpr079");
                }
                else
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Marketing Insights ad account load percentage to {value:N0}.",
                        "itgenfpr080");
                }

                _adAccountPercentageLoad = value;
                _adAccountPercentageLoadIsIssued = true;
            }
        }
    }

    /// <summary>
    /// Uses the change-only tracing pattern for the app percentage, under separate trace codes.
    /// </summary>
    public int AppLoadPercentage
    {
        get => _appPercentageLoad;
        set
        {
            if (_appPercentageLoad != value)
            {
                if (_appPercentageLoadIsIssued)
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Marketing Insights app load percentage from {_appPercentageLoad} to {value:N0}.",
                        "itgenfpr081");
                }
                else
                {
                    DraritixTrace.WriteLine(_owner, executionOptions,
                        $"Change Facebook Marketing Insights app load percentage to {value:N0}.",
                        "itgenfpr082");
                }

                _appPercentageLoad = value;
                _appPercentageLoadIsIssued = true;
            }
        }
    }

    /// <summary>
    /// Returns the larger of the account and app percentages, keeping the account value on a tie.
    /// For example, account 60 and app 92 give 92.
    /// </summary>
    public int MaxLoadPercentage
    {
        get
        {
            int result = AccountLoadPercentage;

            if (AppLoadPercentage > result)
            {
                result = AppLoadPercentage;
            }

            return result;
        }
    }

    /// <summary>
    /// The trace calls in this method use the ownerAsGlobalState and executionOptions arguments.
    /// The executionOptions parameter hides the static property of the same name.
    /// </summary>
    public long GetSleepDuration(GlobalState ownerAsGlobalState, ExecutionOptions executionOptions)
    {
        int highest = MaxLoadPercentage;

        long sleep;

        // The bands are inclusive and tested from the top down. Only the three highest bands write
        // a trace line, which carries the sleep as durationMs. For example, a maximum of 92 gives
        // 120000 ms with the "loaded heavily" message, while 75 returns 10000 ms silently.
        if (highest >= 95)
        {
            sleep = 300000;

            DraritixTrace.WriteLine(ownerAsGlobalState, executionOptions,
                $"Marketing API is loaded very heavily at {highest:N0}%, introduce sleep of {sleep:N0} ms.",
                "itgenfpr083",
                durationMs: sleep);
        }
        else if (highest >= 90)
        {
            sleep = 120000;

            DraritixTrace.WriteLine(ownerAsGlobalState, executionOptions,
                $"Marketing API is loaded heavily at {highest:N0}%, introduce sleep of {sleep:N0} ms.",
                "itgenfpr084",
                durationMs: sleep);
        }
        else if (highest >= 80)
        {
            sleep = 20000;

            DraritixTrace.WriteLine(ownerAsGlobalState, executionOptions,
                $"Marketing API is loaded at {highest:N0}%, introduce sleep of {sleep:N0} ms.",
                "itgenfpr085",
                durationMs: sleep);
        }
        else if (highest >= 70)
        {
            sleep = 10000;
        }
        else if (highest >= 50)
        {
            sleep = 5000;
        }
        else if (highest >= 40)
        {
            sleep = 2000;
        }
        else if (highest >= 25)
        {
            sleep = 1_000;
        }
        else
        {
            // Any maximum below 25, including negative values, means no pause.
            sleep = 0;
        }

        return sleep;
    }
}

/// <summary>
/// Collection of InsightsRateLimitStatus instances.
/// </summary>
class InsightsRateLimitStatusCollection : IEnumerable
{
    /// <summary>
    /// Maps each ad account string to its Insights status, one entry per account.
    /// </summary>
    Dictionary<string, InsightsRateLimitStatus> _facebookMarketingInsightsAccountRateLimitStatusses = new();

    public IEnumerator<InsightsRateLimitStatus> GetStatuses()
    {
        return _facebookMarketingInsightsAccountRateLimitStatusses.Select(kvp => kvp.Value)
            .GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _facebookMarketingInsightsAccountRateLimitStatusses.Select(kvp => kvp.Value)
            .GetEnumerator();
    }

    /// <summary>
    /// Always sets both percentages, the account value first and then the app value, so each
    /// changed value produces its own trace line in that order.
    /// </summary>
    internal InsightsRateLimitStatus UpdateLoad(
        GlobalState noSessionState, ExecutionOptions executionOptions, string adAccount,
        int adAccountPercentageLoad, int appPercentageLoad)
    {
        InsightsRateLimitStatus facebookMarketingInsightsAccountRateLimitStatus;

        if (_facebookMarketingInsightsAccountRateLimitStatusses.TryGetValue(adAccount, out facebookMarketingInsightsAccountRateLimitStatus))
        {
            facebookMarketingInsightsAccountRateLimitStatus.AccountLoadPercentage = adAccountPercentageLoad;
            facebookMarketingInsightsAccountRateLimitStatus.AppLoadPercentage = appPercentageLoad;
        }
        else
        {
            // The initializer runs both setters on a new instance, so each nonzero value is traced
            // once with the first-change wording.
            facebookMarketingInsightsAccountRateLimitStatus =
                new InsightsRateLimitStatus()
                {
                    AccountName = adAccount,
                    AccountLoadPercentage = adAccountPercentageLoad,
                    AppLoadPercentage = appPercentageLoad
                };

            // This is reached only for an account that is not yet stored, so it adds the account
            // rather than replacing an existing entry.
            _facebookMarketingInsightsAccountRateLimitStatusses[adAccount] = facebookMarketingInsightsAccountRateLimitStatus;
        }

        return facebookMarketingInsightsAccountRateLimitStatus;
    }
}
