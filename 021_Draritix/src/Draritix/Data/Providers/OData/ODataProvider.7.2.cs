/*
 * Turns one simple filter condition on a single field into an OData filter expression, paired with
 * the condition's logical operator and a value from the probability helpers.
 * GetODataEdmValueStringForFilter first decides whether the condition may go to the server and
 * renders its value as an EDM literal. Only then is the compare operator dispatched. One-element
 * IN and NOT_IN lists become plain equality, and longer lists become a parent filter with one
 * child per element. LIKE patterns map onto eq, startswith, endswith, contains or substringof
 * where their shape allows, and any condition that can't be expressed yields null.
 */
#pragma warning disable AsyncUsage.CSharp.Framework.AsyncCallWithoutAwait

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml.XPath;
using Draritix.Basics;
using Draritix.Data.Interfaces.DataProviderMetadata;
using Draritix.Data.Interfaces.Expressions;
using Draritix.Data.OData;
using Draritix.Scripting.VisualBasic.CSharpSupportLibrary;
using Microsoft.Extensions.ObjectPool;
using Microsoft.OData;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// OData provider.
    /// </summary>
    /// 
    /// <remarks>
    /// https://msdn.microsoft.com/en-us/library/azure/dn535613.aspx
    /// </remarks>
    public abstract partial class ODataProvider
        : Draritix.Data.Providers.Http.HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Builds the ODataFilter for one condition, or returns null when the field, operator or
        /// value can't be expressed. The field in the output always comes from FilterNameNn, while
        /// Name appears only in trace text; dataObject goes to the value-string helper and
        /// otherwise only into trace text. Many cases follow the same steps: format the expression
        /// with %20, the percent-encoded space, between tokens, write a trace line with its own
        /// message code, ask the matching probability helper, and wrap the three values in a new
        /// ODataFilter.
        /// </summary>
        private ODataFilter GetODataFilter(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter filter, JsonDatabaseColumnDefinition fieldDefinition, JsonDatabaseColumnDefinitionCollection fields, string dataObject)
        {
            // The helper returns a tuple: whether this field and condition may be pushed to the
            // server, and the value already rendered as an EDM literal string. The relational and
            // range cases compare that string with the text "null" to detect a null value. When
            // supported is false nothing below runs and the method falls through to the final
            // return null.
            var (supported, valueString) = GetODataEdmValueStringForFilter(owner, executionOptions, filter, fieldDefinition, fields, dataObject);

            if (supported)
            {
                // Local copies are taken because the IN/NOT_IN shortcut below may replace the
                // operator, value and literal, while filter itself is left unchanged.
                var compareOperator = filter.CompareOperator;
                var value           = filter.Value;
                var value2           = filter.Value2;
                var logicalOperator = filter.LogicalOperator;

                // An IN or NOT_IN list with exactly one element is rewritten to EQUALS or
                // NOT_EQUAL before dispatch, so it produces a single comparison instead of a
                // parent with one child. Example: IN with the list {7} becomes EQUALS with value
                // 7, giving FilterNameNn%20eq%207 when the conversion renders 7 as 7.
                if (compareOperator == CompareOperator.IN || compareOperator == CompareOperator.NOT_IN)
                {
                    // If Value isn't enumerable the operator stays IN or NOT_IN, and the IN case
                    // below also finds no enumerable and returns null.
                    if (filter.Value is IEnumerable enumerable)
                    {
                        var enumerableCount = 0;
                        var rewriteToSimpleComparison = false;
                        var rewriteValue = (object)null;

                        // Counting stops at the second element, so here a long list is only looked
                        // at up to its second entry; the full walk happens later in the IN case.
                        foreach (var evs in enumerable)
                        {
                            enumerableCount++;

                            // The first element arms the rewrite and is remembered; a second
                            // element disarms it and ends the loop. For {3} the flag ends true
                            // with rewriteValue 3, for {3, 4} it ends false, and for an empty list
                            // it stays false.
                            if (enumerableCount == 1)
                            {
                                rewriteToSimpleComparison = true;
                                rewriteValue              = evs;
                            }
                            else if (enumerableCount >= 2)
                            {
                                rewriteToSimpleComparison = false;
                                break;
                            }
                        }

                        // Only a one-element list sets the flag, so lists of zero or several
                        // elements keep IN or NOT_IN and reach the IN case below.
                        if (rewriteToSimpleComparison)
                        {
                            if (compareOperator == CompareOperator.IN)
                            {
                                compareOperator = CompareOperator.EQUALS;
                                value           = rewriteValue;
                                // valueString came from the helper for the original list value, so
                                // it is rebuilt from the single element using the field's checked
                                // data type, minimum length, padding and data format.
                                valueString     = ConvertValueToEdmTypeValue(owner, executionOptions, value, fieldDefinition.DotnetDataTypeChecked, fieldDefinition.NameWithOrigin, fieldDefinition.MinimumLengthCharacters, fieldDefinition.MinimumLengthPadding, fieldDefinition.DataFormat);
                            }
                            else if (compareOperator == CompareOperator.NOT_IN)
                            {
                                compareOperator = CompareOperator.NOT_EQUAL;
                                value           = rewriteValue;
                                valueString     = ConvertValueToEdmTypeValue(owner, executionOptions, value, fieldDefinition.DotnetDataTypeChecked, fieldDefinition.NameWithOrigin, fieldDefinition.MinimumLengthCharacters, fieldDefinition.MinimumLengthPadding, fieldDefinition.DataFormat);
                            }
                        }
                    }
                }

                // Each case either returns a finished ODataFilter or null; none falls through to
                // the code after the switch.
                switch (compareOperator)
                {
                    case CompareOperator.IS_NULL:
                        {
                            // When ConvertToBoolean yields null the test defaults to matching
                            // nulls. A value of false turns the test into ne null, giving
                            // FilterNameNn%20ne%20null.
                            var matchNull = DataUtility.ConvertToBoolean(owner, executionOptions, value) ?? true;

                            string usedFilter;

                            if (matchNull)
                                usedFilter = string.Format("{0}{1}eq{1}{2}", fieldDefinition.FilterNameNn, "%20", "null");
                            else
                                usedFilter = string.Format("{0}{1}ne{1}{2}", fieldDefinition.FilterNameNn, "%20", "null");

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'is null' as '{usedFilter}'.", "itgenoda687");

                            // The probability helper gets null as the compared value and
                            // !matchNull as its negation flag, so a not-null test is handled as
                            // the negated form of equals null.
                            var prob = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, null, !matchNull);

                            return
                                new ODataFilter()
                                {
                                    LogicalOperator = logicalOperator,
                                    FilterText      = usedFilter,
                                    Probability     = prob
                                };
                        }

                    case CompareOperator.EQUALS:
                        {
                            // The helper's literal is inserted as it stands; if it is the text
                            // "null" the result is an eq null comparison, since this case has no
                            // null check.
                            var usedFilter = String.Format("{0}{1}eq{1}{2}", fieldDefinition.FilterNameNn, "%20", valueString);

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '=' as '{usedFilter}'.", "itgenoda688");

                            // The last argument says whether the comparison is negated; it is
                            // false here and true for NOT_EQUAL below.
                            var prob = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, value, false);

                            return
                                new ODataFilter()
                                {
                                    LogicalOperator = logicalOperator,
                                    FilterText      = usedFilter,
                                    Probability     = prob
                                };
                        }

                    case CompareOperator.NOT_EQUAL:
                        {
                            var usedFilter = String.Format("{0}{1}ne{1}{2}", fieldDefinition.FilterNameNn, "%20", valueString);

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '!=' as '{usedFilter}'.", "itgenoda689");

                            var prob = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, value, true);

                            return
                                new ODataFilter()
                                {
                                    LogicalOperator = logicalOperator,
                                    FilterText      = usedFilter,
                                    Probability     = prob
                                };
                        }

                    case CompareOperator.LESS_THAN:
                        {
                            // When the rendered value is the text "null", no lt expression is
                            // built and the method returns null; the <=, > and >= cases below
                            // follow the same rule.
                            if (valueString != "null")
                            {
                                var usedFilter = String.Format("{0}{1}lt{1}{2}", fieldDefinition.FilterNameNn, "%20", valueString);

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '<' as '{usedFilter}'.", "itgenoda690");

                                var prob = GetProbabilityUsingLessThanOperator(owner, executionOptions, fieldDefinition, value);

                                return
                                    new ODataFilter()
                                    {
                                        LogicalOperator = logicalOperator,
                                        FilterText      = usedFilter,
                                        Probability     = prob
                                    };
                            }

                            return null;
                        }

                    case CompareOperator.LESS_THAN_OR_EQUAL:
                        {
                            if (valueString != "null")
                            {
                                var usedFilter = String.Format("{0}{1}le{1}{2}", fieldDefinition.FilterNameNn, "%20", valueString);

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering on '<=' as '{usedFilter}'.", "itgenoda691");

                                var prob = GetProbabilityUsingLessThanOrEqualOperator(owner, executionOptions, fieldDefinition, value);

                                return new ODataFilter()
                                {
                                    LogicalOperator = logicalOperator,
                                    FilterText      = usedFilter,
                                    Probability     = prob
                                };
                            }

                            return null;
                        }

                    case CompareOperator.GREATER_THAN:
                        {
                            if (valueString != "null")
                            {
                                var usedFilter = String.Format("{0}{1}gt{1}{2}", fieldDefinition.FilterNameNn, "%20", valueString);

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '>' as '{usedFilter}'.", "itgenoda692");

                                var prob = GetProbabilityUsingGreaterThanOperator(owner, executionOptions, fieldDefinition, value);

                                return new ODataFilter()
                                {
                                    LogicalOperator = logicalOperator,
                                    FilterText      = usedFilter,
                                    Probability     = prob
                                };
                            }

                            return null;
                        }

                    case CompareOperator.GREATER_THAN_OR_EQUAL:
                        {
                            if (valueString != "null")
                            {
                                var usedFilter = String.Format("{0}{1}ge{1}{2}", fieldDefinition.FilterNameNn, "%20", valueString);

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '>=' as '{usedFilter}'.", "itgenoda693");

                                var prob = GetProbabilityUsingGreaterThanOrEqualOperator(owner, executionOptions, fieldDefinition, value);

                                return
                                    new ODataFilter()
                                    {
                                        LogicalOperator = logicalOperator,
                                        FilterText      = usedFilter,
                                        Probability     = prob
                                    };
                            }

                            return null;
                        }

                    // LIKE patterns are mapped by their shape. No % or _ gives eq, a single
                    // leading % gives endswith, a single trailing % gives startswith, and other
                    // shapes fall back to the coarser filters further down.
                    case CompareOperator.LIKE:
                    case CompareOperator.NOT_LIKE:
                        {
                            var negate = compareOperator == CompareOperator.NOT_LIKE;
                            // The pattern is handled as text whatever the field's data type.
                            var str    = DataBasicUtility.ConvertToString(owner, executionOptions, value);

                            // Occurrences are counted by the length lost when the character is
                            // removed: for "a%b%" the length 4 drops to 2, so cntPercentages is 2.
                            // Null or empty patterns count zero of each.
                            var cntPercentages = String.IsNullOrEmpty(str) ? 0 : (str.Length - str.Replace("%", "").Length);
                            var cntUnderscore  = String.IsNullOrEmpty(str) ? 0 : (str.Length - str.Replace("_", "").Length);

                            string usedFilter;
                            decimal? prob;

                            // An empty or null pattern yields no filter, and because the fallback
                            // below also needs a non-empty pattern, the method returns null for
                            // it.
                            if (String.IsNullOrEmpty(str))
                            {
                                usedFilter = null;
                                prob       = null;
                            }
                            else if (cntPercentages == 0 && cntUnderscore == 0)
                            {
                                // Without wildcards the pattern is plain equality reusing the
                                // helper's literal; for NOT_LIKE it is later wrapped in not(...)
                                // rather than turned into ne.
                                usedFilter = $"{fieldDefinition.FilterNameNn}{"%20"}eq{"%20"}{valueString}";
                                prob       = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, value, negate);
                            }
                            else if (cntUnderscore == 0 && cntPercentages == 1 &&
                                     str.StartsWith("%") &&
                                     fieldDefinition.MinimumLengthPadding != TextPadding.RightOneOrMore)
                            {
                                // For "%abc" the leading % is cut, leaving "abc", which is
                                // rendered with the field's unchecked data type, minimum length 0,
                                // LeftOneOrMore padding and no data format. The branch is skipped
                                // when the field's padding is RightOneOrMore, and "%abc%" fails
                                // the single-% test and goes on to the fallback.
                                var str2 = str.Substring(1);
                                var str3 =
                                    ConvertValueToEdmTypeValue(
                                        owner,
                                        executionOptions,
                                        str2,
                                        fieldDefinition.DotnetDataType,
                                        fieldDefinition.NameWithOrigin,
                                        0,
                                        TextPadding.LeftOneOrMore);

                                // The field comes first and the rendered literal second, and the
                                // probability helper receives that rendered literal str3 rather
                                // than the raw pattern.
                                usedFilter = $"endswith({fieldDefinition.FilterNameNn},{str3})";
                                prob       = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, str3, negate);
                            }
                            else if (cntUnderscore == 0 && cntPercentages == 1 &&
                                     str.EndsWith("%") &&
                                     fieldDefinition.MinimumLengthPadding != TextPadding.LeftOneOrMore)
                            {
                                // This mirrors the endswith branch: for "abc%" the trailing % is
                                // cut and the rest rendered the same way, and the branch is
                                // skipped when the padding is LeftOneOrMore. Because the leading %
                                // is tested first, a pattern of "%" alone takes the endswith
                                // branch.
                                var str2 = str.Substring(0, str.Length - 1);
                                var str3 = ConvertValueToEdmTypeValue(
                                    owner,
                                    executionOptions,
                                    str2,
                                    fieldDefinition.DotnetDataType,
                                    fieldDefinition.NameWithOrigin,
                                    0,
                                    TextPadding.LeftOneOrMore);

                                usedFilter = $"startswith({fieldDefinition.FilterNameNn},{str3})";
                                prob       = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, str3, negate);
                            }
                            else
                            {
                                // Patterns with an _, with several %, with a single % in the
                                // middle, or whose single % sits on the side blocked by the
                                // padding land here, for example "a%c", "%abc%" or "a_c". They get
                                // null so the fallback below may try a coarser filter.
                                usedFilter = null;
                                prob       = null;
                            }

                            // The fallback runs only for LIKE with a non-empty pattern that none
                            // of the exact forms handled. It first tries a length-bounded contains
                            // when the field has a maximum length, then a plain contains on the
                            // longest piece of the pattern.
                            if (usedFilter == null && !String.IsNullOrEmpty(str) && !negate)
                            {
                                // Without MaximumLengthCharacters the bounded form is skipped and
                                // only the plain contains below is tried.
                                if (fieldDefinition.MaximumLengthCharacters != null)
                                {
                                    // Every occurrence of jdv.ToString() is removed from the
                                    // pattern, and the length that remains is used as a lower
                                    // bound on the field's length, both in the 1 eq 0 test and in
                                    // the length(...) ge term below.
                                    var hasUnderscore =
                                        str.Replace(jdv.ToString(), null);

                                    var cnt = hasUnderscore.Length;

                                    // If that bound is above the field's maximum length the filter
                                    // becomes 1 eq 0, an expression false for every row, and prob
                                    // stays null. Example: a maximum length of 5 and a remaining
                                    // length of 6 give 1 eq 0.
                                    if (cnt > fieldDefinition.MaximumLengthCharacters)
                                    {
                                        usedFilter = "1 eq 0";
                                    }
                                    else if (str.Contains(jdw))
                                    {
                                        // Only reached when the pattern contains jdw. The pattern
                                        // is split on jdx with empty pieces dropped, and the
                                        // longest piece is kept; OrderByDescending is stable, so
                                        // among equally long pieces the first one wins.
                                        var longestString =
                                            str
                                                .Split(jdx, StringSplitOptions.RemoveEmptyEntries)
                                                .OrderByDescending(h => h.Length)
                                                .FirstOrDefault();

                                        // If every piece is empty no bounded filter is built. The
                                        // plain contains below then splits the same way and also
                                        // finds nothing, so the method returns null.
                                        if (!string.IsNullOrEmpty(longestString))
                                        {
                                            // The longest piece is rendered with the field's
                                            // checked data type, minimum length, padding and data
                                            // format.
                                            var longestStringEdmType =
                                                ConvertValueToEdmTypeValue(
                                                    owner,
                                                    executionOptions,
                                                    longestString,
                                                    fieldDefinition.DotnetDataTypeChecked,
                                                    fieldDefinition.NameWithOrigin,
                                                    fieldDefinition.MinimumLengthCharacters,
                                                    fieldDefinition.MinimumLengthPadding,
                                                    fieldDefinition.DataFormat);

                                            // OData 4 tests for a substring with contains(field,
                                            // text), while older versions use substringof(text,
                                            // field) with the arguments reversed;
                                            // SupportedEdmVersion picks the form. The whole
                                            // expression is parenthesised so its and stays grouped
                                            // as one term.
                                            if (SupportedEdmVersion >= 4)
                                            {
                                                usedFilter =
                                                    $"(length({fieldDefinition.FilterNameNn}) ge {hasUnderscore.Length} and contains({fieldDefinition.FilterNameNn},{longestStringEdmType}))";
                                            }
                                            else
                                            {
                                                usedFilter =
                                                    $"(length({fieldDefinition.FilterNameNn}) ge {hasUnderscore.Length} and substringof({longestStringEdmType},{fieldDefinition.FilterNameNn}))";
                                            }

                                            prob = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, longestString, negate);
                                        }
                                        else
                                        {
                                            usedFilter = null;
                                            prob       = null;
                                        }
                                    }
                                    else
                                    {
                                        usedFilter = null;
                                        prob       = null;
                                    }
                                }
                                else
                                {
                                    usedFilter = null;
                                    prob       = null;
                                }

                                // Reached when the bounded form was skipped or found no usable
                                // piece; a 1 eq 0 result is non-empty and is kept. The plain
                                // contains only requires the longest piece to appear somewhere in
                                // the value, so it can match rows that the LIKE pattern itself
                                // would not.
                                if (String.IsNullOrEmpty(usedFilter))
                                {
                                    var longestString =
                                        str
                                            .Split(jdx, StringSplitOptions.RemoveEmptyEntries)
                                            .OrderByDescending(h => h.Length)
                                            .FirstOrDefault();

                                    // When no non-empty piece exists, usedFilter stays null and
                                    // the case returns null.
                                    if (!string.IsNullOrEmpty(longestString))
                                    {
                                        var longestStringEdmType =
                                            ConvertValueToEdmTypeValue(
                                                owner,
                                                executionOptions,
                                                longestString,
                                                fieldDefinition.DotnetDataTypeChecked,
                                                fieldDefinition.NameWithOrigin,
                                                fieldDefinition.MinimumLengthCharacters,
                                                fieldDefinition.MinimumLengthPadding, 
                                                fieldDefinition.DataFormat);

                                        if (SupportedEdmVersion >= 4)
                                        {
                                            usedFilter = $"contains({fieldDefinition.FilterNameNn}, {longestStringEdmType})";
                                        }
                                        else
                                        {
                                            usedFilter = $"substringof({longestStringEdmType},{fieldDefinition.FilterNameNn})";
                                        }

                                        prob = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, longestString, negate);
                                    }
                                }
                            }

                            // The not(...) wrapper is applied here for every LIKE form, so a
                            // NOT_LIKE condition inverts equality, startswith or endswith alike.
                            // The coarse fallback filters are not built for NOT_LIKE.
                            if (!string.IsNullOrEmpty(usedFilter))
                            {
                                if (negate)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'not like'.", "itgenoda694");

                                    if (!string.IsNullOrEmpty(usedFilter))
                                    {
                                        usedFilter = $"not({usedFilter})";
                                    }
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'like'.", "itgenoda695");
                                }

                                return
                                    new ODataFilter()
                                    {
                                        LogicalOperator = logicalOperator,
                                        FilterText = usedFilter,
                                        Probability = prob
                                    };
                            }

                            return null;
                        }

                    // CONTAINS uses the helper's literal directly and has no null check, so unlike
                    // the relational cases it always returns a filter.
                    case CompareOperator.CONTAINS:
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'contains'.",
                                "itgenoda696");

                            string usedFilter;

                            if (SupportedEdmVersion >= 4)
                            {
                                // The value string is already a quoted literal.
                                usedFilter = $"contains({fieldDefinition.FilterNameNn}, {valueString})";
                            }
                            else
                            {
                                usedFilter = $"substringof({valueString},{fieldDefinition.FilterNameNn})";
                            }

                            var prob = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, value, false);

                            return
                                new ODataFilter()
                                {
                                    LogicalOperator = logicalOperator,
                                    FilterText      = usedFilter,
                                    Probability     = prob
                                };
                        }

                    // BETWEEN uses Value as the lower bound and Value2 as the upper bound.
                    // Example: bounds 1 and 10 give
                    // FilterNameNn%20ge%201%20and%20FilterNameNn%20le%2010 when the literals
                    // render as 1 and 10.
                    case CompareOperator.BETWEEN:
                    case CompareOperator.NOT_BETWEEN:
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'contains'.", "itgenoda697");

                            // The upper bound is rendered here from value2, with the field's
                            // unchecked DotnetDataType, unlike the single-element IN rewrite,
                            // which uses the checked type.
                            var valueString2 = ConvertValueToEdmTypeValue(owner, executionOptions, value2, fieldDefinition.DotnetDataType, fieldDefinition.NameWithOrigin, fieldDefinition.MinimumLengthCharacters, fieldDefinition.MinimumLengthPadding, fieldDefinition.DataFormat);

                            // If either bound renders as the text "null", no range filter is built
                            // and the method returns null.
                            if (valueString != "null" && valueString2 != "null")
                            {
                                // The range is inclusive on both ends, using ge and le.
                                // NOT_BETWEEN selects values outside that range, using lt or gt.
                                var usedFilter = compareOperator == CompareOperator.NOT_BETWEEN
                                    ? $"({fieldDefinition.FilterNameNn}{"%20"}lt{"%20"}{valueString}{"%20"}or{"%20"}{fieldDefinition.FilterNameNn}{"%20"}gt{"%20"}{valueString2})"
                                    : $"{fieldDefinition.FilterNameNn}{"%20"}ge{"%20"}{valueString}{"%20"}and{"%20"}{fieldDefinition.FilterNameNn}{"%20"}le{"%20"}{valueString2}";

                                // Probability is computed from the lower bound only, with the
                                // negation flag set for NOT_BETWEEN.
                                var prob = GetProbabilityUsingEqualsOperator(
                                    owner,
                                    executionOptions,
                                    fieldDefinition,
                                    value,
                                    compareOperator == CompareOperator.NOT_BETWEEN);

                                return
                                    new ODataFilter()
                                    {
                                        LogicalOperator = logicalOperator,
                                        FilterText      = usedFilter,
                                        Probability     = prob
                                    };
                            }

                            return null;
                        }

                    // Enumerable lists reaching this case have zero elements or at least two,
                    // since one-element lists were rewritten to equality above.
                    case CompareOperator.IN:
                    case CompareOperator.NOT_IN:
                        {
                            if (filter.Value is IEnumerable enumerable)
                            {
                                // The whole list is copied first so its count can be checked
                                // against MaxRewriteInCount before any child filter is built.
                                var values = new List<object>(4);

                                foreach (var evs in enumerable)
                                {
                                    values.Add(evs);
                                }

                                // Lists of up to MaxRewriteInCount elements are expanded and
                                // longer ones return null. An empty list gives a parent with no
                                // children whenever MaxRewriteInCount is at least 0.
                                if (values.Count <= MaxRewriteInCount)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Rewrite {logicalOperator} to a list of AND/ORs with {values.Count:N0} elements of {fieldDefinition.DotnetDataTypeChecked} data type.", "itgenoda819");

                                    // The parent carries the condition's own logical operator and
                                    // holds the per-element comparisons as children; its
                                    // FilterText and Probability are not set here.
                                    var json =
                                        new ODataFilter()
                                        {
                                            LogicalOperator = logicalOperator,
                                            ChildFilters    = new ODataFilterCollection()
                                        };

                                    var isNegate = compareOperator == CompareOperator.NOT_IN;

                                    foreach (var ev in values)
                                    {
                                        // Each element is rendered on its own, overwriting
                                        // valueString, which is not read again after this loop.
                                        valueString = ConvertValueToEdmTypeValue(
                                            owner,
                                            executionOptions,
                                            ev,
                                            fieldDefinition.DotnetDataTypeChecked,
                                            fieldDefinition.NameWithOrigin,
                                            fieldDefinition.MinimumLengthCharacters,
                                            fieldDefinition.MinimumLengthPadding,
                                            fieldDefinition.DataFormat);

                                        // IN becomes eq comparisons marked OR, and NOT_IN becomes
                                        // ne comparisons marked AND. Example: IN {1, 2} gives
                                        // children FilterNameNn%20eq%201 and
                                        // FilterNameNn%20eq%202, each marked OR, while NOT_IN {1,
                                        // 2} gives the ne forms marked AND.
                                        var thisFilterComparison = isNegate ? "ne" : "eq";
                                        var thisLogicalOperator  = isNegate ? LogicalOperator.AND : LogicalOperator.OR;

                                        var usedFilter = $"{fieldDefinition.FilterNameNn}{"%20"}{thisFilterComparison}{"%20"}{valueString}";

                                        var prob = GetProbabilityUsingEqualsOperator(
                                            owner,
                                            executionOptions,
                                            fieldDefinition,
                                            ev,
                                            isNegate);

                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            $"Using field '{fieldDefinition.FilterNameNn}' from object '{dataObject}' for server-side filtering operator '{compareOperator}' as '{usedFilter}' (probability {prob:N5}).", "itgenoda698");

                                        // Each child gets its own probability from the equals
                                        // helper, with the negation flag set for NOT_IN.
                                        json.ChildFilters.Add(
                                            new ODataFilter()
                                            {
                                                LogicalOperator = thisLogicalOperator,
                                                FilterText      = usedFilter,
                                                Probability     = prob
                                            });
                                    }

                                    return json;
                                }

                                // The list has more than MaxRewriteInCount elements, so no OR/AND
                                // expansion is produced and the condition gets no server-side
                                // filter.
                                DraritixTrace.WriteLine(owner, executionOptions, $"Do not rewrite {logicalOperator} with {values.Count:N0} elements to an OData3 compatible OR/AND.", "itgenoda818");

                                return null;
                            }

                            return null;
                        }

                    // Operators without a case here, including any added later to CompareOperator,
                    // are traced and return null.
                    default:
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Skipping field '{fieldDefinition.FilterNameNn}' from object '{dataObject}' for server-side filtering, since it is a not yet supported construct.",
                            "itgenoda699");
                        return null;
                }
            }

            // Reached only when the value-string helper reported that this field and condition are
            // not supported.
            return null;
        }
    }
}
