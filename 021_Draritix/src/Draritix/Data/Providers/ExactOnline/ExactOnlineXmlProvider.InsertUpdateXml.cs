/*
 * Builds an eExact XML document from filters and parameter values and uploads it to Exact Online
 * for a single selected division. SendInsertUpdateXml loads the table's schema and fields, then
 * opens nested elements that follow the table's base XPath. At each level it writes the filter
 * values that belong directly under that element, and in the innermost element it writes the
 * parameters whose names match fields. After closing every element it checks the division and
 * topic, posts the XML through PostXmlUpload and records a session row through AddUpdateSessionRow
 * on both success and failure. Utf8StringWriter lets the XmlWriter declare UTF-8 while writing
 * into a StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using Draritix.Basics;

using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Defines an XML provider for Exact Online.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
    /// <summary>
    /// Send an insert/update.
    /// </summary>
    /// <param name="owner">Scoping global state.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="sqlExecutionStep">Row Source Operator for execution environment.</param>
    /// <param name="xmlObjectDefinition">Table definition for the query.</param>
    /// <param name="parameterList">List of parameters.</param>
    /// <param name="filters">List of filters.</param>
    /// <param name="mergeIntoResultRow">Optional result row to merge statistics and affected row set identifiers into. May be null.</param>
    /// <param name="query">Text of the query.</param>
    /// <param name="parsedStatements">Parsed statements.</param>
    /// <param name="beginMoment">Point in time the request was started.</param>
    /// <param name="rowsAffected">How many rows were affected be the provider.</param>
    /// <param name="unlockRowsStatus">Return status for automatic row unlocking.</param>
    /// <exception cref="ValidationException">FENLADEX_UNSUPPORTED_XML_TYPE_PAR1.</exception>
    private void SendInsertUpdateXml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, ParameterList parameterList, List<Tuple<XmlDatabaseColumnDefinition, object>> filters, ISparseArray mergeIntoResultRow, string query, QueryObject parsedStatements, DateTime beginMoment, out long rowsAffected, out ActionResultStatus unlockRowsStatus) // ReSharper disable once CognitiveComplexity
    {
        // The field list is derived from this schema, so the schema has to be loaded first.
        var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition);
        var fields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, xmlObjectDefinition);

        string xml;
        // This is only an initial capacity of 16384 characters; the builder grows if the document
        // is larger.
        var xmlBuilder = new StringBuilder(16384);
        var settings = new XmlWriterSettings
        {
            Encoding = Encoding.UTF8,
            Indent = true
        };

        // A plain StringWriter reports UTF-16, which the XmlWriter would put in the XML
        // declaration; Utf8StringWriter makes the declaration state UTF-8 instead.
        using (var writer = XmlWriter.Create(new Utf8StringWriter(xmlBuilder), settings))
        {
            writer.WriteStartDocument();
            // The root is always written as eExact, with an xsi namespace declaration and a schema
            // location attribute.
            writer.WriteStartElement("eExact");
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "eExact-XML.xsd");

            var baseXPath = xmlObjectDefinition.BaseXPath;

            if (string.IsNullOrEmpty(baseXPath))
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenexl096", $"The base XPath is missing for the table '{xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
            }

            // Empty entries are dropped, so a leading separator adds no segment. For example,
            // "/eExact/Accounts/Account" becomes ["eExact", "Accounts", "Account"].
            var pathElements = baseXPath.Split(XmlUtility.XML_PATH_SEPARATOR_CHAR_ARRAY, StringSplitOptions.RemoveEmptyEntries);
            // This counts the elements opened for the path, so the same number can be closed
            // before the root.
            int openElementCount = 0;

            // Index 0 is skipped because the root is already written as eExact, whatever the first
            // segment says.
            for (int pathIndex = 1; pathIndex < pathElements.Length; pathIndex++)
            {
                var elementName = pathElements[pathIndex];

                DraritixTrace.WriteLine(owner, executionOptions, $"Start XML element '{elementName}'.", "itgenexl256", null, null, null, null, LoggingLevel.Debug);

                writer.WriteStartElement(elementName);
                openElementCount++;

                if (filters != null)
                {
                    // The current path includes the root segment. At pathIndex 1 in the example
                    // above it is ["eExact", "Accounts"], so a filter with source path
                    // "/eExact/Accounts/Code" (3 segments) is written inside Accounts.
                    var currentPath = pathElements.Take(pathIndex + 1).ToArray();

                    foreach (var filter in filters)
                    {
                        var column = filter.Item1;
                        var value = filter.Item2?.ToString();
                        var sourcePathElements = column.SourcePath?.Split(XmlUtility.XML_PATH_SEPARATOR_CHAR_ARRAY, StringSplitOptions.RemoveEmptyEntries);

                        // Only filters whose source path is exactly one level deeper than the
                        // current path are written here. Filters without a source path, or at
                        // another depth, are skipped at this level.
                        if (sourcePathElements != null && currentPath.Length == sourcePathElements.Length - 1)
                        {
                            bool matches = true;

                            for (int elementIndex = 0; elementIndex < currentPath.Length; elementIndex++)
                            {
                                // Segments are compared without regard to case.
                                if (!string.Equals(currentPath[elementIndex], sourcePathElements[elementIndex], StringComparison.OrdinalIgnoreCase))
                                {
                                    matches = false;
                                    break;
                                }
                            }

                            // A filter at the right depth but on a different branch raises an
                            // error instead of being skipped.
                            if (!matches)
                            {
                                throw new DraritixSystemException(
                                    owner, executionOptions,
                                    "itgenexl059", "Could not determine the current XPath.");
                            }

                            var xmlName = sourcePathElements.Last();

                            // An attribute filter lands on the element just opened. XmlWriter
                            // accepts attributes only before an element's content, so an element
                            // filter written earlier at the same level would block later attribute
                            // filters.
                            switch (column.XmlType)
                            {
                                case XmlTypeCode.Element:
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Define XML element '{xmlName}' as '{value}'.", "itgenexl258", null, null, null, null, LoggingLevel.Debug);
                                    writer.WriteElementString(xmlName, value);
                                    break;

                                case XmlTypeCode.Attribute:
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Define XML attribute '{xmlName}' as '{value}'.", "itgenexl257", null, null, null, null, LoggingLevel.Debug);
                                    writer.WriteAttributeString(xmlName, value);
                                    break;

                                default:
                                    throw new ValidationException(
                                        owner, executionOptions,
                                        "itgenexl013",
                                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unsupported_xml_type_par1"), column.XmlType));
                            }
                        }
                    }
                }
            }

            // Only fields that have a parameter of the same name are kept. Sorting by "is not
            // attribute" puts attributes first, because false sorts before true.
            var fieldsToWrite = fields.Fields
                .Where(field => parameterList.Contains(field.Name))
                .OrderBy(field => field.XmlType != XmlTypeCode.Attribute)
                .ToList();

            // If no parameter matches any field, nothing would be inserted or updated, so this
            // raises a user-facing validation error.
            if (fieldsToWrite == null || fieldsToWrite.Count == 0)
            {
                throw new ValidationException(
                    owner, executionOptions,
                    "itgenexl046",
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl046_user_message"));
            }

            // All fields are written inside the innermost path element, with attributes first so
            // they are accepted before any child element.
            foreach (var field in fieldsToWrite.OrderBy(field => field.XmlType == XmlTypeCode.Attribute ? 0 : 1))
            {
                Parameter parameter = null;
                string xmlName = null;

                try
                {
                    parameter = parameterList.GetParameterOrDefault(owner, executionOptions, field.Name);

                    // Contains has already matched this name, so a null here is treated as an
                    // internal error.
                    if (parameter == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl022", $"Something went wrong enumerating parameter for field '{field.Name}'.");
                    }

                    // The XML name is the last segment of the field's source path.
                    xmlName = field.SourcePath?.Split(XmlUtility.XML_PATH_SEPARATOR_CHAR_ARRAY, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();

                    // Fields without a source path are skipped silently.
                    if (string.IsNullOrEmpty(xmlName))
                    {
                        continue;
                    }

                    var value = parameter.Value?.ToString();

                    switch (field.XmlType)
                    {
                        case XmlTypeCode.Element:
                            // A null value leaves the element out entirely instead of writing it
                            // empty.
                            if (parameter.Value != null)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Define XML element '{xmlName}' as '{value}'.", "itgenexl260", null, null, null, null, LoggingLevel.Debug);
                                writer.WriteElementString(xmlName, value);
                            }
                            break;

                        case XmlTypeCode.Attribute:
                            // As with elements, a null value writes no attribute.
                            if (parameter.Value != null)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Define XML attribute '{xmlName}' as '{value}'.", "itgenexl259", null, null, null, null, LoggingLevel.Debug);
                                writer.WriteAttributeString(xmlName, value);
                            }
                            break;

                        default:
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgenexl060", $"Unknown XML type '{field.XmlType}'.");
                    }
                }
                catch (Exception ex)
                {
                    // Context about the failing field, its XML name and its parameter is attached
                    // to the exception's Data. The bare throw then rethrows it with its original
                    // stack trace.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-send-insert-update-xml-field-name", field.Name, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-send-insert-update-xml-field-type", field.XmlType, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-send-insert-update-xml-xml-name", xmlName, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-send-insert-update-xml-parameter-name", parameter?.Name, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-send-insert-update-xml-parameter-value", parameter?.Value?.ToString(), false);

                    throw;
                }
            }

            // This closes the path elements, innermost first, before the root is closed below.
            for (int elementIndex = 0; elementIndex < openElementCount; elementIndex++)
            {
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();

            // The text is read only after Flush, so all buffered output is in the builder.
            xml = xmlBuilder.ToString();
        }

        // A division is used only when exactly one partition code is selected. Zero or several
        // codes give null, which fails the check below.
        var divisionString =
            SelectedPartitionCodes == null || SelectedPartitionCodes.Length != 1
            ? null
            : SelectedPartitionCodes[0];

        if (string.IsNullOrEmpty(divisionString))
        {
            throw new ValidationException(
                owner, executionOptions,
                "itgenerr074",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl074_user_message"),
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl074_hint"));
        }
        // The topic is passed to the upload, so a table without one cannot be sent.
        if (string.IsNullOrEmpty(xmlObjectDefinition.Topic))
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgenerr073", $"The table '{xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' must have a Topic.",
                "Please configure the topic.");
        }

        try
        {
            // Upload errors come back through the exception out value instead of being thrown.
            PostXmlUpload(
                owner, executionOptions, sqlExecutionStep,
                xmlObjectDefinition.Topic,
                divisionString,
                xml,
                true,
                null, null,
                "INSERT/UPDATE",
                null,
                xmlObjectDefinition,
                parsedStatements,
                parameterList,
                null,
                out _,
                out _,
                out _,
                out var exception,
                out rowsAffected,
                out _,
                out _,
                out _,
                out _);

            // The session row is recorded whether or not the upload failed. If an exception came
            // back, the throw below enters the catch, which calls AddUpdateSessionRow again with
            // that same exception.
            AddUpdateSessionRow(
                owner, executionOptions, xmlObjectDefinition,
                divisionString, beginMoment, query, exception,
                fields, parsedStatements, mergeIntoResultRow, parameterList);

            if (exception != null)
            {
                throw exception;
            }

            // The row count returned by the upload is overwritten, and one affected row is always
            // reported.
            rowsAffected = 1;
            // Automatic row unlocking is reported as not supported for this operation.
            unlockRowsStatus = ActionResultStatus.Incapable;
        }
        catch (Exception ex)
        {
            // Errors from the session row call above, and exceptions thrown inside this try, are
            // recorded here before being rethrown.
            AddUpdateSessionRow(
                owner, executionOptions, xmlObjectDefinition,
                divisionString, beginMoment, query, ex,
                fields, parsedStatements, mergeIntoResultRow, parameterList);

            throw;
        }
    }

    /// <summary>
    /// String writer that reports UTF-8 as its encoding.
    /// </summary>
    private sealed class Utf8StringWriter : StringWriter
    {
        /// <summary>
        /// Text is written straight into the supplied builder, which the caller reads after the
        /// writer is flushed.
        /// </summary>
        public Utf8StringWriter(StringBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Only the reported encoding changes; the characters are still stored in the builder as
        /// .NET strings.
        /// </summary>
        public override Encoding Encoding => Encoding.UTF8;
    }
}
