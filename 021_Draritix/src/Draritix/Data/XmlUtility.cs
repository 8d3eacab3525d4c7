using System;
using System.Globalization;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Helpers for the XPaths of the XML providers.
/// </summary>
public static partial class XmlUtility
{
    /// <summary>
    /// The character that separates the steps of an XPath, as GetXPathElements splits them.
    /// </summary>
    public static readonly char[] XML_PATH_SEPARATOR_CHAR_ARRAY = { '/' };

    /// <summary>
    /// The value of the column of that name in a row read with those columns, as <typeparamref name="T"/>; the default
    /// of <typeparamref name="T"/> when the row holds no such column or no value in it.
    /// </summary>
    public static T GetFieldValueByName<T>(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, XmlDatabaseColumnDefinitionCollection fields, string name)
    {
        if (row == null || fields?.FieldsByName == null || !fields.FieldsByName.TryGetValue(name, out XmlDatabaseColumnDefinition field))
        {
            return default;
        }

        object value = row[field.Position];

        if (value == null)
        {
            return default;
        }

        return value is T typed ? typed : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The steps of an XPath such as "/xaf:auditfile/xaf:company/": "xaf:auditfile" and "xaf:company";
    /// null for a null or empty path.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="xPath">The path.</param>
    /// <param name="removeEmptySteps">Whether the empty steps, as before a leading or after a trailing slash, are left out.</param>
    /// <param name="keepNamespacePrefixes">Whether a step keeps its namespace prefix; without it "xaf:company" gives "company".</param>
    public static string[] GetXPathElements(GlobalState owner, ExecutionOptions executionOptions, string xPath, bool removeEmptySteps = true, bool keepNamespacePrefixes = true)
    {
        if (string.IsNullOrEmpty(xPath))
        {
            return null;
        }

        string[] steps = xPath.Split('/', removeEmptySteps ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);

        return keepNamespacePrefixes
            ? steps
            : steps.Select(step => GetLocalName(step)).ToArray();
    }

    /// <summary>
    /// The path of an attribute of the element at <paramref name="elementXPath"/>, such as "/a/b/@id".
    /// </summary>
    public static string GetAttributeXmlPath(GlobalState owner, ExecutionOptions executionOptions, string attributeName, string elementXPath)
        => (elementXPath ?? string.Empty).TrimEnd('/') + "/@" + attributeName;

    /// <summary>
    /// A step without its namespace prefix and without the '@' of an attribute: "xaf:company" gives
    /// "company", "@id" gives "id".
    /// </summary>
    public static string GetLocalName(string step)
    {
        if (string.IsNullOrEmpty(step))
        {
            return step;
        }

        step = step.TrimStart('@');

        int colon = step.IndexOf(':');

        return colon >= 0 ? step[(colon + 1)..] : step;
    }

    /// <summary>
    /// The XML comment holding the text, such as "<!--text-->"; null for null. A text with "--" or
    /// ending in "-" can not be a comment and fails.
    /// </summary>
    public static string XmlComment(GlobalState owner, ExecutionOptions executionOptions, string input)
    {
        if (input == null)
        {
            return null;
        }

        var text = new System.Text.StringBuilder();

        using (var writer = System.Xml.XmlWriter.Create(text, new System.Xml.XmlWriterSettings { ConformanceLevel = System.Xml.ConformanceLevel.Fragment }))
        {
            writer.WriteComment(input);
        }

        return text.ToString();
    }

    /// <summary>
    /// The XML indented, one element per line, its declaration kept; null or empty stays as it is.
    /// Text that is no XML fails.
    /// </summary>
    public static string XmlFormat(GlobalState owner, ExecutionOptions executionOptions, string xml)
    {
        if (string.IsNullOrEmpty(xml))
        {
            return xml;
        }

        var document = System.Xml.Linq.XDocument.Parse(xml);

        return document.Declaration == null ? document.ToString() : document.Declaration + Environment.NewLine + document;
    }
}
