using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield
{
    /// <summary>
    /// Provider to handle Twinfield accounting data over webservices with SOAP bodies.
    /// </summary>
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        /// <summary>
        /// Name of the attribute holding the result of a Twinfield operation.
        /// </summary>
        private const string cResultProperty = "result";

        /// <summary>
        /// Name of the value which indicates a Twinfield failure.
        /// </summary>
        private const string cFailure = "0";

        /// <summary>
        /// XML element names of the Twinfield dimension inside a dimensions envelope.
        /// </summary>
        private const string cDimensionElement = "dimension";

        /// <summary>
        /// Element names which are removed from an item before it is written back.
        /// </summary>
        private static readonly HashSet<string> ElementsToStrip;

        /// <summary>
        /// Attribute names which are kept on an item before it is written back.
        /// </summary>
        private static readonly HashSet<string> AttributesToKeep;

        /// <summary>
        /// Element names whose type attribute is kept on an item before it is written back.
        /// </summary>
        private static readonly HashSet<string> TypeAttributeParents;

        /// <summary>
        /// Applies all filters of a statement which selects the rows to write to one existing row; all
        /// filters must be combined with 'and'.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="queryObject">Query with the filters selecting the rows to write.</param>
        /// <param name="existingFields">Fields of the existing row.</param>
        /// <param name="existingValues">Values of the existing row.</param>
        /// <returns>True if all filters match.</returns>
        private bool MatchesAllFilters(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, DatabaseColumnDefinitionCollection existingFields, ISparseArray existingValues)
        {
            if (!queryObject.AreAllFiltersAnd)
            {
                throw CreateTranslatedException(owner, executionOptions, "itgentfr540", "fenladex_twinfield_write_filter_and_only", "Only filters combined with 'and' can select the rows to write; rewrite the where clause or select the rows first.");
            }

            // Each filter must be a plain comparison of one field against values. Subqueries and
            // equations are refused with the same message as 'or'.
            foreach (SimpleFilter filter in queryObject.GetAllFilters())
            {
                if (filter.Field == null || filter.SubQueryObject != null || filter.EquationOperation != EquationOperation.None)
                {
                    throw CreateTranslatedException(owner, executionOptions, "itgentfr540", "fenladex_twinfield_write_filter_and_only", "Only filters combined with 'and' can select the rows to write; rewrite the where clause or select the rows first.");
                }

                // A field unknown to the existing row reads as null, which only the is-null
                // comparison accepts.
                object? actualValue = GetColumnValueByName(existingFields, existingValues, filter.Field.Name);
                if (!MatchesCompareOperator(owner, executionOptions, filter.CompareOperator, actualValue, filter.Value, filter.Value2))
                {
                    return false;
                }
            }

            // With no filters at all, every existing row matches.
            return true;
        }

        /// <summary>
        /// Applies a comparison operator on an actual value with a filter value.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="operatorType">Comparison operator.</param>
        /// <param name="actualValue">Actual value of the row.</param>
        /// <param name="filterValue">Filter value.</param>
        /// <param name="filterValue2">Second filter value of a between.</param>
        /// <returns>True if the actual value matches the filter.</returns>
        private static bool MatchesCompareOperator(GlobalState owner, ExecutionOptions executionOptions, CompareOperator operatorType, object? actualValue, object? filterValue, object? filterValue2)
        {
            switch (operatorType)
            {
                case CompareOperator.IsNull:

                    // An empty text counts as null, as it does when matching items.
                    return actualValue == null || (actualValue is string actualText && actualText.Length == 0);

                case CompareOperator.Equals:

                    // A null value on either side never matches any comparison, not even <>.
                    return actualValue != null && filterValue != null && CompareValues(owner, executionOptions, actualValue, filterValue) == 0;

                case CompareOperator.NotEqual:

                    return actualValue != null && filterValue != null && CompareValues(owner, executionOptions, actualValue, filterValue) != 0;

                case CompareOperator.MoreThan:

                    return actualValue != null && filterValue != null && CompareValues(owner, executionOptions, actualValue, filterValue) > 0;

                case CompareOperator.MoreThanOrEqual:

                    return actualValue != null && filterValue != null && CompareValues(owner, executionOptions, actualValue, filterValue) >= 0;

                case CompareOperator.LessThan:

                    return actualValue != null && filterValue != null && CompareValues(owner, executionOptions, actualValue, filterValue) < 0;

                case CompareOperator.LessThanOrEqual:

                    return actualValue != null && filterValue != null && CompareValues(owner, executionOptions, actualValue, filterValue) <= 0;

                case CompareOperator.Between:

                    return actualValue != null && filterValue != null && filterValue2 != null
                        && CompareValues(owner, executionOptions, actualValue, filterValue) >= 0
                        && CompareValues(owner, executionOptions, actualValue, filterValue2) <= 0;

                case CompareOperator.In:
                case CompareOperator.NotIn:

                    // A string is enumerable, so it is refused here rather than treated as a list
                    // of characters. A null row value matches neither in nor not in.
                    if (actualValue == null || !(filterValue is System.Collections.IEnumerable filterValues) || filterValue is string)
                    {
                        return false;
                    }

                    bool containsActualValue = filterValues.Cast<object>().Any(delegate (object candidateValue)
                        {
                            return candidateValue != null && CompareValues(owner, executionOptions, actualValue, candidateValue) == 0;
                        });

                    return operatorType == CompareOperator.In ? containsActualValue : !containsActualValue;

                case CompareOperator.Like:
                case CompareOperator.NotLike:

                    if (actualValue == null || filterValue == null)
                    {
                        return false;
                    }

                    // Regex.Escape leaves % and _ alone, so they can be turned into wildcards
                    // after escaping. For example "10_%" becomes "^10..*$". Matching is case
                    // sensitive.
                    string pattern = '^' + Regex.Escape(Convert.ToString(filterValue, CultureInfo.InvariantCulture) ?? string.Empty)
                        .Replace("%", ".*")
                        .Replace("_", ".") + '$';

                    bool isLikeMatch = Regex.IsMatch(Convert.ToString(actualValue, CultureInfo.InvariantCulture) ?? string.Empty, pattern, RegexOptions.Singleline | RegexOptions.CultureInvariant);
                    return operatorType == CompareOperator.Like ? isLikeMatch : !isLikeMatch;

                default:

                    throw new ValidationException(owner, executionOptions, "itgentfr541", TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_twinfield_write_filter_operator_par1", @"The comparison {0} can not select rows to write; use =, <>, <, >, between, in, like or is null.").FormatSafe(operatorType));
            }
        }

        /// <summary>
        /// Compares two values as numbers, dates or texts.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>Negative, zero or positive depending on the comparison outcome.</returns>
        private static int CompareValues(GlobalState owner, ExecutionOptions executionOptions, object left, object right)
        {
            if (IsNumericValue(left) && IsNumericValue(right))
            {
                // Mixed numeric types compare as decimals, so 2 and 2.0 are equal. A double or
                // float that is NaN or beyond decimal's range makes Convert.ToDecimal throw
                // OverflowException.
                return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
            }

            if (left is DateTime leftDateTime && right is DateTime rightDateTime)
            {
                return leftDateTime.CompareTo(rightDateTime);
            }

            if (left is bool leftBoolean && right is bool rightBoolean)
            {
                return leftBoolean.CompareTo(rightBoolean);
            }

            // Any other pair, including a number against a text, compares as ordinal texts. For
            // example 10 against "9" compares "10" with "9" and comes out smaller.
            return string.CompareOrdinal(DataBasicUtility.ConvertToString(owner, executionOptions, left), DataBasicUtility.ConvertToString(owner, executionOptions, right));
        }

        /// <summary>
        /// Checks whether a value is one of the numeric .NET types.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <returns>True if the value is a number.</returns>
        private static bool IsNumericValue(object value)
        {
            return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong || value is float || value is double || value is decimal;
        }

        /// <summary>
        /// Builds an envelope to search and read dimensions of a certain type.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="soapObjectDefinition">Collection table which types to search.</param>
        /// <param name="office">Company code of the users live data.</param>
        /// <param name="filterparameterList">Collected parameters from the SQL-where-clause of the statement.</param>
        /// <param name="code">Code of the dimension.</param>
        /// <param name="canUseFilter">Can the code of the filter be used, i.e. is the code not known?</param>
        /// <returns>Envelope.</returns>
        private XElement BuildDimensionElement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SoapObjectDefinition soapObjectDefinition, string office, ParameterList filterparameterList, string? code, bool canUseFilter)
        {
            DatabaseColumnDefinitionCollection fieldDefinitions = soapObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            XElement dimensionSearchElement = new XElement(cDimensionElement);
            dimensionSearchElement.Add(new XElement(OfficeColumn, office));
            dimensionSearchElement.Add(new XElement("type", soapObjectDefinition.Topic));

            if (canUseFilter)
            {
                // With a filter, the code must come from the row's own parameters. A row without
                // one cannot name its dimension.
                code = DataBasicUtility.ConvertToString(owner, executionOptions, GetParameterValueBySourcePath(fieldDefinitions, filterparameterList, DimensionCodePath, out _));

                if (string.IsNullOrEmpty(code))
                {
                    throw CreateTranslatedException(owner, executionOptions, "itgentfr537", "fenladex_twinfield_write_code_missing_par1", "A row of {0} has no code to write.", soapObjectDefinition.TableName);
                }
            }
            else
            {
                bool hasCode;
                object? selectionCode = GetParameterValueBySourcePath(fieldDefinitions, filterparameterList, DimensionCodePath, out hasCode);

                // The code is fixed once the dimension exists. A parameter that repeats the same
                // code is allowed, but a different one is refused.
                if (selectionCode != null && hasCode && !string.Equals(DataBasicUtility.ConvertToString(owner, executionOptions, selectionCode), code, StringComparison.Ordinal))
                {
                    throw CreateTranslatedException(owner, executionOptions, "itgentfr542", "fenladex_twinfield_write_code_immutable_par1", "The code of a row of {0} can not be changed; insert a new row and delete the old one.", soapObjectDefinition.TableName);
                }
            }

            dimensionSearchElement.Add(new XElement("code", code));

            foreach (Parameter parameter in filterparameterList)
            {
                // The code column is skipped because the code element has already been added.
                if (TryGetXmlColumn(fieldDefinitions, parameter.Name, out XmlDatabaseColumnDefinition? currentField, out string?[]? segments, out bool isValueAttribute) 
                    && !string.Equals(currentField.SourcePath, DimensionCodePath, StringComparison.Ordinal))
                {
                    if (string.Equals(currentField.SourcePath, DimensionStatusPath, StringComparison.Ordinal))
                    {
                        // Status is written as an attribute of the dimension, and only when a
                        // value is given.
                        if (parameter.Value != null)
                        {
                            dimensionSearchElement.SetAttributeValue("status", FormatValueForXml(owner, executionOptions, parameter.Value, currentField));
                        }
                    }
                    else if (!canUseFilter || parameter.Value != null)
                    {
                        SetValueAtPath(dimensionSearchElement, segments, isValueAttribute, FormatValueForXml(owner, executionOptions, parameter.Value, currentField));
                    }
                }
            }

            return dimensionSearchElement;
        }

        /// <summary>
        /// Writes to the dimensions collection the row of a collection, retrying on optimistic concurrency conflicts.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="soapObjectDefinition">Collection table.</param>
        /// <param name="values">Column values of the row to insert or change, or null for delete.</param>
        /// <param name="partitionCode">Company code of the row.</param>
        /// <param name="operation">Operation to do.</param>
        /// <param name="existing">Fields and values of the existing row, or null for inserts.</param>
        private void DimensionWriteWithRetry(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SoapObjectDefinition soapObjectDefinition, ParameterList? values, string partitionCode, RowAction operation, (ISparseArray Values, DatabaseColumnDefinitionCollection Fields)? existing)
        {
            const int cMaxAttempts = 4;

            for (int attempt = 1; ; attempt++)
            {
                // At most four attempts: on the fourth, writeDespiteConflict is true, so
                // TryWriteOnce never returns false and the loop ends by returning or by an
                // exception from ValidateResponse. Each attempt reads the dimension again, so a
                // retry works on fresh items and a fresh touched value.
                if (TryWriteOnce(owner, executionOptions, sqlExecutionStep, soapObjectDefinition, values, partitionCode, operation, existing, attempt >= cMaxAttempts))
                {
                    return;
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Twinfield reported a concurrent change of the dimension written to {soapObjectDefinition.TableName} on attempt {attempt}; read again and repeat.", "itgentfr556", LoggingLevel.Debug, tableName: soapObjectDefinition.TableName);

                // The pause grows linearly with the attempt: 1000, 2000 and 3000 before attempts
                // two, three and four, 6000 in all.
                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, 1000 * attempt, "itgentfr557", "twinfield write conflict", partitionCode);

                // Cancellation is checked only after the pause, so a cancelled statement still
                // waits out the current pause but starts no new attempt.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Writes to the dimensions collection the row of a collection.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="soapObjectDefinition">Collection table.</param>
        /// <param name="values">Column values of the row to insert or change, or null for delete.</param>
        /// <param name="partitionCode">Company code of the row.</param>
        /// <param name="operation">Operation to do.</param>
        /// <param name="existing">Fields and values of the existing row, or null for inserts.</param>
        /// <param name="writeDespiteConflict">Write the row even if unchanged reporting a concurrency conflict.</param>
        /// <returns>True if the row is written; false if Twinfield reported an unchanged concurrency conflict.</returns>
        private bool TryWriteOnce(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SoapObjectDefinition soapObjectDefinition, ParameterList? values, string partitionCode, RowAction operation, (ISparseArray Values, DatabaseColumnDefinitionCollection Fields)? existing, bool writeDespiteConflict)
        {
            DatabaseColumnDefinitionCollection fields = soapObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            // The office comes from the existing row's partition column. It falls back to
            // ResolveOfficeCode for inserts, and also when that column is null.
            string office = existing == null
                ? ResolveOfficeCode(owner, executionOptions, sqlExecutionStep, values, partitionCode, soapObjectDefinition)
                : DataBasicUtility.ConvertToString(owner, executionOptions, GetColumnValueByName(existing.Value.Fields, existing.Value.Values, PartitionCodeColumnName)) ?? ResolveOfficeCode(owner, executionOptions, sqlExecutionStep, values, partitionCode, soapObjectDefinition);

            string? dimensionCode = existing != null
                ? DataBasicUtility.ConvertToString(owner, executionOptions, GetColumnValueBySourcePath(existing.Value.Fields, existing.Value.Values, DimensionCodePath))
                : DataBasicUtility.ConvertToString(owner, executionOptions, values == null ? null : GetParameterValueBySourcePath(fields, values, DimensionCodePath, out _));

            // The dimension code is the key of the read and of the write, so an empty or null code
            // stops the statement before any request is sent.
            if (string.IsNullOrEmpty(dimensionCode))
            {
                throw CreateTranslatedException(owner, executionOptions, "itgentfr543", "fenladex_twinfield_write_parent_missing_par1", "Name the dimension the row of {0} belongs to.", soapObjectDefinition.TableName);
            }

            string xPath = soapObjectDefinition.XPath ?? throw new DraritixSystemException(owner, executionOptions, "itgentfr581", "Missing XPath of the collection table.");
            string[] xPathParts = xPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // The last XPath segment names the item and the rest names its container. For example
            // "x/y/z" gives container ["x", "y"] and item "z".
            string itemName = xPathParts[xPathParts.Length - 1];
            string[] containerPath = xPathParts.Take(xPathParts.Length - 1).ToArray();
            // A column belongs to the item when its source path starts with this prefix. The
            // remainder is the path inside the item: prefix + "q/r" becomes ["q", "r"].
            string fieldPathPrefix = DimensionPath + soapObjectDefinition.XPath + "/";

            XElement fullDimension = ReadDimension(owner, executionOptions, sqlExecutionStep, soapObjectDefinition, office, dimensionCode);

            // A missing container gives no items. An insert then creates the container in the
            // write envelope.
            List<XElement> dimensionItems = FindElementByPath(fullDimension, containerPath)?.Elements(itemName).ToList() ?? new List<XElement>();

            // Each item is stripped on a deep copy, so the lists keep the same order and length.
            // The index found in dimensionItems therefore addresses the same item in
            // updatedDimensionItems, and matching still sees the unstripped values.
            List<XElement> updatedDimensionItems = dimensionItems.Select(delegate (XElement item)
            {
                return RemoveNonDimensionContent(new XElement(item));
            }).ToList();

            switch (operation)
            {
                case RowAction.Text:

                    {
                        XElement newItem = new XElement(itemName);
                        ParameterList valuesToWrite = values ?? throw new DraritixSystemException(owner, executionOptions, "itgentfr582", "Missing values of the row to add.");

                        foreach (Parameter parameter in valuesToWrite)
                        {
                            // Only non-null values of columns below the item prefix are written.
                            // Any other parameter of the row is ignored for a new item.
                            if (parameter.Value != null && TryGetXmlColumn(fields, parameter.Name, out XmlDatabaseColumnDefinition? currentField, out _, out bool isValueAttribute) && currentField.SourcePath != null && currentField.SourcePath.StartsWith(fieldPathPrefix, StringComparison.Ordinal))
                            {
                                SetValueAtPath(newItem, currentField.SourcePath.Substring(fieldPathPrefix.Length).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries), isValueAttribute, FormatValueForXml(owner, executionOptions, parameter.Value, currentField));
                            }
                        }

                        updatedDimensionItems.Add(newItem);
                    }

                    break;

                case RowAction.Number:
                case RowAction.Date:

                    {
                        if (existing == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgentfr583", "Missing existing row of the collection.");
                        }

                        // Matching runs on the unstripped items read from the service, not on the
                        // stripped copies. The copies may lack elements and attributes that the
                        // row's columns compare against.
                        int existingItemIndex = FindMatchingRowIndex(owner, executionOptions, dimensionItems, fields, fieldPathPrefix, existing.Value.Values, existing.Value.Fields);

                        if (existingItemIndex < 0)
                        {
                            throw CreateTranslatedException(owner, executionOptions, "itgentfr544", "fenladex_twinfield_write_item_gone_par2", "The row of {0} of dimension {1} was changed or removed in Twinfield since it was read; read it again and repeat the statement.", soapObjectDefinition.TableName, dimensionCode);
                        }

                        if (operation == RowAction.Date)
                        {
                            // A removed item is simply left out of the collection. Every other
                            // item is sent back unchanged.
                            updatedDimensionItems.RemoveAt(existingItemIndex);
                        }
                        else
                        {
                            ParameterList valuesToWrite = values ?? throw new DraritixSystemException(owner, executionOptions, "itgentfr584", "Missing values of the row to change.");

                            foreach (Parameter parameter in valuesToWrite)
                            {
                                if (TryGetXmlColumn(fields, parameter.Name, out XmlDatabaseColumnDefinition? currentField, out _, out bool isValueAttribute) && currentField.SourcePath != null && currentField.SourcePath.StartsWith(fieldPathPrefix, StringComparison.Ordinal))
                                {
                                    // Unlike an insert, a null value is not skipped here.
                                    // SetValueAtPath writes it as an empty text, so the element or
                                    // attribute stays in place with no content.
                                    SetValueAtPath(updatedDimensionItems[existingItemIndex], currentField.SourcePath.Substring(fieldPathPrefix.Length).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries), isValueAttribute, FormatValueForXml(owner, executionOptions, parameter.Value, currentField));
                                }
                            }
                        }
                    }

                    break;
            }

            XElement updatedDimensionSearchEnvelope = new XElement(cDimensionElement,
                new XElement(OfficeColumn, office),
                new XElement("type", soapObjectDefinition.Topic),
                new XElement("code", dimensionCode));

            // The touched value read with the dimension goes back with the write, so the service
            // can detect a change made in between. It is left out when the read returned none or
            // an empty one.
            string? existingTouched = fullDimension.Element("touched")?.Value;

            if (!string.IsNullOrEmpty(existingTouched))
            {
                updatedDimensionSearchEnvelope.Add(new XElement("touched", existingTouched));
            }

            XElement containerElement = updatedDimensionSearchEnvelope;

            foreach (string child in containerPath)
            {
                XElement nextElement = new XElement(child);

                containerElement.Add(nextElement);

                containerElement = nextElement;
            }

            // The write carries the whole collection, not just the changed item, nested under the
            // same container path as in the read.
            containerElement.Add(updatedDimensionItems);

            XElement updateDimensionResponse = SendProcessXmlRequest(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        soapObjectDefinition,
                        office,
                        updatedDimensionSearchEnvelope,
                        $"{operation.ToString().ToLowerInvariant()} {soapObjectDefinition.TableName} of {dimensionCode}",
                        "WRITE");

            // Only the conflict this check detects is retried. Any other response, and every
            // response on the last attempt, goes to ValidateResponse.
            if (!writeDespiteConflict && IsSuccessResponse(updateDimensionResponse))
            {
                return false;
            }

            ValidateResponse(owner, executionOptions, soapObjectDefinition, office, updateDimensionResponse, false, null);

            return true;
        }

        /// <summary>
        /// Checks whether a response reports an optimistic concurrency conflict on an unchanged item.
        /// </summary>
        /// <param name="response">Response to inspect.</param>
        /// <returns>True if the response reports such a conflict.</returns>
        private static bool IsSuccessResponse(XElement response)
        {
            // True only when the result attribute holds the failure value and some element of the
            // response, the root included, passes IsUnchangedConcurrencyConflict. A successful
            // result never counts, whatever it contains.
            return string.Equals(response.Attribute(cResultProperty)?.Value, cFailure, StringComparison.Ordinal) && response.DescendantsAndSelf().Any(IsUnchangedConcurrencyConflict);
        }

        /// <summary>
        /// Finds the index of an existing item based on the current column values.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="dimensionItems">Items.</param>
        /// <param name="fields">Column definitions of the collection.</param>
        /// <param name="fieldPathPrefix">XML path prefix of the item.</param>
        /// <param name="values">Values to match.</param>
        /// <param name="columns">Column definitions to read the values from.</param>
        /// <returns>Index of the matching item, or -1.</returns>
        private static int FindMatchingRowIndex(GlobalState owner, ExecutionOptions executionOptions, List<XElement> dimensionItems, DatabaseColumnDefinitionCollection fields, string fieldPathPrefix, ISparseArray values, DatabaseColumnDefinitionCollection columns)
        {
            // The first matching item wins, so with duplicate items only the first is changed or
            // removed. When no column lies below the prefix, every item matches and index 0 is
            // returned for a non-empty list.
            for (int index = 0; index < dimensionItems.Count; index++)
            {
                bool isMatch = true;

                foreach (DatabaseColumn field in fields)
                {
                    if (field is XmlDatabaseColumnDefinition xmlColumn
                        && xmlColumn.SourcePath != null
                        && xmlColumn.SourcePath.StartsWith(fieldPathPrefix, StringComparison.Ordinal))
                    {
                        string[] path = xmlColumn.SourcePath.Substring(fieldPathPrefix.Length).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                        string? xmlValue = GetValueAtPath(dimensionItems[index], path, xmlColumn.XmlType == XmlTypeCode.Attribute);
                        string? fieldValue = FormatValueForXml(owner, executionOptions, GetColumnValueByName(columns, values, xmlColumn.Name), xmlColumn);

                        // Null and empty count as equal. Otherwise the texts must be ordinally
                        // equal, equal as numbers, or equal ignoring case; for example "1.50"
                        // matches "1.5".
                        if (!string.Equals(xmlValue ?? string.Empty, fieldValue ?? string.Empty, StringComparison.Ordinal) && !AreEquivalentValues(xmlValue, fieldValue))
                        {
                            isMatch = false;

                            break;
                        }
                    }
                }

                if (isMatch)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Checks whether two texts hold the same number, or else are equal ignoring case.
        /// </summary>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <returns>True if both texts are equal numbers, or equal texts ignoring case.</returns>
        private static bool AreEquivalentValues(string? left, string? right)
        {
            // Both texts must parse as invariant numbers for a numeric comparison. "1e2" and "100"
            // are equal, while "1,5" does not parse.
            if (decimal.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal leftNumber)
                && decimal.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal rightNumber))
            {
                return leftNumber == rightNumber;
            }

            return string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds an envelope to search the collections of a dimension.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="soapObjectDefinition">Collection to search.</param>
        /// <param name="office">Company code.</param>
        /// <param name="dimensionCode">Code of the dimension.</param>
        /// <returns>Dimension envelope.</returns>
        private XElement ReadDimension(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SoapObjectDefinition soapObjectDefinition, string office, string dimensionCode)
        {
            XElement readEnvelope = new XElement("read",
                new XElement("type", "dimensions"),
                new XElement(OfficeColumn, office),
                new XElement("dimtype", soapObjectDefinition.Topic),
                new XElement("code", dimensionCode));

            XElement dimensionResponse = SendProcessXmlRequest(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        soapObjectDefinition,
                        office,
                        readEnvelope,
                        $"read {soapObjectDefinition.Topic} {dimensionCode}",
                        "READ");

            // The whole response is returned, and callers search for items and the touched value
            // starting from its root.
            ValidateResponse(owner, executionOptions, soapObjectDefinition, office, dimensionResponse, false, null);

            return dimensionResponse;
        }

        /// <summary>
        /// Converts a partially filled item into a structure accepted for updating the dimension.
        /// </summary>
        /// <param name="xNode">Partially filled item.</param>
        /// <returns>Item with only changes.</returns>
        private static XElement RemoveNonDimensionContent(XElement xNode)
        {
            // The lists are snapshots taken with ToList, so removing attributes and elements does
            // not alter the sequences being enumerated.
            foreach (XElement đescendant in xNode.DescendantsAndSelf().ToList())
            {
                foreach (XAttribute attribute in đescendant.Attributes().ToList())
                {
                    string name = attribute.Name.LocalName;

                    // An attribute survives if it is in AttributesToKeep, if it is "type" on an
                    // element in TypeAttributeParents, or if it is named "status" on any element.
                    if (!AttributesToKeep.Contains(name) && !(name == "type" && TypeAttributeParents.Contains(đescendant.Name.LocalName)) && !name.Equals("status"))
                    {
                        attribute.Remove();
                    }
                }
            }

            // Descendants excludes the item itself. A "type" element is never stripped, even when
            // ElementsToStrip contains it.
            IEnumerable<XElement> farAwayElements = xNode.Descendants().Where(delegate (XElement c)
            {
                return ElementsToStrip.Contains(c.Name.LocalName) && c.Name.LocalName != "type";
            }).ToList();

            foreach (XElement farAway in farAwayElements)
            {
                farAway.Remove();
            }

            return xNode;
        }

        /// <summary>
        /// Finds the definition of a column by its name for the existing values.
        /// </summary>
        /// <param name="fieldDefinitions">Column definitions of the collection.</param>
        /// <param name="name">Name of the column.</param>
        /// <param name="field">Column definition.</param>
        /// <param name="segments">Element path of the column, excluding its first element.</param>
        /// <param name="isValueAttribute">Is the value a value attribute of the item?</param>
        /// <returns>True if the column maps to Twinfield data.</returns>
        private static bool TryGetXmlColumn(DatabaseColumnDefinitionCollection fieldDefinitions, string name, [NotNullWhen(true)] out XmlDatabaseColumnDefinition? field, [NotNullWhen(true)] out string?[]? segments, out bool isValueAttribute)
        {
            // Column names are matched ignoring case, and the first match is used. A column that
            // is not an XML column does not map.
            field = fieldDefinitions.FirstOrDefault(delegate (DatabaseColumn columnEnumerate)
            {
                return string.Equals(columnEnumerate.Name, name, StringComparison.OrdinalIgnoreCase);
            }) as XmlDatabaseColumnDefinition;

            segments = null;
            isValueAttribute = false;

            if (field == null || string.IsNullOrEmpty(field.SourcePath))
            {
                return false;
            }

            // These rules mirror RemoveNonDimensionContent. A column maps only when its value
            // would survive stripping, so nothing is written that the next write would strip
            // again.
            string[] timesegments = field.SourcePath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            // Minimal should be item/value.

            if (timesegments.Length < 2)
            {
                return false;
            }

            isValueAttribute = field.XmlType == XmlTypeCode.Attribute;

            string timelastSegment = timesegments[timesegments.Length - 1];

            if (isValueAttribute)
            {
                string timeprevSegment = timesegments.Length >= 2 ? timesegments[timesegments.Length - 2] : string.Empty;

                // A "status" attribute column maps only directly below the first element (two
                // segments). Deeper "status" attributes need to be in AttributesToKeep.
                if (!AttributesToKeep.Contains(timelastSegment) && !(timelastSegment == "type" && TypeAttributeParents.Contains(timeprevSegment)) && !(timelastSegment == "status" && timesegments.Length == 2))
                {
                    return false;
                }
            }
            else
            {
                // Together with the next check, this rejects any element column in ElementsToStrip
                // at any depth from two up, except "type".
                if (ElementsToStrip.Contains(timelastSegment) && timesegments.Length == 2 && !(timelastSegment == "type"))
                {
                    return false;
                }

                if (ElementsToStrip.Contains(timelastSegment) && timesegments.Length > 2 && !(timelastSegment == "type"))
                {
                    return false;
                }
            }

            // The first segment is dropped, so the path is relative to the element it is applied
            // to.
            segments = timesegments.Skip(1).ToArray();

            return true;
        }

        /// <summary>
        /// Sets a value below an item.
        /// </summary>
        /// <param name="item">Item element.</param>
        /// <param name="timesegments">Relative path of the value.</param>
        /// <param name="isValueAttribute">Is the value an attribute of the last segment?</param>
        /// <param name="value">Value.</param>
        private static void SetValueAtPath(XElement item, string?[] timesegments, bool isValueAttribute, string? value)
        {
            XElement parentElement = item;
            // For an attribute, the last segment is the attribute name rather than an element.
            // Missing elements along the path are created.
            int containerSegmentCount = isValueAttribute ? timesegments.Length - 1 : timesegments.Length;

            for (int containerSegmentIndex = 0; containerSegmentIndex < containerSegmentCount; containerSegmentIndex++)
            {
                XElement childElement = parentElement.Element(timesegments[containerSegmentIndex]!);

                if (childElement == null)
                {
                    childElement = new XElement(timesegments[containerSegmentIndex]!);

                    parentElement.Add(childElement);
                }

                parentElement = childElement;
            }

            if (isValueAttribute)
            {
                parentElement.SetAttributeValue(timesegments[timesegments.Length - 1]!, value ?? string.Empty);
            }
            else
            {
                parentElement.Value = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Finds a value below an item.
        /// </summary>
        /// <param name="item">Item element.</param>
        /// <param name="timesegments">Relative path of the value.</param>
        /// <param name="isValueAttribute">Is the value an attribute of the last segment?</param>
        /// <returns>Value if found; null otherwise.</returns>
        private static string? GetValueAtPath(XElement item, string?[] timesegments, bool isValueAttribute)
        {
            XElement parentElement = item;
            int containerSegmentCount = isValueAttribute ? timesegments.Length - 1 : timesegments.Length;

            // The walk stops early at a missing element, and the value is then null.
            for (int containerSegmentIndex = 0; containerSegmentIndex < containerSegmentCount && parentElement != null; parentElement = parentElement.Element(timesegments[containerSegmentIndex]!), containerSegmentIndex++)
            {
            }

            if (parentElement == null)
            {
                return null;
            }

            return isValueAttribute ? parentElement.Attribute(timesegments[timesegments.Length - 1]!)?.Value : parentElement.Value;
        }

        /// <summary>
        /// Finds the element below an item.
        /// </summary>
        /// <param name="item">Item element.</param>
        /// <param name="timesegments">Relative path of the element.</param>
        /// <returns>Element if found; null otherwise.</returns>
        private static XElement? FindElementByPath(XElement item, string[] timesegments)
        {
            XElement? parentElement = item;

            foreach (string segment in timesegments)
            {
                // An empty path returns the item itself. A missing segment makes every later
                // lookup null.
                parentElement = parentElement?.Element(segment);
            }

            return parentElement;
        }

        /// <summary>
        /// Formats a value as text for use in Twinfield XML.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="value">Value to format.</param>
        /// <param name="column">Column definition of the value.</param>
        /// <returns>Formatted value, or null when the value is null.</returns>
        private static string? FormatValueForXml(GlobalState owner, ExecutionOptions executionOptions, object? value, DatabaseColumn? column)
        {
            if (value == null)
            {
                return null;
            }

            if (value is DateTime dateTimeValue)
            {
                // Only the date part is written, as yyyyMMdd, and any time is dropped. A
                // DateTimeOffset keeps its own local date and drops its offset.
                return dateTimeValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }

            if (value is DateTimeOffset dateTimeOffsetValue)
            {
                return dateTimeOffsetValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }

            if (value is bool booleanValue)
            {
                return booleanValue ? "true" : "false";
            }

            if (value is decimal decimalValue)
            {
                // A decimal keeps its trailing zeros, for example 1.50m gives "1.50". Item
                // matching compares such texts numerically as well.
                return decimalValue.ToString(CultureInfo.InvariantCulture);
            }

            if (value is double doubleValue)
            {
                // "R" gives a text that parses back to the same double.
                return doubleValue.ToString("R", CultureInfo.InvariantCulture);
            }

            if (value is float floatValue)
            {
                return floatValue.ToString("R", CultureInfo.InvariantCulture);
            }

            if (value is IFormattable formattableValue)
            {
                return formattableValue.ToString(null, CultureInfo.InvariantCulture);
            }

            string? text = DataBasicUtility.ConvertToString(owner, executionOptions, value);

            // A boolean column holding text is lowercased, for example "True" becomes "true", to
            // match the booleans written above.
            if (column != null && string.Equals(column.DotnetDataType, "boolean", StringComparison.OrdinalIgnoreCase) && text != null)
            {
                return text.ToLowerInvariant();
            }

            return text;
        }

        /// <summary>
        /// Gets the value of a column by its name.
        /// </summary>
        /// <param name="columns">Column definitions.</param>
        /// <param name="values">Values of the row.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>Value of the column, or null when not found.</returns>
        private static object? GetColumnValueByName(DatabaseColumnDefinitionCollection columns, ISparseArray values, string? columnName)
        {
            // A null name finds no column. Names are otherwise matched ignoring case.
            if (columnName == null)
            {
                return null;
            }

            DatabaseColumn? column = columns.FirstOrDefault(delegate (DatabaseColumn columnEnumerate)
            {
                return string.Equals(columnEnumerate.Name, columnName, StringComparison.OrdinalIgnoreCase);
            });

            if (column != null)
            {
                return values[column.Position];
            }

            return null;
        }

        /// <summary>
        /// Gets the value of a column by its source path.
        /// </summary>
        /// <param name="columns">Column definitions.</param>
        /// <param name="values">Values of the row.</param>
        /// <param name="sourcePath">Source path of the column.</param>
        /// <returns>Value of the column, or null when not found.</returns>
        private static object? GetColumnValueBySourcePath(DatabaseColumnDefinitionCollection columns, ISparseArray values, string sourcePath)
        {
            DatabaseColumn? column = columns.FirstOrDefault(delegate (DatabaseColumn columnEnumerate)
            {
                return string.Equals(columnEnumerate.SourcePath, sourcePath, StringComparison.Ordinal);
            });

            if (column != null)
            {
                return values[column.Position];
            }

            return null;
        }

        /// <summary>
        /// Gets the value of a parameter for the column with a source path.
        /// </summary>
        /// <param name="columns">Column definitions.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="sourcePath">Source path of the column.</param>
        /// <param name="hasValue">Is a parameter for the column present?</param>
        /// <returns>Value of the parameter, or null when not found.</returns>
        private static object? GetParameterValueBySourcePath(DatabaseColumnDefinitionCollection columns, ParameterList parameters, string sourcePath, out bool hasValue)
        {
            DatabaseColumn? field = columns.FirstOrDefault(delegate (DatabaseColumn columnEnumerate)
            {
                return string.Equals(columnEnumerate.SourcePath, sourcePath, StringComparison.Ordinal);
            });

            hasValue = false;

            if (field == null)
            {
                return null;
            }

            Parameter? parameter = parameters.FirstOrDefault(delegate (Parameter parameterEnumerate)
            {
                return string.Equals(parameterEnumerate.Name, field.Name, StringComparison.OrdinalIgnoreCase);
            });

            // hasValue tells an absent parameter apart from one that is present with a null value.
            hasValue = parameter != null;

            return parameter?.Value;
        }
    }
}
