using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The rows of an XML answer: the elements at the path of the rows of an object, with at the
/// position of each column the value of its node.
/// </summary>
#nullable disable
public static partial class XmlUtility
{
    /// <summary>
    /// Start of a column path relative to the element of its row, as in ":prefix/Name" or ":prefix/tns:contact/id".
    /// </summary>
    private const string RowPathPrefix = ":prefix";

    /// <summary>
    /// The rows of <paramref name="objectDefinition"/> in <paramref name="document"/>, with the rows of the pool of the execution.
    /// </summary>
    public static IEnumerable<ISparseArray> ProcessData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, XmlDocument document, string tableName, ObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection columns, AdditionalResultInformation additionalInfo, string defaultNamespacePrefix, bool useGenericNaming, XmlNamespaceManager namespaceManager, bool failOnInvalidValue)
        => ProcessData(owner, executionOptions, sqlExecutionStep, manager, executionOptions.GetSparseArrayObjectPool(), document, tableName, objectDefinition, columns, additionalInfo, defaultNamespacePrefix, useGenericNaming, namespaceManager, failOnInvalidValue);

    /// <summary>
    /// The rows of <paramref name="objectDefinition"/> in <paramref name="document"/>: the elements at its base path
    /// followed by its path. A column's value is that of the node at its path from the row element (":prefix/..."; an
    /// absolute path is followed from the row element up and down again), the attribute named by the last step for an
    /// attribute column, or what its own reader (<see cref="XmlDatabaseColumnDefinition.GetValue"/>) gives. With
    /// <paramref name="useGenericNaming"/> a column is the child element of its name. A value that is no value of the
    /// column's type fails the read with <paramref name="failOnInvalidValue"/>, else it is null.
    /// </summary>
    public static IEnumerable<ISparseArray> ProcessData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, SparseArrayPool sparseArrayPool, XmlDocument document, string tableName, ObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection columns, AdditionalResultInformation additionalInfo, string defaultNamespacePrefix, bool useGenericNaming, XmlNamespaceManager namespaceManager, bool failOnInvalidValue)
    {
        var xmlObjectDefinition = objectDefinition as XmlObjectDefinition;
        string rowsXPath = (xmlObjectDefinition?.BaseXPath ?? string.Empty).TrimEnd('/') + (xmlObjectDefinition?.XPath ?? string.Empty).TrimEnd('/');

        if (document?.DocumentElement == null || string.IsNullOrEmpty(rowsXPath))
        {
            yield break;
        }

        string[] rowSteps = GetXPathElements(owner, executionOptions, rowsXPath) ?? Array.Empty<string>();
        var columnPaths = new List<(XmlDatabaseColumnDefinition Column, string Path)>();

        foreach (XmlDatabaseColumnDefinition column in columns.Fields)
        {
            columnPaths.Add((column, useGenericNaming ? XmlConvert.EncodeLocalName(column.Name) : GetPathFromRow(owner, executionOptions, column, rowSteps)));
        }

        int columnCount = columns.Fields.Count == 0 ? 0 : columns.Fields.Max(column => column.Position) + 1;

        foreach (XmlNode rowNode in document.SelectNodes(rowsXPath, namespaceManager))
        {
            ISparseArray row = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, new object[columnCount]);

            foreach (var (column, path) in columnPaths)
            {
                if (column.GetValue != null)
                {
                    if (!column.PostProcessGetValue)
                    {
                        row[column.Position] = column.GetValue(owner, executionOptions, sqlExecutionStep, rowNode, objectDefinition, column.Name, additionalInfo, row, columns, column);
                    }

                    continue;
                }

                XmlNode node = path == null ? null : rowNode.SelectSingleNode(path, namespaceManager);

                if (node == null)
                {
                    continue;
                }

                string text = node is XmlAttribute ? node.Value : node.InnerText;

                try
                {
                    row[column.Position] = ConvertXmlValue(text, column.DotnetDataType);
                }
                catch (Exception e) when (e is FormatException or OverflowException)
                {
                    if (failOnInvalidValue)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenxml199", $"The value '{text}' of column '{column.Name}' of '{objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? tableName}' is no {column.DotnetDataType}.");
                    }
                }
            }

            yield return row;
        }
    }

    /// <summary>
    /// The path of a column's node from the element of its row; null for a column without a path.
    /// </summary>
    private static string GetPathFromRow(GlobalState owner, ExecutionOptions executionOptions, XmlDatabaseColumnDefinition column, string[] rowSteps)
    {
        if (string.IsNullOrEmpty(column.SourcePath))
        {
            return null;
        }

        List<string> steps;

        if (column.SourcePath.StartsWith(RowPathPrefix, StringComparison.Ordinal))
        {
            steps = (GetXPathElements(owner, executionOptions, column.SourcePath.Substring(RowPathPrefix.Length)) ?? Array.Empty<string>()).ToList();
        }
        else
        {
            string[] absoluteSteps = GetXPathElements(owner, executionOptions, column.SourcePath) ?? Array.Empty<string>();
            int common = 0;

            while (common < absoluteSteps.Length && common < rowSteps.Length && absoluteSteps[common] == rowSteps[common])
            {
                common++;
            }

            steps = Enumerable.Repeat("..", rowSteps.Length - common).Concat(absoluteSteps.Skip(common)).ToList();
        }

        if (column.XmlType == XmlTypeCode.Attribute && steps.Count > 0 && !steps[^1].StartsWith("@", StringComparison.Ordinal))
        {
            steps[^1] = "@" + steps[^1];
        }

        return steps.Count == 0 ? "." : string.Join("/", steps);
    }

    /// <summary>
    /// The value of the text of a node in the XML schema notation as the .NET data type of its column;
    /// null for empty text of a column other than text.
    /// </summary>
    internal static object ConvertXmlValue(string text, string dotnetDataType)
    {
        if (dotnetDataType == DotnetDataType.String || dotnetDataType == null)
        {
            return text;
        }

        text = text.Trim();

        if (text.Length == 0)
        {
            return null;
        }

        return dotnetDataType switch
        {
            DotnetDataType.Int16 => XmlConvert.ToInt16(text),
            DotnetDataType.Int32 => XmlConvert.ToInt32(text),
            DotnetDataType.Int64 => XmlConvert.ToInt64(text),
            DotnetDataType.SByte => XmlConvert.ToSByte(text),
            DotnetDataType.Byte => XmlConvert.ToByte(text),
            DotnetDataType.UInt16 => XmlConvert.ToUInt16(text),
            DotnetDataType.UInt32 => XmlConvert.ToUInt32(text),
            DotnetDataType.UInt64 => XmlConvert.ToUInt64(text),
            DotnetDataType.Decimal => XmlConvert.ToDecimal(text),
            DotnetDataType.Double => XmlConvert.ToDouble(text),
            DotnetDataType.Float => XmlConvert.ToSingle(text),
            DotnetDataType.Boolean => XmlConvert.ToBoolean(text),
            DotnetDataType.DateTime => XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind),
            DotnetDataType.TimeSpan => text.StartsWith('P') || text.StartsWith("-P", StringComparison.Ordinal) ? XmlConvert.ToTimeSpan(text) : TimeSpan.Parse(text, CultureInfo.InvariantCulture),
            DotnetDataType.ByteArray => Convert.FromBase64String(text),
            DotnetDataType.Guid => Guid.Parse(text),
            _ => text,
        };
    }

}
