using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
 
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// OData filter collection.
/// </summary>
public class ODataFilterCollection: List<ODataFilter>
{

    #region Constructors.
        
    /// <summary>
    /// Constructs an collection of filters.
    /// </summary>
    public ODataFilterCollection(): base()
    {
    }

    /// <summary>
    /// Constructs an collection of filters.
    /// </summary>
    public ODataFilterCollection(int capacity): base(capacity)
    {
    }

    #endregion
    
    private int filtersTotalLength;
    /// <summary>
    /// Expected total length of all filters in this collection.
    /// </summary>
    public int TotalFilterLength
    {
        get => filtersTotalLength; 
        set => filtersTotalLength = value;
    }

    private decimal? probability;
    /// <summary>
    /// Chance for a value satisfying these filters. 0 .. 1.
    /// </summary>
    public decimal? Probability
    {
        get => probability; 
        // Values are clamped to 0 .. 1. Null stays null, since GetValueOrDefault yields 0 for it.
        set => probability = 
                  value.GetValueOrDefault() < 0
                      ? 0
                      : (value.GetValueOrDefault() > 1 ? 1 : value);
    }
    
    /// <summary>
    /// Recursive, flattened view of this filter with all children.
    /// </summary>
    public IEnumerable<ODataFilter> AllFilters
    {
        get
        {
            return this.SelectMany(
                l => l.AllFilters);
        }
    }

