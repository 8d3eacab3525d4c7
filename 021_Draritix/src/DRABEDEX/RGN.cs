/*
 * Turns coverage percentages into sleep durations in milliseconds, either for a single governor
 * instance or for each account. ReadGovernor holds realized, billable and billable maximum
 * percentages, takes the largest of the three and maps it through its own threshold table.
 * AccountReadGovernor does the same with realized and billable only, uses a different table, and
 * traces the chosen sleep when the percentage is 80 or more. AccountReadGovernorCache keys
 * AccountReadGovernor objects by account ID and refreshes both percentages on every lookup. Each
 * percentage setter writes a trace line only when its value actually changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;

namespace DRABEDEX
{
    /// <summary>
    /// The read governor based on coverage percentages.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    class ReadGovernor  
    {
        /// <summary>
        /// Every percentage starts at 0, so until something is assigned HighestCoveragePercentage
        /// is 0 and GetSleepMilliSeconds returns 0.
        /// </summary>
        public ReadGovernor()
        {         
        }
        
        private int _realizedCoveragePercentage = 0;

        /// <summary>
        /// Only picks the trace wording for the first change versus later ones; assigning 0 first
        /// leaves it false, because an equal value skips the setter.
        /// </summary>
        private bool _realizedCoveragePercentageSet = false;

        public int RealizedCoveragePercentage
        {
            get
            {
                return _realizedCoveragePercentage;
            }
            set
            {
                GlobalState gs = GlobalState.ForAuto("RGN_D_CHG");
                ExecutionOptions eo = ExecutionOptions.Current;

                // An unchanged value neither traces nor sets the flag, so repeated assignments of
                // the same percentage are silent.
                if (_realizedCoveragePercentage != value)
                {
                    if(_realizedCoveragePercentageSet)
                        DraritixTrace.WriteLine(gs, eo, $"Last realized coverage percentage is {_realizedCoveragePercentage}, setting new value {value}.", "Trace");
                    else
                        DraritixTrace.WriteLine(gs, eo, $"Setting new last realized coverage percentage to {value}.", "Trace");

                    _realizedCoveragePercentage = value;
                    _realizedCoveragePercentageSet = true;
                }
            }
        }

        private int _billableCoveragePercentage = 0;

        private bool _billableCoveragePercentageSet = false;

        public int BillableCoveragePercentage
        {
            get
            {
                return _billableCoveragePercentage;
            }
            set
            {
                GlobalState gs = GlobalState.ForAuto("RGN_E_CHG");
                ExecutionOptions eo = ExecutionOptions.Current;

                if (_billableCoveragePercentage != value)
                {
                    if(_billableCoveragePercentageSet)
                        DraritixTrace.WriteLine(gs, eo, $"Last billable coverage percentage is {_billableCoveragePercentage}, setting new value {value}.", "Trace");
                    else
                        DraritixTrace.WriteLine(gs, eo, $"Setting new last billable coverage percentage to {value}.", "Trace");

                    _billableCoveragePercentage = value;
                    _billableCoveragePercentageSet = true;
                }
            }
        }

        /// <summary>
        /// Third input to HighestCoveragePercentage; this one exists only on ReadGovernor and not
        /// on AccountReadGovernor.
        /// </summary>
        private int _billableMaximumCoveragePercentage = 0;

        private bool _billableMaximumCoveragePercentageSet = false;

        public int BillableMaximumCoveragePercentage
        {
            get
            {
                return _billableMaximumCoveragePercentage;
            }
            set
            {
                GlobalState gs = GlobalState.ForAuto("RGN_Q_CHG");
                ExecutionOptions eo = ExecutionOptions.Current;

                // Same no-change guard as the other setters, with the comparison written the other
                // way round; the effect is identical.
                if (value != _billableMaximumCoveragePercentage)
                {
                    if(_billableMaximumCoveragePercentageSet)
                        DraritixTrace.WriteLine(gs, eo, $"Last billable maximum coverage percentage is {_billableMaximumCoveragePercentage}, setting new value {value}.", "Trace");
                    else
                        DraritixTrace.WriteLine(gs, eo, $"Setting new last billable maximum coverage percentage to {value}.", "Trace");

                    _billableMaximumCoveragePercentage = value;
                    _billableMaximumCoveragePercentageSet = true;
                }
            }
        }

        /// <summary>
        /// Returns the largest of the three percentages. Example: realized 40, billable 65 and
        /// maximum 88 give 88. Values are not clamped, so with all three negative the result is the
        /// largest negative value, which falls into the 0 band.
        /// </summary>
        public int HighestCoveragePercentage
        {
            get
            {
                int v = RealizedCoveragePercentage;

                if(BillableCoveragePercentage > v)
                {
                    v = BillableCoveragePercentage;
                }

                if(BillableMaximumCoveragePercentage > v)
                {
                    v = BillableMaximumCoveragePercentage;
                }
                
                return v;
            }
        }

        /// <summary>
        /// Gets the time to sleep based on the highest coverage percentage.
        /// </summary>
        /// <returns>Sleeping time in milliseconds.</returns>
        public int GetSleepMilliSeconds(GlobalState gs, ExecutionOptions eo)
        {
            // Read once so that every band test below compares the same value, even though the
            // getter recomputes the maximum on each access.
            int c = HighestCoveragePercentage;
            int v;

            // Only the top band uses >=, while every lower band uses strict >, so a value exactly
            // on a boundary drops to the next band down: 95 gives 300000, 91 gives 72000, 90 gives
            // 20000, 80 gives 5000, and 20 gives 0.
            if(c >= 95)
            {
                v = 5 * 60000;
            }
            else if (c > 90)
            {
                v = 72000;
            }
            else if (c > 80)
            {
                v = 20000;
            }
            else if (c > 70)
            {
                v = 5000;
            }
            else if (c > 50)
            {
                v = 2000;
            }
            else if (c > 40)
            {
                v = 1000;
            }
            else if (c > 30)
            {
                v = 500;
            }
            else if (c > 20)
            {
                v = 250;
            }
            else
            {
                v = 0;
            }

            return v;
        }
    }

    /// <summary>
    /// The read governor summary per account.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    class AccountReadGovernor
    {
        /// <summary>
        /// Account ID.
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// Starts at 0 like the billable value, so a new account sleeps 0 until a percentage of 25
        /// or more arrives.
        /// </summary>
        private int _realizedCoveragePercentage = 0;

        private bool _realizedCoveragePercentageSet = false;

        public int RealizedCoveragePercentage
        {
            get
            {
                return _realizedCoveragePercentage;
            }
            set
            {
                GlobalState gs = GlobalState.ForAuto("JGN_X_CHG");
                ExecutionOptions eo = ExecutionOptions.Current;

                // The guard skips equal values, so the cache's refresh on every lookup traces only
                // real changes.
                if (_realizedCoveragePercentage != value)
                {
                    if(_realizedCoveragePercentageSet)
                        DraritixTrace.WriteLine(gs, eo, $"Last realized coverage percentage is {_realizedCoveragePercentage}, setting new value {value}.", "Trace");
                    else
                        DraritixTrace.WriteLine(gs, eo, $"Setting new last realized coverage percentage to {value}.", "Trace");

                    _realizedCoveragePercentage = value;
                    _realizedCoveragePercentageSet = true;
                }
            }
        }

        private int _billableCoveragePercentage = 0;

        private bool _billableCoveragePercentageSet = false;

        public int BillableCoveragePercentage
        {
            get
            {
                return _billableCoveragePercentage;
            }
            set
            {
                GlobalState gs = GlobalState.ForAuto("NGN_D_CHG");
                ExecutionOptions eo = ExecutionOptions.Current;

                if (_billableCoveragePercentage != value)
                {
                    if(_billableCoveragePercentageSet)
                        DraritixTrace.WriteLine(gs, eo, $"Last billable coverage percentage is {_billableCoveragePercentage}, setting new value {value}.", "Trace");
                    else
                        DraritixTrace.WriteLine(gs, eo, $"Setting new last billable coverage percentage to {value}.", "Trace");

                    _billableCoveragePercentage = value;
                    _billableCoveragePercentageSet = true;
                }
            }
        }

        /// <summary>
        /// Max of realized and billable only; on a tie billable is returned, which is the same
        /// number. No maximum percentage takes part here.
        /// </summary>
        public int HighestCoveragePercentage
        {
            get
            {
                if (RealizedCoveragePercentage > BillableCoveragePercentage)
                    return RealizedCoveragePercentage;
                else
                    return BillableCoveragePercentage;
            }
        }

        /// <summary>
        /// Gets the time to sleep based on the highest coverage percentage.
        /// </summary>
        /// <returns>Sleeping time in milliseconds.</returns>
        public int GetSleepMilliSeconds(GlobalState gs, ExecutionOptions eo)
        {
            int c = HighestCoveragePercentage;
            int v;

            // Every band uses >=, so boundary values stay in the higher band: 95 gives 300000, 90
            // gives 120000, 80 gives 20000, 25 gives 1000, and 24 gives 0.
            if(c >= 95)
            {
                v = 5 * 60000;
                // The chosen sleep is traced only in the three bands from 80 upward; lower bands
                // return without tracing.
                DraritixTrace.WriteLine(gs, eo, $"System realized {c}; using sleeping time {v}.", "Trace");

            }
            else if (c >= 90)
            {
                v = 2 * 60000;
                DraritixTrace.WriteLine(gs, eo, $"System realized {c}; using sleeping time {v}.", "Trace");
            }
            else if (c >= 80)
            {
                v = 20000;
                DraritixTrace.WriteLine(gs, eo, $"System realized {c}; using sleeping time {v}.", "Trace");
            }
            else if (c >= 70)
            {
                // No trace from here down, so short sleeps leave no record of the percentage that
                // chose them.
                v = 10000;
            }
            else if (c >= 50)
            {
                v = 5000;
            }
            else if (c >= 40)
            {
                v = 2000;
            }
            else if (c >= 25)
            {
                v = 1000;
            }
            else
            {
                v = 0;
            }

            return v;
        }
    }

    /// <summary>
    /// Cache for read governors per account.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    class AccountReadGovernorCache : IEnumerable
    {
         Dictionary<string, AccountReadGovernor> _dictionary = new Dictionary<string, AccountReadGovernor>();

         /// <summary>
         /// Each call overwrites both percentages, so the returned governor always reflects the
         /// arguments of the latest call for that account.
         /// </summary>
         internal AccountReadGovernor GetOrCreateGovernorData(GlobalState gs, ExecutionOptions eo, string accountId, int realizedPercentage, int billable)
         {
             AccountReadGovernor ds;

             // An existing entry is updated in place, so the same AccountReadGovernor object is
             // returned for an account on every call.
             if(_dictionary.TryGetValue(accountId, out ds))
             {
                 ds.RealizedCoveragePercentage = realizedPercentage;
                 ds.BillableCoveragePercentage = billable;
             }
             else
             {
                 ds = new AccountReadGovernor
                 {
                     AccountId = accountId,
                 };

                // Set after construction through the setters so the first values for a new account
                // are traced; both stay 0 and untraced if the inputs are 0.
                ds.RealizedCoveragePercentage = realizedPercentage;
                ds.BillableCoveragePercentage = billable;
                 
                 // Keyed by the exact accountId string; a null ID makes TryGetValue throw
                 // ArgumentNullException before this line is reached.
                 _dictionary[accountId] = ds;
             }
                 
             return ds;
         }

        /// <summary>
        /// Yields the cached governors in dictionary order, with no sorting by account or by
        /// coverage.
        /// </summary>
        public IEnumerator<AccountReadGovernor> GetEnumerator() => _dictionary.Select(x => x.Value).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _dictionary.Select(x => x.Value).GetEnumerator();
    }
}
