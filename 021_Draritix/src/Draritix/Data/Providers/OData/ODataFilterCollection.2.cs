/*
 * Holds one parenthesised group of OData filters and prepares it for the request URL.
 * `ComputeFilterLengthAndProbability` and `ODataFilter.ComputeFilterLengthAndProbability` call
 * each other, so the work runs bottom-up through the tree. Each level adds up the URL lengths of
 * its children, combines their match probabilities, and, where every filter in a group is joined
 * by the same operator, reorders the group so that the least likely filter comes first.
 * `SimplifyODataFilters` flattens the tree beforehand. It unwraps single-child sets and merges
 * neighbouring sets that use the same operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Collection of filters.
    /// </summary>
    public class ODataFilterCollection
    : List<ODataFilter>
    {
        // Opening and closing parenthesis.
        private static readonly int parenthesesLength = "()".Length;

        /// <summary>
        /// These fields back the properties. `ComputeFilterLengthAndProbability` sets them, and
        /// until it runs they keep their defaults of 0 and null.
        /// </summary>
        private int totalFilterLength;
        private decimal? probability;

        /// <summary>
        /// Instantiates a collection of filters.
        /// </summary>
        public ODataFilterCollection()
        {
        }

        /// <summary>
        /// Instantiates a collection of filters.
        /// </summary>
        public ODataFilterCollection(int capacity)
        : base(capacity)
        {
        }

        /// <summary>
        /// Total length of filter URL.
        /// </summary>
        public int TotalFilterLength
        {
            get { return totalFilterLength; }
            set { totalFilterLength = value; }
        }

        /// <summary>
        /// Estimated probability of getting a match on this filter and sub-filters.
        /// </summary>
        public decimal? Probability
        {
            get
            {
                return probability;
            }

            set
            {
                // Clamps the value to the range 0 to 1, because `CombineProbability` adds the
                // probabilities of OR filters and the sum can go past 1. For example, 1.3 becomes
                // 1 and -0.2 becomes 0. Null stays null, because comparisons with null are false.
                probability =
                    value < decimal.Zero
                        ? (decimal?)decimal.Zero
                        : value > 1m
                            ? 1m
                            : value;
            }
        }

        /// <summary>
        /// All filters including the filter in this object as if the set was flattened.
        /// </summary>
        public IEnumerable<ODataFilter> AllFilters
        {
            get
            {
                // Flattens depth-first: each filter comes first, followed by all of its
                // descendants.
                return
                    this
                        .SelectMany(z => z.AllFilters);
            }
        }

        internal void ComputeFilterLengthAndProbability(GlobalState owner, ExecutionOptions executionOptions)
        {
            foreach (var filter in this)
            {
                // The children are computed first, because the sum and the combined probability
                // below read the values they store.
                filter.ComputeFilterLengthAndProbability(owner, executionOptions);
            }

            // Each child's length already includes the longest operator plus the two encoded
            // spaces (3 + 3 + 3 = 9), and 2 more is added here for the parentheses. For example,
            // filter texts of 10 and 12 characters give 19 + 21 + 2 = 42.
            TotalFilterLength =
                this
                    .Sum(z => z.TotalFilterLength)
                + parenthesesLength;

            var localProbability =
                ODataFilter.CombineProbability(this);

            Probability = localProbability;

            string route;

            // With zero or one filter there is nothing to reorder.
            if (Count < 2)
            {
                route = "itgenoda737-NOP";
            }
            else if (this.Skip(1).All(z => z.LogicalOperator == LogicalOperator.And))
            {
                // The first filter's operator is overwritten so that, whichever filter ends up
                // first after sorting, every filter carries the group's single operator.
                this[0].LogicalOperator = LogicalOperator.And;

                // Sorting by the inverse of the probability, largest first, puts the least likely
                // filters first. For example, probability 0.1 gives 10 and 0.5 gives 2, so the 0.1
                // filter comes first.
                var logicalCasesAndOrderedByLogicalProbability =
                    this
                        .OrderByDescending(z => LogicalProbability(z))
                        .ToList()
                        ;

                // `ToList` has already copied the sorted order, so clearing the list does not
                // empty the sequence that is being added back.
                Clear();
                AddRange(logicalCasesAndOrderedByLogicalProbability);

                route = "itgenoda738-ALL-AND";
            }
            else if (this.Skip(1).All(z => z.LogicalOperator == LogicalOperator.Or))
            {
                this[0].LogicalOperator = LogicalOperator.Or;

                var logicalCasesAndOrderedByLogicalProbability =
                    this
                        .OrderByDescending(z => LogicalProbability(z))
                        .ToList()
                        ;

                Clear();
                AddRange(logicalCasesAndOrderedByLogicalProbability);

                route = "itgenoda739-ALL-OR";
            }
            else
            {
                // When AND and OR are mixed, the order is left unchanged.
                route = "itgenoda740-UNSUP";
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Total filter length for {Count:N0} elements is {TotalFilterLength:N0} with probability {Probability:N10} through route '{route}'.", "itgenoda736");
        }

        private decimal LogicalProbability(ODataFilter filter)
        {
            // A missing or zero probability gives 1, so such a filter ranks the same as one that
            // always matches and is placed last.
            if (filter.Probability.HasValue)
            {
                var probability = filter.Probability.Value;

                if (probability > decimal.Zero)
                {
                    return decimal.One / probability;
                }
                else
                {
                    return decimal.One;
                }
            }
            else
            {
                return decimal.One;
            }
        }

        /// <summary>
        /// Makes the set as simple as possible by merging same logical operator filter sets in ancestors.
        /// </summary>
        public void SimplifyODataFilters(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Nothing is done for an empty collection.
            if (AllFilters.Any())
            {
                for (int i = 0; i < Count; i++)
                {
                    var filter = this[i];

                    // A filter whose only child uses the same operator is replaced in the list by
                    // that child, which removes one level of nesting.
                    if (filter.ChildFilters != null && filter.ChildFilters.Count == 1 && filter.LogicalOperator == filter.ChildFilters[0].LogicalOperator)
                    {
                        filter = filter.ChildFilters[0];
                        this[i] = filter;
                    }

                    var childFilters = filter.ChildFilters;

                    if (childFilters != null)
                    {
                        // The nested sets are simplified in place before this level is merged.
                        childFilters.SimplifyODataFilters(owner, executionOptions);

                        if (!ReferenceEquals(filter.ChildFilters, childFilters))
                        {
                            filter.ChildFilters = childFilters;
                        }
                    }
                }

                if (Count > 1)
                {
                    // Merging is tried only when at least one sibling has children of its own.
                    var hasSubFilters =
                        this
                            .Any(z => z.ChildFilters != null)
                            ;

                    if (hasSubFilters)
                    {
                        // Merge when logical operator different between previous and this, and different between this and next.
                        var sequenceLogicalOperator = new List<ODataFilter>(Count);

                        var changed = false;
                        var previousMerged = false;

                        for (int i = 1; i < Count; i++)
                        {
                            var previousFilter = this[i - 1];
                            var thisFilter = this[i];
                            bool isFirst = i == 1;

                            // Because `CombiningLogicalOperator` returns the previous filter's
                            // operator whenever i is greater than 1, this branch is entered only
                            // for the first pair. Later pairs take the `previousMerged` path.
                            var targetLogicalOperator = CombiningLogicalOperator(previousFilter, thisFilter, isFirst);

                            bool merged = false;

                            if (isFirst || previousFilter.LogicalOperator != targetLogicalOperator)
                            {
                                // The previous filter can absorb another set only if it has
                                // children that are all joined by the target operator after the
                                // first one.
                                if (previousFilter.ChildFilters == null ||
                                    previousFilter.ChildFilters.Skip(1).Any(z => z.LogicalOperator != targetLogicalOperator)
                                )
                                {
                                    sequenceLogicalOperator.Add(previousFilter);
                                }
                                else
                                {
                                    // The current filter must itself be joined by the target
                                    // operator, and its children must all use that operator too.
                                    if (thisFilter.LogicalOperator != targetLogicalOperator
                                        ||
                                        thisFilter.ChildFilters == null
                                        ||
                                        thisFilter.ChildFilters.Skip(1).Any(z => z.LogicalOperator != targetLogicalOperator)
                                    )
                                    {
                                        sequenceLogicalOperator.Add(previousFilter);
                                    }
                                    else
                                    {
                                        // Merge both into one set.
                                        thisFilter.ChildFilters[0].LogicalOperator = targetLogicalOperator;
                                        // The current filter's children are appended to the
                                        // previous set. The current filter is then not added to
                                        // the new sequence, so it drops out.
                                        previousFilter.ChildFilters.AddRange(thisFilter.ChildFilters);
                                        sequenceLogicalOperator.Add(previousFilter);
                                        merged = true;
                                        changed = true;
                                    }
                                }
                            }
                            else if (!previousMerged)
                            {
                                // If the previous filter was absorbed in the last step, it is
                                // skipped here so that it does not appear twice.
                                sequenceLogicalOperator.Add(previousFilter);
                            }

                            // The last filter is added only if it was not merged, because
                            // otherwise it has already been absorbed.
                            if (!merged && Count - 1 == i)
                            {
                                sequenceLogicalOperator.Add(thisFilter);
                            }

                            previousMerged = merged;
                        }

                        // Replace with simplified nodeset.
                        if (changed)
                        {
                            // The list is rebuilt only when a merge happened, so a pass that
                            // changes nothing leaves the original order.
                            Clear();
                            AddRange(sequenceLogicalOperator);
                        }
                    }
                }
            }
        }

        [Obfuscation(Exclude = true, Feature = "Renaming")]

        #region Overrides of Object

        public override string ToString()
        {
            // Uses the flattened `AllFilters`, separated by commas inside one pair of parentheses.
            var result =
                new StringBuilder(256);

            result.Append("(");

            foreach (var filter in AllFilters)
            {
                result.AppendSeparated(filter.ToString(), ", ");
            }

            result.Append(")");

            return result.ToString();
        }

        #endregion

        internal static LogicalOperator CombiningLogicalOperator(ODataFilter previousFilter, ODataFilter thisFilter, bool isFirst)
        {
            // Preference order for the new set logical operator.
            if (isFirst)
            {
                // For the first pair, the second filter's operator is used, because that operator
                // is what joins the two filters.
                return thisFilter.LogicalOperator;
            }

            return previousFilter.LogicalOperator;
        }
    }
}
