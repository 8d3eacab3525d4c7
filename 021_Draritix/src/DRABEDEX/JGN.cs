/*
 * Keeps one QueryGovernor per account ID and turns that account's latest billable coverage
 * percentage into a wait value. A caller passes the account ID and the current percentage to
 * QueryGovernorCache.GetOrCreateGovernorData, which creates or updates the governor, and then
 * calls GetSpinTicks on the governor it returns. The percentage setter writes a trace line only
 * when the value really changes. The cache can be enumerated to visit every governor it holds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;

namespace DRABEDEX
{
    /// <summary>
    /// The query governor for a single account.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    class QueryGovernor  
    {
        public string AccountId { get; set; }

        /// <summary>
        /// Starts at 0, so a governor whose percentage was never assigned falls into the lowest
        /// band and GetSpinTicks returns 0.
        /// </summary>
        private int _billableCoveragePercentage = 0;

        /// <summary>
        /// Only chooses between the "first value" and the "changed value" trace messages; it stays
        /// false if 0 is assigned first, because an equal value skips the setter body.
        /// </summary>
        private bool _billableCoveragePercentageSet = false;

        public int BillableCoveragePercentage
        {
            get
            {
                return _billableCoveragePercentage;
            }
            set
            {
                GlobalState gs = GlobalState.ForAuto("JGN_X_CHG");
                ExecutionOptions eo = ExecutionOptions.Current;

                // Assigning the value already held does nothing, not even tracing, so the cache
                // can reassign on every lookup without flooding the trace.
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
        /// Gets the waiting time based on the billable coverage percentage.
        /// </summary>
        /// <returns>Waiting time.</returns>
        public int GetSpinTicks(GlobalState gs, ExecutionOptions eo)
        {
            int v;

            // Bands are tested from the highest down and the first match wins. Example: 85 fails
            // the 95 and 90 tests, matches 80 and returns 60000. 24 matches none and returns 0.
            // Both 95 and above and 90 to 94 give 300000.
            if(BillableCoveragePercentage >= 95)
            {
                v = 5 * 60000;
            }
            else if (BillableCoveragePercentage >= 90)
            {
                v = 5 * 60000;
            }
            else if (BillableCoveragePercentage >= 80)
            {
                v = 60000;
            }
            else if (BillableCoveragePercentage >= 70)
            {
                v = 30000;
            }
            else if (BillableCoveragePercentage >= 50)
            {
                v = 10000;
            }
            else if (BillableCoveragePercentage >= 40)
            {
                v = 5000;
            }
            else if (BillableCoveragePercentage >= 25)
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
    /// Cache for query governors per account.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    class QueryGovernorCache : IEnumerable
    {
         private Dictionary<string, QueryGovernor> _dictionary = new Dictionary<string, QueryGovernor>();

         internal QueryGovernor GetOrCreateGovernorData(GlobalState gs, ExecutionOptions eo, string accountId, int billable)
         {
             QueryGovernor ds;

             // An existing governor keeps its identity, and only its percentage is overwritten, so
             // any caller holding the returned object sees the update.
             if(_dictionary.TryGetValue(accountId, out ds))
             {
                 ds.BillableCoveragePercentage = billable;
             }
             else
             {
                 ds = new QueryGovernor
                 {
                     AccountId = accountId,
                 };

                 // Assigned after construction, through the setter, so that the first nonzero
                 // value for a new account is traced.
                 ds.BillableCoveragePercentage = billable;
                 
                 // The dictionary is keyed by the exact accountId string, and a null key makes
                 // TryGetValue throw ArgumentNullException before this point is reached.
                 _dictionary[accountId] = ds;
             }

             return ds;
         }

        /// <summary>
        /// Yields the stored governors in dictionary order, which is not tied to the order of
        /// insertion or to the account ID.
        /// </summary>
        public IEnumerator<QueryGovernor> GetEnumerator() => _dictionary.Select(x => x.Value).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _dictionary.Select(x => x.Value).GetEnumerator();
    }
}
