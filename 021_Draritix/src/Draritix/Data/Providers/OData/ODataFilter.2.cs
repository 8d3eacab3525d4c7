using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Filter or filter set.
    /// </summary>
    public class ODataFilter
    {
        // '%20' is not required by OData.
        //
        // httpclient (https://github.com/dotnet/runtime/issues/29777) does not accept unencoded spaces. This is a limitation in .NET.
        public const string UrlEncodedSpace = "%20";

        /// <summary>
        /// Each operator is counted with an encoded space on both sides. "and" gives 3 + 3 + 3 = 9
        /// and "or" gives 2 + 3 + 3 = 8.
        /// </summary>
        private static readonly int _lengthAndOperator = "and".Length + UrlEncodedSpace.Length + UrlEncodedSpace.Length;
        private static readonly int _lengthOrOperator = "or".Length + UrlEncodedSpace.Length + UrlEncodedSpace.Length;

        /// <summary>
        /// The larger of the two, 9, is added to every non-empty filter, so the estimate holds
        /// whichever operator joins it.
        /// </summary>
        private static readonly int _maximumOperatorLength = Math.Max(_lengthAndOperator, _lengthOrOperator);

        /// <summary>
        /// Child filters.
        /// </summary>
        public ODataFilterCollection ChildFilters
        {
            get;
            set;
        }

        /// <summary>
        /// Filter text.
        /// </summary>
        public string FilterText
        {
            get;
            set;
        }

        /// <summary>
        /// Length of the filter in the URL, this is ChildFilters-length or FilterText-length.
        /// Length of the logical operator not included.
        /// </summary>
        public int TotalFilterLength
        {
            get;
            set;
        }

        /// <summary>
        /// All filters including the filter in this object as if the set was flattened.
        /// </summary>
        public IEnumerable<ODataFilter> AllFilters
        {
            get
            {
                // Pre-order: this filter first, then each descendant depth-first. The sequence is
                // rebuilt lazily on every enumeration.
                yield return this;

                if (ChildFilters != null)
                {
                    foreach (var childFilter in ChildFilters.AllFilters)
                    {
                        yield return childFilter;
                    }
                }
            }
        }

        public LogicalOperator LogicalOperator
        {
            get;
            set;
        }

        /// <summary>
        /// Estimated probability of getting a match on this filter and sub-filters.
        /// </summary>
        public decimal? Probability
        {
            get;
            set;
        }

        /// <summary>
        /// Estimated probability of getting a match per character of the filter in the URL.
        /// </summary>
        public decimal? ProbabilityPerCharacterInUrl
        {
            get
            {
                // Zero length returns 0 instead of dividing by zero. A null Probability with a
                // non-zero length gives null.
                if (TotalFilterLength == 0)
                {
                    return decimal.Zero;
                }

                return Probability / (decimal)TotalFilterLength;
            }
        }

        internal void ComputeFilterLengthAndProbability(GlobalState owner, ExecutionOptions executionOptions)
        {
            int localFilterLength;
            decimal? localProbability;

            // Filter text takes precedence over child filters when both are present.
            if (!string.IsNullOrEmpty(FilterText))
            {
                localFilterLength = FilterText.Length;
                localProbability = Probability;
            }
            else if (ChildFilters != null)
            {
                // Children are computed first so their lengths and probabilities are current
                // before they are summed. This call also reorders the child set.
                ChildFilters.ComputeFilterLengthAndProbability(owner, executionOptions);

                localFilterLength =
                    ChildFilters
                        .Sum(z => z.TotalFilterLength);

                localProbability =
                    CombineProbability(ChildFilters);
            }
            else
            {
                // With no text and no children, the length stays 0 with no operator allowance, and
                // Probability is kept as it was set.
                localFilterLength = 0;
                localProbability = Probability;
            }

            // Example: a filter text of length 11 gives 11 + 9 = 20.
            if (localFilterLength > 0)
            {
                localFilterLength += _maximumOperatorLength;
            }

            TotalFilterLength = localFilterLength;
            Probability = localProbability;
        }

        [Obfuscation(Exclude = true, Feature = "Renaming")]

        #region Overrides of Object

        public override string ToString()
        {
            var result =
                new StringBuilder(128);

            result.Append(LogicalOperator);
            result.Append(" ");

            if (!string.IsNullOrEmpty(FilterText))
            {
                result.Append(FilterText);
            }
            else
            {
                result.AppendSeparated(" <", ", plus");
                result.Append(ChildFilters?.ToString());
                result.Append(">");
            }

            return result.ToString();
        }

        #endregion

        /// <summary>
        /// Combines the probabilities of the filters using their logical operators.
        /// </summary>
        internal static decimal CombineProbability(List<ODataFilter> filters)
        {
            // Filters without a probability are skipped, and if none has one the result is 1. The
            // first filter with a value is taken as is, whatever its operator.
            bool isFirst = true;
            decimal combinedProbability = decimal.One;

            // Evaluated left to right without precedence. For example, 0.5, And 0.4, Or 0.1 gives
            // 0.5 × 0.4 + 0.1 = 0.3. Only And multiplies; every other operator adds, so the result
            // can exceed 1.
            foreach (var filter in filters)
            {
                if (filter.Probability.HasValue)
                {
                    var filterProbability = filter.Probability.Value;

                    if (isFirst)
                    {
                        isFirst = false;
                        combinedProbability = filterProbability;
                    }
                    else if (filter.LogicalOperator == LogicalOperator.And)
                    {
                        combinedProbability *= filterProbability;
                    }
                    else
                    {
                        combinedProbability += filterProbability;
                    }
                }
            }

            return combinedProbability;
        }
    }
}
