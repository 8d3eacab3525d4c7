/*
 * Turns a SQL-style comparison on a browse column into the operator/from/to XML fragment used in a
 * remote browse filter, and turns a hierarchy load SOAP response into rows for one of two
 * hierarchy tables. BuildFilterXml picks a shape from the column's filter operator and the compare
 * operator, formats each bound with TranslateFilterValue, and returns false with a null fragment
 * when the condition cannot be pushed down. ReadHierarchyResults deserializes the envelope, raises
 * a load message as a SQL error, and dispatches on table name to BuildHierarchyRows or
 * BuildHierarchyElementRows. Those two resolve column positions with BindColumnPosition before
 * handing the root node to the node enumerators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.Hierarchy;
using Draritix.Data.Providers.Twinfield.ProcessXml.Browse;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Implementeert een OleDB achtige laag voor Twinfield.
/// 
/// https://webservices.twinfield.com/ Twinfield SOAP API Documentation
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
    /// <summary>
    /// Returns true with a fragment of an operator element plus from and/or to elements when the
    /// constraint can be written with the column's own filter operator, otherwise false with
    /// resultXml null. Only the column operators "equal" and "between" are handled, and any other
    /// FilterOperator value gives false. The operator element always carries the column's operator
    /// text, not the SQL one. If TranslateFilterValue fails for any bound, no fragment is produced
    /// at all, so a filter is never half built.
    /// </summary>
    private bool BuildFilterXml(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        XmlObjectDefinition objectDefinition,
        string fieldName,
        browseColumnsColumn column,
        XmlDatabaseColumnDefinition fieldDefinition,
        CompareOperator compareOperator,
        object constraintValue,
        object? constraintValue2,
        out string? resultXml)
    {
        // This check runs before schemaFullName is computed, which dereferences objectDefinition.
        // A missing definition therefore throws instead of quietly returning false.
        if (objectDefinition == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentfr220",
                "Missing object definition.");
        }

        // The qualified name is used only as a trace parameter in the info messages below.
        var schemaFullName
            = objectDefinition.GetFullQualifiedName(
                owner,
                executionOptions,
                sqlExecutionStep);
        
        switch (column.FilterOperator)
        {
            // An "equal" column accepts only equality. For example, a MoreThan constraint on such
            // a column returns false without building anything.
            case "equal":
                if (compareOperator != CompareOperator.Equals)
                {
                    resultXml = null;
                    return false;
                }
                
                // Translating first means a value of a type TranslateFilterValue cannot format,
                // such as a bool, returns false here and no builder is allocated.
                if (!TranslateFilterValue(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName,
                        fieldDefinition,
                        constraintValue,
                        out var fromValue1))
                {
                    resultXml = null;
                    return false;
                }

                var equalsFilterBuilder
                    = new StringBuilder(128);
                
                // With a constraint of 5 the result is "<operator>equal</operator>" and
                // "<from>5</from>", each followed by Environment.NewLine through AppendLine; no to
                // element is written.
                equalsFilterBuilder.Append("<operator>");
                equalsFilterBuilder.Append(column.FilterOperator);
                equalsFilterBuilder.AppendLine("</operator>");
                
                equalsFilterBuilder.Append("<from>");
                equalsFilterBuilder.Append(fromValue1);
                equalsFilterBuilder.AppendLine("</from>");
                                        
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Equality filter possible on {column.FieldName}.",
                    "itgentfr106",
                    LoggingLevel.Info,
                    parameter3: schemaFullName,
                    table: fieldName);
                
                resultXml = equalsFilterBuilder.ToString();
                return true;
                                    
            // On a "between" column every supported compare operator is expressed as a range; any
            // operator not listed falls to the inner default and returns false.
            case "between":

                switch (compareOperator)
                {
                    // Equality becomes a range of one value: the same translated text goes into
                    // both from and to. For example, 'A&B' gives from and to of 'A&amp;B'.
                    case CompareOperator.Equals:

                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                constraintValue,
                                out var fromValue2))
                        {
                            resultXml = null;
                            return false;
                        }
                        
                        var betweenEqualsFilterBuilder = new StringBuilder(128);
                        
                        betweenEqualsFilterBuilder.Append("<operator>");
                        betweenEqualsFilterBuilder.Append(column.FilterOperator);
                        betweenEqualsFilterBuilder.AppendLine("</operator>");
                        
                        betweenEqualsFilterBuilder.Append("<from>");
                        betweenEqualsFilterBuilder.Append(fromValue2);
                        betweenEqualsFilterBuilder.AppendLine("</from>");
                        
                        betweenEqualsFilterBuilder.Append("<to>");
                        betweenEqualsFilterBuilder.Append(fromValue2);
                        betweenEqualsFilterBuilder.AppendLine("</to>");
                        
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Between filter possible on {column.FieldName} for equals value '{constraintValue}'.",
                            "itgentfr107",
                            LoggingLevel.Info,
                            parameter3: schemaFullName,
                            table: fieldName);
                        
                        resultXml = betweenEqualsFilterBuilder.ToString();
                        return true;
                        
                    // Both constraint values are translated separately. constraintValue2 is only
                    // asserted non-null with the ! operator; a null value matches no type case in
                    // TranslateFilterValue, so it logs a warning and this returns false.
                    case CompareOperator.Between:

                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                constraintValue,
                                out var fromValue))
                        {
                            resultXml = null;
                            return false;
                        }
                                    
                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                constraintValue2!,
                                out var toValue))
                        {
                            resultXml = null;
                            return false;
                        }
                                    
                        var betweenFilterBuilder = new StringBuilder(128);
                                    
                        betweenFilterBuilder.Append("<operator>");
                        betweenFilterBuilder.Append(column.FilterOperator);
                        betweenFilterBuilder.AppendLine("</operator>");
                                    
                        betweenFilterBuilder.Append("<from>");
                        betweenFilterBuilder.Append(fromValue);
                        betweenFilterBuilder.AppendLine("</from>");
                                    
                        betweenFilterBuilder.Append("<to>");
                        betweenFilterBuilder.Append(toValue);
                        betweenFilterBuilder.AppendLine("</to>");
                                              
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Between filter possible on {column.FieldName} for values '{constraintValue}' and '{constraintValue2}'.",
                            "itgentfr108",
                            LoggingLevel.Info,
                            parameter3: schemaFullName,
                            table: fieldName);
                        
                        resultXml = betweenFilterBuilder.ToString();
                        return true;
                        
                    // For greater-than, the lower bound is the constraint and the upper bound is
                    // the maximum of the field's .NET type. MoreThan and MoreThanOrEqual produce
                    // identical XML, so strictness is not carried into the filter.
                    case CompareOperator.MoreThan:
                    case CompareOperator.MoreThanOrEqual:
                                   
                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                constraintValue,
                                out var fromValue3))
                        {
                            resultXml = null;
                            return false;
                        }
                                    
                        // This check comes after the lower bound is translated. Without a field
                        // definition there is no data type from which to choose an upper bound.
                        if (fieldDefinition == null)
                        {
                            resultXml = null;
                            return false;
                        }
                        
                        object? maxValue;
                        // The data type is matched against exact lowercase strings. For example,
                        // "int32" gives int.MaxValue, which translates to "2147483647". Any other
                        // type, such as a decimal or string column, leaves maxValue null and the
                        // method returns false.
                        switch (fieldDefinition.DotnetDataType)
                        {
                            case "int16":
                                maxValue = short.MaxValue;
                                break;

                            case "int32":
                                maxValue = int.MaxValue;
                                break;

                            case "int64":
                                maxValue = long.MaxValue;
                                break;

                            case "datetime":
                                maxValue = DateTime.MaxValue;
                                break;

                            default:
                                maxValue = null;
                                break;
                        }

                        if (maxValue == null)
                        {
                            resultXml = null;
                            return false;
                        }
                        
                        // The boxed maximum is a short, int, long or DateTime, so it always
                        // matches the corresponding type case in TranslateFilterValue.
                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                maxValue,
                                out var toValue2))
                        {
                            resultXml = null;
                            return false;
                        }
                                    
                        var fromFilterBuilder
                            = new StringBuilder(128);
                                    
                        fromFilterBuilder.Append("<operator>");
                        fromFilterBuilder.Append(column.FilterOperator);
                        fromFilterBuilder.AppendLine("</operator>");
                                    
                        fromFilterBuilder.Append("<from>");
                        fromFilterBuilder.Append(fromValue3);
                        fromFilterBuilder.AppendLine("</from>");
                                    
                        fromFilterBuilder.Append("<to>");
                        fromFilterBuilder.Append(toValue2);
                        fromFilterBuilder.AppendLine("</to>");
                                              
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Greater than/greater than or equal filter possible on {column.FieldName} for equals value '{constraintValue}'.",
                            "itgentfr177",
                            LoggingLevel.Info,
                            parameter3: schemaFullName,
                            table: fieldName);
                        
                        resultXml = fromFilterBuilder.ToString();
                        return true;
                        
                    // For less-than, the from element is written empty and only the upper bound is
                    // set. For example, LessThan 100 gives "<from></from>" and "<to>100</to>".
                    // Both operators again produce the same XML.
                    case CompareOperator.LessThan:
                    case CompareOperator.LessThanOrEqual:
                                   
                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                constraintValue,
                                out var toValue5))
                        {
                            resultXml = null;
                            return false;
                        }
                                    
                        var toFilterBuilder = new StringBuilder(128);
                                    
                        toFilterBuilder.Append("<operator>");
                        toFilterBuilder.Append(column.FilterOperator);
                        toFilterBuilder.AppendLine("</operator>");
                                    
                        toFilterBuilder.Append("<from>");
                        toFilterBuilder.AppendLine("</from>");
                                    
                        toFilterBuilder.Append("<to>");
                        toFilterBuilder.Append(toValue5);
                        toFilterBuilder.AppendLine("</to>");
                                              
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Less than/less than or equal filter possible on {column.FieldName} for equals value '{constraintValue}'.",
                            "itgentfr178",
                            LoggingLevel.Info,
                            parameter3: schemaFullName,
                            table: fieldName);
                        
                        resultXml = toFilterBuilder.ToString();
                        return true;

                    // A string constraint is itself IEnumerable, so it passes this check. Its
                    // characters then become the values, and char has no case in
                    // TranslateFilterValue, so translation fails and false is returned.
                    case CompareOperator.In:

                        if (constraintValue is not IEnumerable enumerable)
                        {
                            resultXml = null;
                            return false;
                        }

                        var values = enumerable.Cast<object>().ToArray();
                        
                        // An empty list yields no range to filter on, so no fragment is built.
                        if (values.Length == 0)
                        {
                            resultXml = null;
                            return false;
                        }

                        // Note: an approximation!
                        
                        var minValue2 = values.Min();

                        // Min and Max over object use the default comparer, so the elements must
                        // be mutually comparable. For example, {7, 3, 12} gives bounds 3 and 12,
                        // and the filter also admits every value in between, such as 5. Mixing,
                        // for instance, int and long elements makes the comparison throw
                        // ArgumentException.
                        var maxValue2 = values.Max();

                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                minValue2,
                                out var minOfMin))
                        {
                            resultXml = null;
                            return false;
                        }

                        if (!TranslateFilterValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                fieldName,
                                fieldDefinition,
                                maxValue2,
                                out var maxOfMax))
                        {
                            resultXml = null;
                            return false;
                        }

                        var filterBuilder
                            = new StringBuilder(128);

                        // For the {7, 3, 12} list this writes from 3 and to 12.
                        filterBuilder.Append("<operator>");
                        filterBuilder.Append(column.FilterOperator);
                        filterBuilder.AppendLine("</operator>");

                        filterBuilder.Append("<from>");
                        filterBuilder.Append(minOfMin);
                        filterBuilder.AppendLine("</from>");

                        filterBuilder.Append("<to>");
                        filterBuilder.Append(maxOfMax);
                        filterBuilder.AppendLine("</to>");

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"IN-filter possible on {column.FieldName} for values between '{minOfMin}' and '{maxOfMax}'.",
                            "itgentfr206",
                            LoggingLevel.Info,
                            parameter3: schemaFullName,
                            table: fieldName);

                        resultXml = filterBuilder.ToString();
                        return true;

                    // Any compare operator other than Equals, Between, the greater-than pair, the
                    // less-than pair and In cannot be pushed to a "between" column.
                    default:
                        resultXml = null;
                        return false;
                }

            // Column filter operators other than "equal" and "between" get no pushdown.
            default:
                resultXml = null;
                return false;
        }
    }

                
    /// <summary>
    /// Formats a constraint value as element text according to its runtime type: string, short,
    /// int, long, decimal or DateTime. Any other type, and null, skips every case, logs a warning
    /// and returns false with toValue null. Every pushed bound in BuildFilterXml passes through
    /// here, so this list of types decides which constraints can become filters.
    /// </summary>
    private bool TranslateFilterValue(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        XmlObjectDefinition objectDefinition,
        string fieldName,
        XmlDatabaseColumnDefinition fieldDefinition,
        object constraintValue,
        out string? toValue)
    {
        switch (constraintValue)
        {
            case string constraintValueString:

                // Strings are escaped because they are placed as element text; "A&B" becomes
                // "A&amp;B".
                toValue = SecurityElement.Escape(constraintValueString);

                return true;
                
            // The integer cases use parameterless ToString, so 42 becomes "42" with no padding or
            // grouping.
            case short constraintValueShort:
                toValue = constraintValueShort.ToString();
                return true;
            
            case int constraintValueInt:
                toValue = constraintValueInt.ToString();
                return true;
            
            case long constraintValueLong:
                toValue = constraintValueLong.ToString();
                return true;
            
            // The invariant culture keeps the decimal separator a dot whatever the thread culture
            // is. For example, 1234.5m becomes "1234.5".
            case decimal constraintValueDecimal:
                toValue = constraintValueDecimal.ToString(CultureInfo.InvariantCulture);
                return true;
            
            // The default format gives a fixed 14-digit string with no separators, and a non-empty
            // CustomDataFormat on the field replaces it. A midnight value ends in "000000" under
            // the default format.
            case DateTime constraintValueDateTime:

                // Example: 2017-02-01 00:00:00

                var formatString 
                    = fieldDefinition != null
                      && !string.IsNullOrEmpty(fieldDefinition.CustomDataFormat)
                        ? fieldDefinition.CustomDataFormat
                        : "yyyyMMddHHmmss";

                toValue = constraintValueDateTime.ToString(formatString, CultureInfo.InvariantCulture);
                
                return true;
        }

        // Reached only when no type case matched. The null-conditional lets the warning be logged
        // even without an object definition, in which case the name is null.
        var schemaFullName
            = objectDefinition?.GetFullQualifiedName(
                owner,
                executionOptions,
                sqlExecutionStep);
        
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Can not translate filter value '{constraintValue}' into a XML-value for Twinfield.",
            "itgentfr176",
            LoggingLevel.Warning,
            parameter3: schemaFullName,
            table: fieldName);

        toValue = null;
        return false;                
    }
        
    /// <summary>
    /// Validates its inputs, deserializes the response, turns a service load message into a
    /// DraritixSqlException, and returns rows for the two known hierarchy tables. It returns an
    /// empty sequence when the body has no LoadResponse or the hierarchy has no root node.
    /// </summary>
    private IEnumerable<ISparseArray> ReadHierarchyResults(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        ServiceRequest serviceRequest,
        string resultXml,
        XmlObjectDefinition objectDefinition,
        XmlDatabaseColumnDefinitionCollection fieldDefinitions,
        SharedResultSetObjects sharedObjects)
    {
        // The three guards throw system exceptions before any parsing, so a deserialization
        // failure below always has a request and XML to report.
        if (string.IsNullOrEmpty(resultXml))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentfr121",
                "Missing result.");
        }
        
        if (fieldDefinitions == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentfr122",
                "Missing field definitions.");
        }

        if (serviceRequest == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentfr123",
                "Missing service request.");
        }
        
        Hierarchy.Envelope envelope;

        // On a parse failure the partition, table name, service URL, XML length and the XML cut to
        // 1024 characters with an ellipsis are attached to ex.Data. The original exception is then
        // rethrown, so the caller sees the same exception carrying this extra context.
        try
        {
            envelope = resultXml.FromXml<Hierarchy.Envelope>(
                owner,
                executionOptions);
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exception-partition",
                serviceRequest.PartitionCode);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-twinfield-read-hierarchy-table-name",
                objectDefinition?.TableName);            
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-twinfield-read-hierarchy-service-url",
                serviceRequest.ServiceUrl);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-twinfield-read-hierarchy-result-xml-length",
                resultXml.Length);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-twinfield-read-hierarchy-result-xml",
                resultXml.CutOutWithEllipsis(1024));
            
            // A bare throw keeps the original stack trace, unlike throw ex.
            throw;
        }

        // A successful parse can still yield null; that case is reported under its own code.
        if (envelope == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentfr211",
                "Missing XML payload.");
        }
        
        if (envelope.Body?.LoadResponse != null)
        {
            var loadResult = envelope.Body.LoadResponse.LoadResult;

            // LoadResult is loosely typed. Only when it is an XmlNode array are its elements
            // searched, by local name alone, for a load message element.
            var messageOfHierarchyLoadMessage = (loadResult as System.Xml.XmlNode[])?.OfType<System.Xml.XmlElement>().FirstOrDefault(node => node.LocalName == "MessageOfHierarchyLoadMessage");

            if (messageOfHierarchyLoadMessage != null)
            {
                // The Text child is looked up by name within the service's namespace. If it is
                // absent, errorMessage is null and the exception is still thrown, with null passed
                // into the translated message format.
                var errorMessage = messageOfHierarchyLoadMessage["Text", "http://www.twinfield.com/"]?.InnerText;

                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgentfr212",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_tfr212_msg_par1"),
                        errorMessage));
            }
            
            // The table name chooses the row shape. Both builders receive the same root node.
            if (envelope.Body.LoadResponse.hierarchy?.RootNode != null)
            {
                switch (objectDefinition.TableName)
                {
                    case GeneralLedgerAccountMappingByHierarchyCode:
                        
                        return BuildHierarchyRows(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sparseArrayPool,
                            envelope.Body.LoadResponse.hierarchy.RootNode,
                            objectDefinition,
                            serviceRequest,
                            fieldDefinitions,
                            sharedObjects);
                    
                    case AccountMappingByHierarchyName:
                        
                        return BuildHierarchyElementRows(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sparseArrayPool,
                            envelope.Body.LoadResponse.hierarchy.RootNode,
                            objectDefinition,
                            serviceRequest,
                            fieldDefinitions,
                            sharedObjects);

                    // An unknown table throws only when the response actually contains a root
                    // node; otherwise execution falls through to the empty result.
                    default:
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgentfr130",
                            "Unexpected table '" + objectDefinition.TableName + "'.");
                }
            }
        }

        // A response without a LoadResponse or without a root node yields no rows.
        return [];
    }

    /// <summary>
    /// Looks up columnName in FieldsByName and passes that column's Position to the setter; a
    /// missing name throws. The position is read through a cast to DatabaseColumn. Because both
    /// builders bind every column before enumerating, a table definition that lacks a required
    /// column fails before any row is produced.
    /// </summary>
    private void BindColumnPosition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        XmlDatabaseColumnDefinitionCollection fieldDefinitions,
        string columnName,
        Action<int> setPosition)
    {
        XmlDatabaseColumnDefinition column;

        if (fieldDefinitions.FieldsByName.TryGetValue(columnName, out column!))
        {
            setPosition(((DatabaseColumn)column).Position);
            return;
        }
        
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgentfr129",
            "Missing '" + columnName + "' column.");
    }

    /// <summary>
    /// Resolves the nine column positions of the hierarchy table into a HierarchyColumns instance,
    /// then passes it to EnumerateNodes with the root node at level 1. The first column that cannot
    /// be found throws, and enumeration is never started.
    /// </summary>
    private IEnumerable<ISparseArray> BuildHierarchyRows(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        LoadResponseHierarchyRootNode rootNode,
        ObjectDefinition objectDefinition,
        ServiceRequest serviceRequest,
        XmlDatabaseColumnDefinitionCollection fieldDefinitions,
        SharedResultSetObjects sharedObjects)
    {
        // The root node is level 1; this is the starting value passed to the enumerator.
        var level = 1;

        var columns = new HierarchyColumns();
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Id",
            x => columns.id = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Code",
            x => columns.code = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Name",
            x => columns.name = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Description",
            x => columns.description = x);

        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Level",
            x => columns.level = x);

        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "ParentId",
            x => columns.parent_id = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "ParentCode",
            x => columns.parent_code = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Path",
            x => columns.path = x);

        // "Touched" is required only by this table; the element-row table does not bind it.
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Touched",
            x => columns.touched = x);
            
        // The two nulls come right after the root node.
        return EnumerateNodes(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            rootNode,
            null,
            null,
            objectDefinition,
            serviceRequest,
            fieldDefinitions,
            sharedObjects,
            columns,
            level);
    }

    /// <summary>
    /// Resolves eight column positions into HierarchyElementRowColumns, then passes them to
    /// EnumerateHierarchyRows starting at level 1. This table binds HierarchyElementId, Type and
    /// BalanceType instead of Id, Name, Description and Touched. Level, ParentId, ParentCode, Path
    /// and Code are bound as in BuildHierarchyRows.
    /// </summary>
    private IEnumerable<ISparseArray> BuildHierarchyElementRows(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        LoadResponseHierarchyRootNode rootNode,
        ObjectDefinition objectDefinition,
        ServiceRequest serviceRequest,
        XmlDatabaseColumnDefinitionCollection fieldDefinitions,
        SharedResultSetObjects sharedObjects)
    {
        var level = 1;

        var columns = new HierarchyElementRowColumns();
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "HierarchyElementId",
            x => columns.hierarchyelementid = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Type",
            x => columns.type = x);

        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Code",
            x => columns.code = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "BalanceType",
            x => columns.balancetype = x);

        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Level",
            x => columns.level = x);

        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "ParentId",
            x => columns.parent_id = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "ParentCode",
            x => columns.parent_code = x);
        
        BindColumnPosition(
            owner,
            executionOptions,
            fieldDefinitions,
            "Path",
            x => columns.path = x);

            
        // The argument order differs from EnumerateNodes: there is one null after the root node
        // and a trailing null after the level.
        return EnumerateHierarchyRows(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            rootNode,
            null,
            objectDefinition,
            serviceRequest,
            fieldDefinitions,
            sharedObjects,
            columns,
            level,
            null);
    }

    /// <inheritdoc />
    public override bool SupportsAggregatePushdown => true;

    /// <inheritdoc />
    public override RowCountCost GetRowCountCost(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        bool withFilter)
    {
        // The same cost is returned for every object definition, with or without a filter.
        return RowCountCost.None;
    }
}