    /// <summary>
    /// Calculates the total filter length and the probability of match, and orders
    /// the filters when all use the same logical operator.
    /// </summary>
    internal void CalculateLengthAndProbability(
       GlobalState owner, ExecutionOptions executionOptions)
    {
        var probabilityOfMatch = 0M;
        foreach(var filter in this)
        {
            filter.DetermineFilterTotalLength(owner, executionOptions);
        }

        // BracketsLength adds 2 for the enclosing pair. Example: filters of lengths 10 and 12 give
        // 24.
        TotalFilterLength = this.Sum(i => i.TotalFilterLength) + BracketsLength;

        probabilityOfMatch = ODataFilter.DetermineCollectionProbability(this);
        Probability = probabilityOfMatch;

        string route;
        if (Count < 2)
        {
            route = "itgenoda737-NOP";
        }
        else if (this.Skip(1).All(o => 
                    o.LogicalOperator == LogicalOperator.And))
        {
            // Before sorting, every entry but the first already carries AND. Setting the first one
            // too keeps each entry correct wherever the sort moves it, since the operator of
            // whichever entry ends up first is not used for joining, as in GetStructuralText.
            this[0].LogicalOperator = LogicalOperator.And;

            // Sorts by ascending probability, so the most selective filter comes first. Null or
            // non-positive probabilities count as 1 and go last. Example: 0.5, 0.1 and null end up
            // as 0.1, 0.5, null. List.Sort is not stable, so entries of equal probability may
            // swap.
            this.Sort(this.CompareForAnd);
            route = "itgenoda738-ALL-AND";
        }
        else if (this.Skip(1).All(p => 
                    p.LogicalOperator == LogicalOperator.Or))
        {
            this[0].LogicalOperator = LogicalOperator.Or;

            // Gives the same order as for AND, since CompareForOr compares exactly like
            // CompareForAnd.
            this.Sort(this.CompareForOr);
            route = "itgenoda739-ALL-OR";
        }
        else
        {
            route = "itgenoda740-UNSUP";
        }
        
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Total filter length for {Count:N0} elements is {TotalFilterLength:N0} with probability {Probability:N10} through route '{route}'.",
            "itgenoda736",
            LoggingLevel.Debug,
            sysParamTotalFilterLength: TotalFilterLength);
    }

    /// <summary>
    /// Calculate 1/probability with guarding for zero and below.
    /// </summary>
    private decimal GetInverseProbability(ODataFilter filter)
    {
        if (filter.Probability.HasValue)
        {
            decimal filterProbability = filter.Probability.Value;
            if (filterProbability > 0)
            {
                // Example: probability 0.25 gives 4.
                return 1 / filterProbability;
            }
            else
            {
                // Zero or below ranks like a certain match instead of dividing by zero.
                return 1;
            }
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// All child filter this collection has the specified logical operator.
    /// </summary>
    private bool HasLogicalOperatorEverywhere (
        LogicalOperator logicalOperator)
    {
        var expectedOperator = logicalOperator;
        // The first entry is skipped because its operator does not join it to a colleague. An
        // empty or one-entry collection yields true.
        return this.Skip(1)
            .All(p => p.LogicalOperator == expectedOperator);
    }

    /// <summary>
    /// - 1 filters: null.
    /// - 2.. filters: (first filter operator if consistent) or null.
    /// </summary>
    private LogicalOperator? GetUniformLogicalOperator()
    {
        if (Count < 2) return null;

        // The second entry decides, since the operator of the first one is not used for joining.
        var secondOperator = this[1].LogicalOperator;
        return !HasLogicalOperatorEverywhere(secondOperator) ? null : secondOperator;
    }

    /// <summary>
    /// Text representation of a leaf filter and its full nested subtree, with every
    /// sub-filter wrapped in brackets and without the leading logical operator of the filter itself.
    /// </summary>
    private static string GetStructuralText(ODataFilter filter)
    {
        if (!string.IsNullOrEmpty(filter.FilterText)) return filter.FilterText;
        // A group without text and children gives the empty string, so all such entries count as
        // repeats of one another. Child order and operators are part of the text, so (a and b) and
        // (b and a) are not repeats.
        if (filter.ChildFilters == null) return string.Empty;

        var text = new StringBuilder(64);
        text.Append('(');
        var isFirst = true;
        foreach (var childFilter in filter.ChildFilters)
        {
            if (isFirst) isFirst = false;
            else text.Append(childFilter.LogicalOperator == LogicalOperator.And ? " and " : " or ");

            text.Append(GetStructuralText(childFilter));
        }

        text.Append(')');
        return text.ToString();
    }

    /// <summary>
    /// Lifts the children of nested <see cref="ODataFilter.ChildFilters"/> collections one
    /// level up whenever every direct colleague at this level shares the one logical operator,
    /// then removes structurally repeated entries from the collection.
    /// </summary>
    public void FlattenAndDeduplicateODataFilters(
            GlobalState owner,
            ExecutionOptions executionOptions)
    {
        foreach(var filter in this)
        {
            // Children are tidied first, so nested groups are already flat when lifted here.
            filter.ChildFilters?.FlattenAndDeduplicateODataFilters(owner, executionOptions);
        }

        var uniformOperator = GetUniformLogicalOperator();
        // Mixed AND and OR at this level keep their grouping, because lifting would change
        // precedence.
        if (Count > 1 && !uniformOperator.HasValue)
        {
            return;
        }

        var liftedFilters =
                 new List<ODataFilter>(Count);

        var splicedGroups = 0;
        foreach (var filter in this)
        {
            var childFilters = filter.ChildFilters;
            // A group is lifted only when its children use the same operator as this level, e.g. a
            // or (b or c) becomes a or b or c. With a single entry at this level, any group is
            // lifted and its children keep their operators.
            if (string.IsNullOrEmpty(filter.FilterText) &&
                childFilters is { Count: > 0 } &&
                (!uniformOperator.HasValue || childFilters.HasLogicalOperatorEverywhere(uniformOperator.Value)) &&
                childFilters is not null)
            {
                foreach (var childFilter in childFilters)
                {
                    // The first child of a group had an operator that was not used. In the middle
                    // of this level it now joins by the shared operator.
                    if (uniformOperator.HasValue) childFilter.LogicalOperator = uniformOperator.Value;
                    liftedFilters.Add(childFilter);
                }

                splicedGroups++;
                continue;
            }

            liftedFilters.Add(filter);
        }

        var distinctFilters =
                 new List<ODataFilter>(liftedFilters.Count);
        var structuralTexts =
                 new HashSet<string>(StringComparer.Ordinal);
        // Repeats are dropped only when the entries share one operator.
        var hasOneOperator = liftedFilters.Skip(1).Select(p => p.LogicalOperator).Distinct().Count() < 2;
        foreach (var filter in liftedFilters)
        {
            // Keeps the first occurrence. Repeating a condition under one AND or one OR does not
            // change the result. Comparison is ordinal.
            if (hasOneOperator && !structuralTexts.Add(GetStructuralText(filter))) continue;
            distinctFilters.Add(filter);
        }

        var droppedFilters = liftedFilters.Count - distinctFilters.Count;
        // Nothing changed, so the list and the trace are left alone.
        if (splicedGroups == 0 && droppedFilters == 0) return;

        Clear();
        AddRange(distinctFilters);

        // Operators are aligned only when the remaining entry has children sharing one operator.
        // Otherwise they stay as they are.
        if (Count == 1)
        {
            var singleFilter = this[0];
            var singleChildFilters = singleFilter.ChildFilters;
            if (singleChildFilters is not null && singleChildFilters.GetUniformLogicalOperator() is { } singleOperator)
            {
                singleFilter.LogicalOperator = singleOperator;
                singleChildFilters[0].LogicalOperator = singleOperator;
            }
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Spliced {splicedGroups:N0} nested OData filter groups and dropped {droppedFilters:N0} repeated filters, leaving {Count:N0} filters.",
            "itgenoda861",
            LoggingLevel.Debug,
            sysParamTotalFilterLength: Count);
    }

    /// <summary>
    /// Returns the conjuncts of a leaf or of a group of plain filters joined by AND;
    /// null otherwise.
    /// </summary>
    private static List<ODataFilter>? GetConjuncts(ODataFilter filter)
    {
        if (!string.IsNullOrEmpty(filter.FilterText)) return [filter];

        var childFilters = filter.ChildFilters;
        if (childFilters is not { Count: > 0 }) return null;

        // Only a single leaf or leaves joined by AND qualify. A nested group anywhere makes the
        // alternative unusable.
        if (childFilters.Count > 1 && childFilters.GetUniformLogicalOperator() != LogicalOperator.And) return null;

        var conjuncts = new List<ODataFilter>(childFilters.Count);
        foreach (var conjunct in childFilters)
        {
            if (string.IsNullOrEmpty(conjunct.FilterText)) return null;

            conjuncts.Add(conjunct);
        }

        return conjuncts;
    }

    /// <summary>
    /// Turns a disjunction of alternatives that share conditions into the conjunction of the
    /// shared conditions and a disjunction of the remaining conditions per alternative.
    /// Conditions are considered shared when their filter texts are equal.
    /// </summary>
    public void FactorSharedConditionsOfDisjunction(
            GlobalState owner,
            ExecutionOptions executionOptions)
    {
        foreach (var filter in this)
        {
            filter.ChildFilters?.FactorSharedConditionsOfDisjunction(owner, executionOptions);
        }

        if (Count < 2 ||
            GetUniformLogicalOperator() != LogicalOperator.Or)
        {
            return;
        }

        var alternatives =
                 new List<List<ODataFilter>>(Count);
        foreach (var alternative in this)
        {
            // One alternative that is not a plain conjunction leaves the whole level unchanged.
            if (GetConjuncts(alternative) is not { } conjuncts)
            {
                return;
            }

            alternatives.Add(conjuncts);
        }

        var sharedConjuncts =
                 new List<ODataFilter>(alternatives[0].Count);
        var sharedTexts =
                 new HashSet<string>(StringComparer.Ordinal);
        // Candidates come from the first alternative only, since a shared condition must appear
        // there anyway. Repeats within it are counted once.
        foreach (var conjunct in alternatives[0])
        {
            var comparisonText =
                            conjunct.FilterText ?? string.Empty;
            if (sharedTexts.Contains(comparisonText))
            {
                continue;
            }

            // Example: (a and b) or (a and c) shares a and becomes a and (b or c).
            if (alternatives.All(
                    c => c.Any(d => string.Equals(
                                        d.FilterText,
                                        comparisonText,
                                        StringComparison.Ordinal))))
            {
                sharedConjuncts.Add(conjunct);
                sharedTexts.Add(comparisonText);
            }
        }

        if (sharedConjuncts.Count == 0)
        {
            return;
        }

        var alternativeGroups =
                 alternatives
                    .Select(
                        c => c.Where(
                                    d => !sharedTexts.Contains(d.FilterText ?? string.Empty))
                                .ToList())
                    .ToList();

        var flattenedConjuncts =
                 new List<ODataFilter>(sharedConjuncts.Count + 1);
        foreach (var conjunct in sharedConjuncts)
        {
            conjunct.LogicalOperator = LogicalOperator.And;
            flattenedConjuncts.Add(conjunct);
        }

        // When an alternative has nothing left, the shared conditions alone decide by absorption:
        // a or (a and c) is a, so the disjunction is dropped.
        if (!alternativeGroups.Any(c => c.Count == 0))
        {
            var remainder =
                     new ODataFilterCollection(alternativeGroups.Count);
            var remainderTexts =
                     new HashSet<string>(StringComparer.Ordinal);
            foreach (var group in alternativeGroups)
            {
                // Remainders equal in text and order are kept once. The same conditions in another
                // order are not recognised as equal.
                var comparisonText = string.Join(
                    " and ",
                    group.Select(c => c.FilterText));
                if (!remainderTexts.Add(comparisonText)) continue;

                if (group.Count == 1)
                {
                    // A lone remaining condition joins the disjunction directly, without a
                    // wrapper.
                    group[0].LogicalOperator = LogicalOperator.Or;
                    remainder.Add(group[0]);
                    continue;
                }

                var wrapper =
                         new ODataFilter
                         {
                             LogicalOperator = LogicalOperator.Or,
                             ChildFilters = new ODataFilterCollection(group.Count)
                         };
                foreach (var conjunct in group)
                {
                    // Inside the wrapper the conditions are joined by AND. The operator of the
                    // first one is not used.
                    conjunct.LogicalOperator = LogicalOperator.And;
                    wrapper.ChildFilters.Add(conjunct);
                }

                remainder.Add(wrapper);
            }

            // When all remainders were repeats, only one is left. It joins the shared conditions
            // by AND without a wrapper.
            if (remainder.Count == 1)
            {
                var singleRemainder = remainder[0];
                singleRemainder.LogicalOperator = LogicalOperator.And;
                flattenedConjuncts.Add(singleRemainder);
            }
            else
            {
                flattenedConjuncts.Add(
                    new ODataFilter
                    {
                        LogicalOperator = LogicalOperator.And,
                        ChildFilters = remainder
                    });
            }
        }

        Clear();
        AddRange(flattenedConjuncts);

        // This level turned from a disjunction into a conjunction, so the first entry is set to
        // match.
        this[0].LogicalOperator = LogicalOperator.And;

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Factored {sharedConjuncts.Count:N0} shared comparisons out of {alternatives.Count:N0} OData filter alternatives, leaving {Count:N0} conditions.",
            "itgenoda862",
            LoggingLevel.Debug,
            sysParamTotalFilterLength: alternatives.Count);
    }

    /// <summary>
    /// Folds comparisons on one field that are joined by disjunction into a single in-list
    /// filter which keeps the distinct values in order of first appearance.
    /// </summary>
    public void FoldEqualitiesIntoInList(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool canUseInOperator)
    {
        // Returning before the recursion leaves nested levels unfolded too.
        if (!canUseInOperator) return;

        foreach (var filter in this)
        {
            filter.ChildFilters?.FoldEqualitiesIntoInList(owner, executionOptions, canUseInOperator);
        }

        if (Count < 2 ||
            GetUniformLogicalOperator() != LogicalOperator.Or)
        {
            return;
        }

        string? fieldName = null;
        foreach (var filter in this)
        {
            // Every alternative must have a field and a value text. Any other comparison leaves
            // the level as it is.
            if(string.IsNullOrEmpty(filter.FilterFieldName) ||
                string.IsNullOrEmpty(filter.FilterValueText))
            {
                return;
            }

            if (fieldName == null)
            {
                fieldName = filter.FilterFieldName;
            }
            else if (!string.Equals(fieldName, filter.FilterFieldName, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
        }

        if (fieldName == null) return;

        var valueTexts =
                 new List<string>(Count);
        var seenValueTexts =
                 new HashSet<string>(StringComparer.Ordinal);
        foreach (var filter in this)
        {
            var valueText = filter.FilterValueText ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda914", "Missing value text of filter.");
            // Values compare ordinally, so 'A' and 'a' stay separate, and first appearance decides
            // order. Example: values 1, 2, 1 on Id give "Id%20in%20(1,2)".
            if (seenValueTexts.Add(valueText)) valueTexts.Add(valueText);
        }

        // Taken before Clear, while the original filters are still in the list.
        var foldedProbability = ODataFilter.DetermineCollectionProbability([.. this]);

        // The field and values are kept apart from the text so SplitInList can rebuild smaller
        // lists later.
        var inListFilter =
                 new ODataFilter
                 {
                     LogicalOperator = LogicalOperator.And,
                     FilterText = BuildInListFilterText(fieldName, valueTexts),
                     Probability = foldedProbability,
                     InListFieldName = fieldName,
                     InListValueTexts = valueTexts
                 };

        var foldedCount = Count;
        Clear();
        Add(inListFilter);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Folded {foldedCount:N0} OData equalities on '{fieldName}' into an in-list of {valueTexts.Count:N0} values.",
            "itgenoda863",
            LoggingLevel.Debug,
            sysParamTotalFilterLength: valueTexts.Count);
    }

    /// <summary>
    /// Builds the in-list filter text for a field and its values, in the order the values were collected.
    /// </summary>
    private static string BuildInListFilterText(string fieldName, List<string> valueTexts)
    {
        var text = new StringBuilder(32 + valueTexts.Count * 8);
        text.Append(fieldName);
        // The spaces are written already escaped as %20.
        text.Append("%20in%20(");

        var isFirst = true;
        foreach (var i in valueTexts)
        {
            if (isFirst) isFirst = false;
            else
            {
                text.Append(',');
            }

            text.Append(i);
        }

        text.Append(")");
        return text.ToString();
    }

    /// <summary>
    /// Length of a text, taking the larger of its raw length and its length once escaped for a URL.
    /// </summary>
    private static int GetEscapedLength(string text)
    {
        return Math.Max(
            text.Length,
            Uri.EscapeDataString(Uri.UnescapeDataString(text)).Length);
    }

    /// <summary>
    /// Cuts a folded in-list of values into consecutive filters whose values fit a maximum
    /// length in characters and a maximum number of values per filter. Values are kept in the
    /// collected order. Returns null when the filter is no in-list of at least two values or
    /// when a single value already exceeds the maximum length.
    /// </summary>
    internal static ODataFilterCollection? SplitInList(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ODataFilter filter,
        int maximumLength,
        int maximumValuesPerFilter)
    {
        // Zero or negative limits become 1, so every piece holds at least one value.
        maximumValuesPerFilter = Math.Max(1, maximumValuesPerFilter);

        var fieldName = filter.InListFieldName;
        var valueTexts = filter.InListValueTexts;

        if (string.IsNullOrEmpty(fieldName) ||
            valueTexts == null ||
            valueTexts.Count < 2)
        {
            return null;
        }

        var inListFieldName = fieldName;

        ODataFilterCollection pieces = [];
        List<string> valuesOfPiece = [];

        // Length of the field and brackets with no values. Every piece starts from it.
        var constantLength = GetEscapedLength(BuildInListFilterText(inListFieldName, new List<string>(0)));
        var valueSeparatorLength = GetEscapedLength(",");

        var pieceLength = constantLength;
        foreach (var valueText in valueTexts)
        {
            var valueLength = GetEscapedLength(valueText);

            var pieceLengthWithValue = pieceLength + valueLength +
                                       (valuesOfPiece.Count == 0 ? 0 : valueSeparatorLength);
            // Length is checked before the value count, so a value that does not fit always opens
            // a new piece.
            if (ODataFilter.TotalLengthOperatorByLength(pieceLengthWithValue) > maximumLength)
            {
                // Pieces built so far are discarded, and the caller gets null instead of a partial
                // split.
                if (valuesOfPiece.Count == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A choice on '{fieldName}' cannot be split, since a single value already exceeds the budget of {maximumLength:N0} characters per URL.",
                        "itgenoda868",
                        LoggingLevel.Debug);

                    return null;
                }

                EmitPiece();

                // The new piece starts with the value that did not fit into the previous one.
                pieceLength = constantLength + valueLength;
            }
            else if (valuesOfPiece.Count >= maximumValuesPerFilter)
            {
                EmitPiece();

                pieceLength = constantLength + valueLength;
            }
            else
            {
                pieceLength = pieceLengthWithValue;
            }

            valuesOfPiece.Add(valueText);
        }

        // When all values fit, a single piece is returned.
        if (valuesOfPiece.Count > 0)
        {
            EmitPiece();
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Cut a choice of {valueTexts.Count:N0} values on '{fieldName}' into {pieces.Count:N0} pieces of at most {maximumLength:N0} characters and {maximumValuesPerFilter:N0} values.",
            "itgenoda867",
            LoggingLevel.Debug,
            sysParamTotalFilterLength: pieces.Count);

        return pieces;

        //
        // Emits the values collected so far as one filter; the pieces after the first one
        // are joined by OR.
        //
        void EmitPiece()
        {
            var filterText = BuildInListFilterText(inListFieldName, valuesOfPiece);

            decimal? pieceProbability = null;
            if (filter.Probability is not null)
            {
                // Share of the original probability by value count. Example: 0.3 over 10 values
                // gives 0.12 to a piece of 4 values.
                pieceProbability = filter.Probability.Value * valuesOfPiece.Count / valueTexts.Count;
            }

            // The first piece takes the place of the original filter in its parent, so it inherits
            // that operator. The later pieces are alternatives to it.
            pieces.Add(
                new ODataFilter
                {
                    LogicalOperator = pieces.Count == 0 ? filter.LogicalOperator : LogicalOperator.Or,
                    FilterText = filterText,
                    Probability = pieceProbability,
                    InListFieldName = fieldName,
                    InListValueTexts = [.. valuesOfPiece],
                    TotalFilterLength = ODataFilter.TotalLengthOperatorByString(filterText)
                });

            // The list is reused for the next piece, which is why each piece above got its own
            // copy of the values.
            valuesOfPiece.Clear();
        }
    }

    /// <summary>
    /// Checks that each filter, at every level, is of one kind: a condition in text or a group of child filters.
    /// </summary>
    public void CheckTypes(GlobalState owner, ExecutionOptions executionOptions)
    {
        foreach (ODataFilter filter in this)
        {
            if (string.IsNullOrEmpty(filter.FilterText) == (filter.ChildFilters == null))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda941", $"An OData filter must be either a condition or a group of filters: '{filter}'.");
            }

            filter.ChildFilters?.CheckTypes(owner, executionOptions);
        }
    }

    /// <summary>
    /// Simplifies the OData filters by reducing all nested child filters to a single filter,
    /// then collapsing stretches of consecutive filters that use the same logical operator into one
    /// filter made of all their children combined with them.
    /// </summary>
    public void SimplifyODataFilters(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (AllFilters.Any())
        {
            for (var i = 0; i < Count; i++)
            {
                var filter = this[i];

                // A wrapper around one child with the same operator is replaced by that child,
                // which joins its colleagues the same way.
                if (filter.ChildFilters is { Count: 1 } &&
                    filter.LogicalOperator == filter.ChildFilters[0].LogicalOperator)
                {
                    filter = filter.ChildFilters[0];
                    this[i] = filter;
                }

                var childFilters = filter.ChildFilters;
                if (childFilters is not null)
                {
                    childFilters.SimplifyODataFilters(owner, executionOptions);
                
                    if(!ReferenceEquals(filter.ChildFilters, childFilters))
                    {
                        filter.ChildFilters = childFilters;
                    }
                }
            }

            if (Count > 1 && this.Any(q => q.ChildFilters != null))
            {
                var newFilters = new List<ODataFilter>(Count);
                var hasChanges = false;
                var previousMerged = false;

                for (var i = 1; i < Count; i++)
                {
                    var previous = this[i - 1];
                    var current = this[i];
                    var isFirst = i == 1;

                    // The operator that ties these two filters together. On the first iteration the incoming
                    // filter's operator is not used for the pairing as it effectively decides whether the
                    // whole group is joined with AND or with OR in enclosing filters.
                    var expectedOperator = GetPairingOperator(previous, current, isFirst);

                    var merged = false;

                    if((!isFirst && previous.LogicalOperator == expectedOperator) ||
                        previous.ChildFilters == null || 
                        previous.ChildFilters.Skip(1).Any(w => w.LogicalOperator != expectedOperator))
                    {
                        // The previous filter cannot be extended, so it is a combination of its own and
                        // cannot be merged into another one. Keep it as is and continue with the next one.
                        if (!previousMerged) newFilters.Add(previous);
                    }
                    else if(current.LogicalOperator != expectedOperator ||
                       current.ChildFilters == null ||
                       current.ChildFilters.Skip(1).Any(x => x.LogicalOperator != expectedOperator))
                    {
                        // The current filter is a combination of its own and cannot be merged into another one.
                        // Keep it as is too and continue with the next one.
                        newFilters.Add(previous);
                    }
                    else
                    {
                        // The first child of current now sits in the middle of the children of
                        // previous, so it must carry the joining operator.
                        current.ChildFilters[0].LogicalOperator = expectedOperator;

                        previous.ChildFilters.AddRange(current.ChildFilters);
                    
                        newFilters.Add(previous);
                    
                        merged = true;
                        hasChanges = true;
                    }

                    // Add the last filter when it has not been merged into the previous one.
                    if(!merged && Count - 1 == i)
                    {
                        newFilters.Add(current);
                    }

                    previousMerged = merged;
                }

                // The list is rebuilt only when something was merged.
                if (hasChanges)
                {
                    this.Clear();
                    this.AddRange(newFilters);
                }
            }
        }
    }

    /// <summary>
    /// To string.
    /// </summary>
    public override string ToString()
    {
        var text = new StringBuilder(256);

        text.Append("(");

        // Lists the flattened filters only; nesting and operators are not shown.
        foreach (var filter in AllFilters)
        {
            text.AppendSeparated(filter.ToString(), ", ");
        }

        text.Append(")");

        return text.ToString();
    }

    private static readonly int BracketsLength = "()".Length;

    /// <summary>
    /// Comparer based on probability.
    /// </summary>
    private int CompareForAnd(ODataFilter first, ODataFilter second)
    {
        return 
            Comparer<decimal>.Default.Compare(
                GetInverseProbability(second), GetInverseProbability(first)
                );
    }

    /// <summary>
    /// Comparer based on probability.
    /// </summary>
    private int CompareForOr(ODataFilter first, ODataFilter second)
    {
        return 
            Comparer<decimal>.Default.Compare(
                GetInverseProbability(second), GetInverseProbability(first)
                );
    }

    /// <summary>
    /// The operator pairing two consecutive filters: on the first pair that of the current
    /// filter, otherwise that of the previous filter.
    /// </summary>
    internal static LogicalOperator GetPairingOperator(
        ODataFilter previous,
        ODataFilter current,
        bool isFirst)
    {
        if (isFirst) return current.LogicalOperator;
        return previous.LogicalOperator;
    }

}
