/*
 * Turns one SimpleFilter condition into an OData $filter fragment for a single field, or into null
 * when no fragment is built. GetODataEdmValueStringForFilter first encodes the filter value; the
 * method then picks a form by compare operator: eq/ne, lt/le/gt/ge, null tests,
 * startswith/endswith/contains/substringof for patterns, a ge-and-le range, or a tree of eq/ne
 * children for lists. Spaces inside most fragments are written as %20. Each result carries the
 * filter's logical operator and a probability from the Get...Probability helpers, and most
 * branches also write a trace line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider : HttpBasedProvider
{
    /// <summary>
    /// Returns null whenever the condition cannot be written for the server, so the caller has to
    /// handle a missing fragment. An In or NotIn list with exactly one element is first rewritten
    /// to Equals or Difference, so the In case in the switch only sees lists with zero or two or
    /// more elements.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private ODataFilter GetODataFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SimpleFilter filter,
        DatabaseColumn fieldDefinition, 
        JsonDatabaseColumnDefinitionCollection fields,
        string dataObject)
    {
        // Runs before anything else. When it reports no local part, the method stops and builds
        // nothing.
        var (hasLocalPart, encodedValue) = GetODataEdmValueStringForFilter(
            owner,
            executionOptions,
            filter,
            fieldDefinition,
            fields,
            dataObject);

        // Every later branch depends on encodedValue from this call, so the early exit also skips
        // all value conversion below.
        if (!hasLocalPart)
        {
            return null;
        }

        // The operator and values are copied into locals because the single-element rewrite below
        // changes them without touching the filter itself.
        var compareOperator = filter.CompareOperator;
        object value = filter.Value;
        object value2 = filter.Value2;
        var logicalOperator = filter.LogicalOperator;

        //
        // A list with exactly one element is handled as a simple comparison.
        //
        if (compareOperator == CompareOperator.In || compareOperator == CompareOperator.NotIn)
        {
            // A value that is not enumerable skips the rewrite and reaches the In case, which
            // returns null for it.
            if (filter.Value is IEnumerable listValues)
            {
                int count = 0;
                bool hasSingleElement = false;
                object singleElement = null;

                // The loop stops at the second element, so a long list is not walked in full just
                // to learn that it has more than one entry.
                foreach (object element in listValues)
                {
                    count++;

                    if (count == 1)
                    {
                        hasSingleElement = true;
                        singleElement = element;
                    }
                    else
                    {
                        // A second element cancels the single-element state, so a list such as [1,
                        // 2] stays an In.
                        hasSingleElement = false;
                        break;
                    }
                }

                if (hasSingleElement)
                {
                    // In becomes Equals and NotIn becomes Difference. For example, In with [5] is
                    // then built as 'Field%20eq%20' followed by the encoded 5.
                    compareOperator =
                        compareOperator == CompareOperator.In
                        ? CompareOperator.Equals
                        : CompareOperator.Difference;

                    value = singleElement;

                    // The value is encoded again because the encodedValue from the first call was
                    // made from the whole list, not from its single element.
                    encodedValue = ConvertValueToEdmTypeValue(
                        owner,
                        executionOptions,
                        value,
                        fieldDefinition.DotnetDataTypeChecked,
                        fieldDefinition.NameWithOrigin,
                        fieldDefinition.MinimumLengthCharacters,
                        fieldDefinition.MinimumLengthPadding,
                        null);
                }
            }
        }

        switch (compareOperator)
        {
            case CompareOperator.IsNull:
            {
                // An IsNull value that does not convert to a boolean, such as null, counts as
                // true, so the fragment tests 'eq null'.
                bool isNull = DataUtility.ConvertToBoolean(owner, executionOptions, value) ?? true;

                string filterText =
                    isNull
                    ? $"{fieldDefinition.FilterNameNn}%20eq%20null"
                    : $"{fieldDefinition.FilterNameNn}%20ne%20null";

                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'is null' as '{filterText}'.", "itgenoda687");

                // No value is compared here, so null is passed as the value and the negate flag is
                // true when the test is 'ne null'.
                var probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, null, !isNull);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.Equals:
            {
                string filterText = $"{fieldDefinition.FilterNameNn}%20eq%20{encodedValue}";

                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '=' as '{filterText}'.", "itgenoda688");

                // The last argument is false for Equals and true for Difference, so the same
                // helper gives the chance of a match or of a mismatch.
                var probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, value, false);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.Difference:
            {
                string filterText = $"{fieldDefinition.FilterNameNn}%20ne%20{encodedValue}";

                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '!=' as '{filterText}'.", "itgenoda689");

                var probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, value, true);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.LessThan:
            {
                // An ordering comparison against a null literal is not built; the condition is
                // left without a server-side fragment.
                if (encodedValue == "null")
                {
                    return null;
                }

                string filterText = $"{fieldDefinition.FilterNameNn}%20lt%20{encodedValue}";

                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '<' as '{filterText}'.", "itgenoda690");

                var probability = GetLessThanProbability(owner, executionOptions, fieldDefinition, value);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.LessThanOrEqual:
            {
                if (encodedValue == "null")
                {
                    return null;
                }

                string filterText = $"{fieldDefinition.FilterNameNn}%20le%20{encodedValue}";

                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering on '<=' as '{filterText}'.", "itgenoda691");

                var probability = GetLessThanOrEqualProbability(owner, executionOptions, fieldDefinition, value);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.GreaterThan:
            {
                if (encodedValue == "null")
                {
                    return null;
                }

                string filterText = $"{fieldDefinition.FilterNameNn}%20gt%20{encodedValue}";

                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '>' as '{filterText}'.", "itgenoda692");

                var probability = GetGreaterThanProbability(owner, executionOptions, fieldDefinition, value);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.GreaterThanOrEqual:
            {
                if (encodedValue == "null")
                {
                    return null;
                }

                string filterText = $"{fieldDefinition.FilterNameNn}%20ge%20{encodedValue}";

                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '>=' as '{filterText}'.", "itgenoda693");

                var probability = GetGreaterThanOrEqualProbability(owner, executionOptions, fieldDefinition, value);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.Like:
            case CompareOperator.Unlike:
            {
                // Like and Unlike share one path. Unlike only changes the probability flag, blocks
                // the coarse fallback and wraps the final text in not(...).
                bool negate = compareOperator == CompareOperator.Unlike;

                string pattern = DataUtility.ConvertToString(owner, executionOptions, value);

                // Counts wildcards by the length lost when they are removed. For example, '%ab%'
                // has length 4 and 'ab' has length 2, so percentCount is 2.
                int percentCount = pattern.Length - pattern.Replace("%", "").Length;
                int underscoreCount = pattern.Length - pattern.Replace("_", "").Length;

                string filterText = null;
                decimal? probability = null;

                // An empty pattern leaves filterText null, which later returns null.
                if (string.IsNullOrEmpty(pattern))
                {
                    filterText = null;
                    probability = null;
                }
                else if (percentCount == 0 && underscoreCount == 0)
                {
                    filterText = $"{fieldDefinition.FilterNameNn}%20eq%20{encodedValue}";
                    probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, value, negate);
                }
                else if (underscoreCount == 0 && percentCount == 1 && pattern.StartsWith("%") && fieldDefinition.MinimumLengthPadding != TextPadding.Right)
                {
                    string suffix = pattern.Substring(1);
                    // The fragment is encoded with a minimum length of 0 instead of the field's
                    // own minimum, and with TextPadding.Left.
                    string encodedSuffix = ConvertValueToEdmTypeValue(owner, executionOptions, suffix, fieldDefinition.DotnetDataType, fieldDefinition.NameWithOrigin, 0, TextPadding.Left, null);

                    filterText = $"endswith({fieldDefinition.FilterNameNn},{encodedSuffix})";
                    probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, encodedSuffix, negate);
                }
                else if (underscoreCount == 0 && percentCount == 1 && pattern.EndsWith("%") && fieldDefinition.MinimumLengthPadding != TextPadding.Left)
                {
                    string prefix = pattern.Substring(0, pattern.Length - 1);
                    string encodedPrefix = ConvertValueToEdmTypeValue(owner, executionOptions, prefix, fieldDefinition.DotnetDataType, fieldDefinition.NameWithOrigin, 0, TextPadding.Left, null);

                    filterText = $"startswith({fieldDefinition.FilterNameNn},{encodedPrefix})";
                    probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, encodedPrefix, negate);
                }

                // Reached only for patterns that the exact, endswith and startswith forms could
                // not express. These coarse filters are not built for Unlike.
                if (filterText == null && !string.IsNullOrEmpty(pattern) && !negate)
                {
                    // The length check needs a known maximum length. Without one, only the
                    // contains or substringof fallback below is tried.
                    if (fieldDefinition.MaximumLengthCharacters.HasValue)
                    {
                        string withoutWildcards = pattern.Replace(gwm.ToString(), null);

                        // If the pattern without gwm characters is longer than the field's maximum
                        // length, no value can match. The filter is then the always-false "1 eq
                        // 0".
                        if (withoutWildcards.Length > fieldDefinition.MaximumLengthCharacters)
                        {
                            filterText = "1 eq 0";
                        }
                        else if (pattern.Contains(gwn))
                        {
                            // Empty pieces are dropped, and FirstOrDefault gives null when nothing
                            // is left, in which case no fragment is built here.
                            string longestPart = pattern
                                .Split(gwo, StringSplitOptions.RemoveEmptyEntries)
                                .OrderByDescending(part => part.Length)
                                .FirstOrDefault();

                            if (!string.IsNullOrEmpty(longestPart))
                            {
                                string encodedPart = ConvertValueToEdmTypeValue(owner, executionOptions, longestPart, fieldDefinition.DotnetDataType, fieldDefinition.NameWithOrigin, 0, TextPadding.Left, null);

                                // An EDM version of 4 or higher uses contains(field, part); lower
                                // versions use substringof(part, field), which takes its arguments
                                // in the opposite order.
                                if (SupportedEdmVersion >= 4)
                                {
                                    filterText = $"(length({fieldDefinition.FilterNameNn}) ge {withoutWildcards.Length} and contains({fieldDefinition.FilterNameNn},{encodedPart}))";
                                }
                                else
                                {
                                    filterText = $"(length({fieldDefinition.FilterNameNn}) ge {withoutWildcards.Length} and substringof({encodedPart},{fieldDefinition.FilterNameNn}))";
                                }

                                probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, longestPart, negate);
                            }
                        }
                    }

                    // This runs when no maximum length is known or when the branch above produced
                    // nothing. It searches only for the longest piece, so it can match more rows
                    // than the pattern does.
                    if (string.IsNullOrEmpty(filterText))
                    {
                        string longestPart = pattern
                            .Split(gwo, StringSplitOptions.RemoveEmptyEntries)
                            .OrderByDescending(part => part.Length)
                            .FirstOrDefault();

                        if (!string.IsNullOrEmpty(longestPart))
                        {
                            string encodedPart = ConvertValueToEdmTypeValue(owner, executionOptions, longestPart, fieldDefinition.DotnetDataType, fieldDefinition.NameWithOrigin, 0, TextPadding.Left, null);

                            if (SupportedEdmVersion >= 4)
                            {
                                filterText = $"contains({fieldDefinition.FilterNameNn}, {encodedPart})";
                            }
                            else
                            {
                                filterText = $"substringof({encodedPart},{fieldDefinition.FilterNameNn})";
                            }

                            probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, longestPart, negate);
                        }
                    }
                }

                // Covers an empty pattern, an Unlike that needed the coarse path, and a pattern
                // whose split left no usable piece.
                if (string.IsNullOrEmpty(filterText))
                {
                    return null;
                }

                // Unlike is the negation of the whole built expression: equality, startswith or
                // endswith.
                if (negate)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'not like'.", "itgenoda694");

                    // For example, Unlike 'abc%' becomes 'not(startswith(Field,<abc>))'.
                    filterText = "not(" + filterText + ")";
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'like'.", "itgenoda695");
                }

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.Contains:
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'contains'.", "itgenoda696");

                string filterText;

                // Contains uses the value encoded at the start, with the same choice between the
                // EDM 4 and earlier function forms as above.
                if (SupportedEdmVersion >= 4)
                {
                    filterText = $"contains({fieldDefinition.FilterNameNn}, {encodedValue})";
                }
                else
                {
                    filterText = $"substringof({encodedValue},{fieldDefinition.FilterNameNn})";
                }

                var probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, value, false);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.Between:
            case CompareOperator.NotBetween:
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'contains'.", "itgenoda697");

                // The second bound is encoded on its own, using the field's minimum length and
                // padding.
                string encodedValue2 = ConvertValueToEdmTypeValue(owner, executionOptions, value2, fieldDefinition.DotnetDataType, fieldDefinition.NameWithOrigin, fieldDefinition.MinimumLengthCharacters, fieldDefinition.MinimumLengthPadding, null);

                // When either bound encodes to a null literal, no range fragment is built.
                if (encodedValue == "null" || encodedValue2 == "null")
                {
                    return null;
                }

                bool negate = compareOperator == CompareOperator.NotBetween;

                // Both bounds are inclusive. For example, Between 1 and 10 gives
                // 'Field%20ge%20<1>%20and%20Field%20le%20<10>', and NotBetween wraps that text in
                // not(...).
                string filterText = $"{fieldDefinition.FilterNameNn}%20ge%20{encodedValue}%20and%20{fieldDefinition.FilterNameNn}%20le%20{encodedValue2}";

                if (negate)
                {
                    filterText = "not(" + filterText + ")";
                }

                var probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, value, negate);

                return new ODataFilter { LogicalOperator = logicalOperator, FilterText = filterText, Probability = probability };
            }

            case CompareOperator.In:
            case CompareOperator.NotIn:
            {
                // A value that is not enumerable cannot be expanded into a list, so no filter is
                // built.
                if (value is not IEnumerable values)
                {
                    return null;
                }

                // The elements are copied into a list so they can be counted against the limit and
                // then enumerated a second time to build the children.
                var elements = new List<object>(4);

                foreach (object element in values)
                {
                    elements.Add(element);
                }

                // Lists longer than MaxRewriteInCount are not expanded. Each element would add its
                // own child comparison to the request.
                if (elements.Count > MaxRewriteInCount)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Do not rewrite {logicalOperator} with {elements.Count:N0} elements to an OData3 compatible OR/AND.", "itgenoda818");

                    return null;
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Rewrite {logicalOperator} to a list of AND/ORs with {elements.Count:N0} elements of {fieldDefinition.DotnetDataTypeChecked} data type.", "itgenoda819");

                // The parent carries no filter text. It groups the children and keeps the filter's
                // own logical operator.
                var oDataFilter = new ODataFilter { LogicalOperator = logicalOperator, ChildFilters = new ODataFilterCollection() };

                bool negate = compareOperator == CompareOperator.NotIn;

                foreach (object element in elements)
                {
                    // Each element is encoded separately, using the checked data type and the
                    // field's minimum length and padding.
                    string elementEncodedValue = ConvertValueToEdmTypeValue(owner, executionOptions, element, fieldDefinition.DotnetDataTypeChecked, fieldDefinition.NameWithOrigin, fieldDefinition.MinimumLengthCharacters, fieldDefinition.MinimumLengthPadding, null);

                    string edmOperator;
                    LogicalOperator childLogicalOperator;

                    // NotIn is expressed as 'ne' children joined by And, and In as 'eq' children
                    // joined by Or. For example, In [1, 2, 3] gives three eq children, each marked
                    // Or.
                    if (negate)
                    {
                        edmOperator = "ne";
                        childLogicalOperator = LogicalOperator.And;
                    }
                    else
                    {
                        edmOperator = "eq";
                        childLogicalOperator = LogicalOperator.Or;
                    }

                    string filterText = $"{fieldDefinition.FilterNameNn}%20{edmOperator}%20{elementEncodedValue}";

                    // Each child gets its own probability, so the probability depends on each
                    // compared element.
                    var probability = GetEqualityProbability(owner, executionOptions, fieldDefinition, element, negate);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Using field '{fieldDefinition.FilterNameNn}' from object '{dataObject}' for server-side filtering operator '{compareOperator}' as '{filterText}' (probability {probability:N5}).", "itgenoda698");

                    oDataFilter.ChildFilters.Add(new ODataFilter { LogicalOperator = childLogicalOperator, FilterText = filterText, Probability = probability });
                }

                return oDataFilter;
            }

            default:
            {
                // Operators with no case above write a trace line and return null, so they get no
                // server-side fragment.
                DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{fieldDefinition.FilterNameNn}' from object '{dataObject}' for server-side filtering, since it is a not yet supported construct.", "itgenoda699");

                return null;
            }
        }
    }
}
