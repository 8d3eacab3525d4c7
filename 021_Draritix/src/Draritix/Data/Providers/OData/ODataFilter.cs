using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Filter entry.
    /// </summary>
    public class ODataFilter
    {
        /// <summary>
        /// URL-encoded space.
        /// </summary>
        public const string UrlEncodedSpace = "%20";

        /// <summary>
        /// Additional length for 'and'/'or'.
        /// </summary>
        private static readonly int _SquareProbabilityAdditionAndLength = "and".Length + UrlEncodedSpace.Length + UrlEncodedSpace.Length;
        /// <summary>
        /// Additional length for 'and'/'or'.
        /// </summary>
        private static readonly int _SquareProbabilityAdditionOrLength = "or".Length + UrlEncodedSpace.Length + UrlEncodedSpace.Length;
        /// <summary>
        /// Additional length for 'and'/'or'.
        /// </summary>
        private static readonly int _SquareProbabilityAdditionLength = Math.Max(_SquareProbabilityAdditionAndLength, _SquareProbabilityAdditionOrLength);

        /// <summary>
        /// Child filters.
        /// </summary>
        private ODataFilterCollection _childFilters;
        /// <summary>
        /// Filter text.
        /// </summary>
        private string _filterText;
        /// <summary>
        /// Total length of all filters that are not a child collection.
        /// </summary>
        private int _totalFilterLength;

        /// <summary>
        /// Optional field name which is filter.
        /// </summary>
        private string _filterFieldName;
        /// <summary>
        /// Optional value text which is filtered on.
        /// </summary>
        private string _filterValueText;

        /// <summary>
        /// In list for field name.
        /// </summary>
        private string _inListFieldName;
        /// <summary>
        /// in list values.
        /// </summary>
        private List<string> _inListValues;

        /// <summary>
        /// Logical operator: AND; OR.
        /// </summary>
        private LogicalOperator _logicalOperator;

        /// <summary>
        /// Probability of occurrence.
        /// </summary>
        private decimal? _probability;

        /// <summary>
        /// Child filters.
        /// </summary>
        public ODataFilterCollection ChildFilters
        {
            get => _childFilters;
            set => _childFilters = value;
        }

        /// <summary>
        /// Filter text.
        /// </summary>
        public string FilterText
        {
            get => _filterText;
            set => _filterText = value;
        }

        /// <summary>
        /// Total length of all filters that are not a child collection.
        /// </summary>
        public int TotalFilterLength
        {
            get => _totalFilterLength;
            set => _totalFilterLength = value;
        }

        /// <summary>
        /// Optional field name which is filter.
        /// </summary>
        public string FilterFieldName
        {
            get => _filterFieldName;
            set => _filterFieldName = value;
        }

        /// <summary>
        /// Optional value text which is filtered on.
        /// </summary>
        public string FilterValueText
        {
            get => _filterValueText;
            set => _filterValueText = value;
        }

        /// <summary>
        /// In list for field name.
        /// </summary>
        public string InListFieldName
        {
            get => _inListFieldName;
            set => _inListFieldName = value;
        }

        /// <summary>
        /// In list text.
        /// </summary>
        public List<string> InListValueTexts
        {
            get => _inListValues;
            set => _inListValues = value;
        }

        /// <summary>
        /// Logical operator: AND; OR.
        /// </summary>
        public LogicalOperator LogicalOperator
        {
            get => _logicalOperator;
            set => _logicalOperator = value;
        }

        /// <summary>
        /// Probability of occurrence.
        /// </summary>
        public decimal? Probability
        {
            get => _probability;
            set => _probability = value;
        }

        /// <summary>
        /// Probability per character in the URL.
        /// </summary>
        public decimal? ProbabilityPerCharacterInUrl
        {
            // Zero length returns 0 instead of dividing by zero. A null Probability gives null.
            // Example: probability 0.5 over length 25 gives 0.02.
            get => TotalFilterLength == 0 ? 0 : (Probability / TotalFilterLength);
        }

        /// <summary>
        /// All filter entries combined.
        /// </summary>
        public IEnumerable<ODataFilter> AllFilters
        {
            get
            {
                // Flattens the tree to leaves. A node with children yields only its descendants,
                // never itself.
                if (ChildFilters != null)
                {
                    foreach (var filter in ChildFilters.AllFilters)
                    {
                        yield return filter;
                    }
                }
                else
                {
                    yield return this;
                }
            }
        }

        /// <summary>
        /// Length of URL text with operator extra length.
        /// </summary>
        internal static int TotalLengthOperatorByString(string text)
        {
            return TotalLengthOperatorByLength(text?.Length ?? 0);
        }

        /// <summary>
        /// Length of URL text with operator extra length.
        /// </summary>
        internal static int TotalLengthOperatorByLength(int length)
        {
            // Adds room for the widest joining operator, "%20and%20" = 9 characters ("%20or%20" is
            // 8). Example: 20 gives 29. Zero stays zero, so an empty filter adds no operator.
            return length == 0 ? 0 : length + _SquareProbabilityAdditionLength;
        }

        /// <summary>
        /// Sets the total length.
        /// </summary>
        internal void DetermineFilterTotalLength(GlobalState owner, ExecutionOptions executionOptions)
        {
            decimal? probability;
            int length;

            // Filter text takes precedence over child filters. A node with both is measured by its
            // text alone.
            if (!string.IsNullOrEmpty(FilterText))
            {
                length = FilterText.Length;
                probability = Probability;
            }
            else if (ChildFilters != null)
            {
                // Children must be measured first, because the sum below reads their
                // TotalFilterLength.
                ChildFilters.CalculateLengthAndProbability(owner, executionOptions);
                length = ChildFilters.Sum(child => child.TotalFilterLength);
                // For a node with children, its own Probability is replaced by the combined
                // probability of the children.
                probability = ODataFilter.DetermineCollectionProbability(ChildFilters);
            }
            else
            {
                length = 0;
                probability = Probability;
            }

            // Each nesting level adds its own operator length. Example: children of 29 and 19 give
            // 48 + 9 = 57.
            if (length > 0)
            {
                length += _SquareProbabilityAdditionLength;
            }

            TotalFilterLength = length;
            Probability = probability;
        }

        public override string ToString()
        {
            var result = new StringBuilder(128);

            // The operator is printed even for the first entry, where it does not join anything.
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

        /// <summary>
        /// Probability for a filter collection.
        /// </summary>
        internal static decimal DetermineCollectionProbability(List<ODataFilter> childFilters)
        {
            // Children are combined strictly left to right with no precedence. The first child
            // with a value seeds the result and its operator is ignored. Children without a
            // probability are skipped. If no child has one, the result is 1.
            bool isFirst = true;

            decimal probability = 1;
            foreach (
                var child in childFilters)
            {
                if (!child.Probability.HasValue)
                {
                    continue;
                }

                var probabilityChild = child.Probability.Value;

                if (isFirst)
                {
                    isFirst = false;
                    probability = probabilityChild;
                    continue;
                }

                if (child.LogicalOperator == LogicalOperator.And)
                {
                    probability *= probabilityChild;
                }
                else
                {
                    // Any operator other than And adds. Nothing clamps the result: Or of 0.7 and
                    // 0.6 gives 1.3. Example of mixing: 0.5, And 0.4, Or 0.1 gives 0.5 × 0.4 + 0.1
                    // = 0.3.
                    probability += probabilityChild;
                }
            }

            return probability;
        }
    }
}
