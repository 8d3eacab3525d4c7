using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Draritix.Basics;

/// <summary>
/// Renders the description page beside the OpenAPI specification
///
/// The specification is the machine readable part and the file a connection string
/// names. The description page is the human readable part, and it embeds the
/// specification it was rendered from.
/// </summary>
public static class NdjsonOpenApiMarkdownRenderer
{
    /// <summary>
    /// Parses the specification and returns the page as one string with CRLF line endings. Expects
    /// "info", "paths", "/" with a "get" operation and "components.schemas" to be present;
    /// GetProperty throws KeyNotFoundException when one is missing, so a partial specification
    /// cannot be rendered.
    /// </summary>
    public static string Render(
        string specificationJson
      , string specificationFileName)
    {
        // The document owns pooled memory, and every JsonElement read below is only valid until it
        // is disposed at the end of the method.
        using var document = System.Text.Json.JsonDocument.Parse(specificationJson);

        var root             = document.RootElement;
        var info             = root.GetProperty("info");
        var path             = root.GetProperty("paths").GetProperty("/");
        var operation        = path.GetProperty("get");
        var recordType       = StringProperty(info, "x-draritix-record-type");
        var assemblyName     = StringProperty(info, "x-draritix-assembly");
        var assemblyVersion  = StringProperty(info, "x-draritix-assembly-version");
        var serializer       = StringProperty(info, "x-draritix-serializer");
        var fileNameMask     = StringProperty(info, "x-draritix-file-name-mask");
        var example          = StringProperty(info, "x-draritix-connection-string-example");
        // Only a literal JSON true counts; a missing property, false, or the string "true" all
        // render as "every property is written".
        var nullsOmitted     = info.TryGetProperty("x-draritix-nulls-omitted", out var nullsOmittedElement)
                               && nullsOmittedElement.ValueKind == JsonValueKind.True;
        var tableName        = StringProperty(operation, "operationId") ?? string.Empty;
        // Only the first tag names the schema part of the table; an empty or missing array gives
        // an empty schema, so the table reads ".Name". A tag that is not a string makes GetString
        // throw InvalidOperationException.
        var tags             = operation.TryGetProperty("tags", out var tagsElement) && tagsElement.GetArrayLength() > 0
                               ? tagsElement[0].GetString() ?? string.Empty
                               : string.Empty;
        var labelPlural      = StringProperty(operation, "x-draritix-label-plural");
        var description      = StringProperty(info, "description");

        // A JSON resource serves documents and not rows, so the page speaks of the
        // documents instead of the records.
        var isJson           = string.Equals(StringProperty(info, "x-draritix-content-type"), "application/json", StringComparison.Ordinal);

        var md = new List<string>(128);

        // Front matter with an empty field that the page leaves for whoever completes it.
        md.Add("---");
        md.Add("date_last_completed:");
        md.Add("---");

        if (description is not null)
        {
            // A blank line separates paragraphs; single line breaks inside a paragraph become
            // spaces, so "a\nb\n\nc" renders as two paragraphs, "a b" and "c". A "\r\n\r\n"
            // separator is not split on, so a CRLF description stays one paragraph.
            foreach (var paragraph in description.Split(["\n\n"], StringSplitOptions.RemoveEmptyEntries))
            {
                md.Add(paragraph.Replace("\r", string.Empty).Replace("\n", " ").Trim());
                md.Add(string.Empty);
            }
        }

        md.Add(isJson ? "The documents are described by the following facts:" : "The records are described by the following facts:");
        md.Add($"- Record type: `{recordType}`");
        md.Add($"- Assembly: `{assemblyName}` version {assemblyVersion}");
        // The "??" fallbacks here never apply, since both values were already turned from null
        // into the empty string above.
        md.Add($"- Table: `{(tags ?? string.Empty)}.{tableName ?? string.Empty}`{(labelPlural is null ? string.Empty : ", labelled " + labelPlural)}");
        if (fileNameMask != null)
        {
            md.Add($"- File name mask: `{fileNameMask}`");
        }
        md.Add($"- Serializer: {serializer}; {(nullsOmitted ? (isJson ? "a property whose value is null is left out of the document" : "a property whose value is null is left out of the line") : "every property is written, null included")}");
        if (example != null)
        {
            md.Add($"- Connection string: `{example}`");
        }

        md.Add(string.Empty);
        md.Add("## Columns");
        md.Add($"The columns of the table `{tableName}` are shown below with the OpenAPI type of each, whether the value may be absent, and what it holds.");
        md.Add(string.Empty);

        AppendColumnTableHeader(md);

        // Every list inside a record yields a child table of its own, at every
        // level, so a record with no list does not produce a heading.
        var childTables = new List<ChildTableEntry>();
        // Every schema with properties adds its rows to the same column table and its lists to the
        // same child list. Two row schemas therefore interleave in one table, and all their child
        // names begin with the same table prefix.
        var components = root.GetProperty("components").GetProperty("schemas");
        foreach (var schemaEntry in components.EnumerateObject())
        {
            var entry = schemaEntry.Value;
            JsonElement properties;
            // An "items" without "properties" falls through to the check on the schema's own
            // properties.
            if (entry.TryGetProperty("items", out var items) && items.TryGetProperty("properties", out properties))
            {
                // a schema wrapped in an envelope: the row table is the root table
            }
            else if (entry.TryGetProperty("properties", out properties))
            {
                // a schema that is itself the row
            }
            else
            {
                continue;
            }

            AppendProperties(md, properties, string.Empty);

            // The trailing underscore makes child table names read like "Orders_Payments". The
            // label falls back to the table name when no plural label is given.
            AppendChildEntries(childTables, properties, parentTable: $"{tableName}_", parentColumn: string.Empty, parentColumnMarkdown: string.Empty, labelScope: labelPlural ?? tableName);
        }

        if (childTables.Count > 0)
        {
            md.Add(string.Empty);
            md.Add("## Child tables");
            md.Add($"Every list is read as a table of its own, named after the table `{tableName}` and the path of the list. A row of such a table holds one element of the list and repeats the columns of the levels above it, so it can be read without a join.");

            foreach (var child in childTables)
            {
                md.Add(string.Empty);
                md.Add($"### `{child.Name}`");
                // Three cases: object elements with declared properties get their own column
                // table; object elements without properties get only a note; anything else is a
                // scalar list read through a single TEXT column.
                if (child.Properties is { } childProperties)
                {
                    md.Add($"{child.Label}: one row per element of `{child.ElementPath}`, with the columns below.");
                    md.Add(string.Empty);
                    AppendColumnTableHeader(md);
                    AppendProperties(md, childProperties, string.Empty);
                }
                else if (child.ObjectElements)
                {
                    md.Add($"{child.Label}: one row per element of `{child.ElementPath}`; the specification does not describe the properties of the elements.");
                }
                else
                {
                    md.Add($"{child.Label}: one row per element of `{child.ElementPath}`, held in the column `TEXT`.");
                }
            }
        }

        md.Add(string.Empty);
        md.Add("## Specification");
        md.Add(isJson
              ? $"The OpenAPI specification is published as `{specificationFileName}` beside this page and is written beside the documents themselves, with `.swagger.json` in place of `.json`. It is the file a connection string of the Big Data JSON driver points at."
              : $"The OpenAPI specification is published as `{specificationFileName}` beside this page and is written by every product into the folder of the files themselves, named after the record type and the product version. It is the file a connection string of the Big Data JSON driver points at.");
        md.Add(string.Empty);
        md.Add("```json");
        // Split on \n alone: a \r\n would otherwise leave a stray carriage return
        // at the end of every line.
        foreach (var line in specificationJson.Replace("\r\n", "\n").Split('\n'))
        {
            md.Add(line);
        }
        // A specification that ends in a newline leaves an empty last entry, which would show as a
        // blank line before the closing fence.
        if (md.Count > 0 && md[^1].Length == 0)
        {
            md.RemoveAt(md.Count - 1);
        }
        md.Add("```");

        // The page, embedded specification included, is written with Windows line endings.
        return string.Join("\r\n", md);
    }

    private static void AppendColumnTableHeader(List<string> md)
    {
        md.Add("| Name | Label | Type | Nullable | Description | Example |");
        md.Add("| --- | --- | --- | --- | --- | --- |");
    }

    /// <summary>
    /// Writes one row per property, and writes an object nested inside a record as
    /// the rows of its own properties
    ///
    /// The columns of a table are the leaves of the record, so a nested object is
    /// described by the rows of its own properties, each named with the name of
    /// the object as prefix. A list of objects is left out, since it is a child table.
    /// </summary>
    private static void AppendProperties(List<string> md, JsonElement properties, string namePrefix)
    {
        // Declaration order of the properties is kept as the row order.
        foreach (var property in properties.EnumerateObject())
        {
            var value = property.Value;
            var type  = StringProperty(value, "type") ?? string.Empty;

            // A nested object without "properties" falls through and is listed as a single column
            // of type "object".
            if (type == "object" && value.TryGetProperty("properties", out var nested))
            {
                AppendProperties(md, nested, $"{namePrefix}{property.Name}_");
                continue;
            }

            // A list nested inside the record is not a column of its own: it is
            // described as a child table.
            if (type == "array" && value.TryGetProperty("items", out var items) && StringProperty(items, "type") == "object")
            {
                continue;
            }

            var typeText = type;
            var format   = StringProperty(value, "format");
            if (format is not null)
            {
                typeText += $" / {format}";
            }

            // Only the presence of an enum array is marked; its literals are not listed.
            if (value.TryGetProperty("enum", out var literals) && literals.ValueKind == JsonValueKind.Array)
            {
                typeText += " (enumeration)";
            }

            var nullable = value.TryGetProperty("nullable", out var nullableElement)
                           && nullableElement.ValueKind == JsonValueKind.True;

            string? example = null;
            if (value.TryGetProperty("example", out var exampleElement))
            {
                // A string example is shown without its quotes; any other value, for example 42 or
                // {"a":1}, is shown as its raw JSON text.
                example = exampleElement.ValueKind == JsonValueKind.String
                          ? exampleElement.GetString()
                          : exampleElement.GetRawText();
            }

            // Name, label, description and example are escaped so a "|" or a line break cannot
            // split a row. The type is escaped as well, since it is built from specification text.
            md.Add($"| `{Escape(namePrefix + property.Name)}` | {Escape(StringProperty(value, "title") ?? string.Empty)} | `{Escape(typeText)}` | {(nullable ? "☑" : "☐")} | {Escape(StringProperty(value, "description") ?? string.Empty)} | {(example is null ? string.Empty : $"`{Escape(example)}`")} |");
        }
    }

    /// <summary>
    /// The page's account of the child tables: for every list nested inside a
    /// record of the table, and of every list nested in that, one entry, with
    /// the element's own columns where the specification declares them
    ///
    /// The table name is made of the parent table and the names of the properties
    /// on the path to the list, each starting with a capital. An entry is also
    /// made for a list whose elements are not described.
    /// </summary>
    private static void AppendChildEntries(
        List<ChildTableEntry> entries
      , JsonElement propertiesElement
      , string parentTable
      , string parentColumn
      , string parentColumnMarkdown
      , string labelScope)
    {
        foreach (var property in propertiesElement.EnumerateObject())
        {
            var node = property.Value;
            var type = StringProperty(node, "type") ?? string.Empty;

            // Only the first character is capitalised, so "paymentLines" becomes "PaymentLines";
            // an empty name is left as it is.
            var columnName = property.Name.Length != 0
                             ? $"{char.ToUpperInvariant(property.Name[0])}{property.Name.Substring(1)}"
                             : property.Name;

            // A nested object adds to the column part of the name (Customer + Address) and to the
            // dotted path, but it does not make a child table of its own.
            if (type == "object" && node.TryGetProperty("properties", out var nested))
            {
                AppendChildEntries(entries, nested, parentTable, $"{parentColumn}{columnName}", $"{parentColumnMarkdown}{property.Name}.", labelScope);
                continue;
            }

            if (type != "array")
            {
                continue;
            }

            JsonElement? properties      = null;
            bool         objectElements  = false;

            if (node.TryGetProperty("items", out var itemsElement))
            {
                objectElements = StringProperty(itemsElement, "type") == "object";
                if (itemsElement.TryGetProperty("properties", out var elementProperties))
                {
                    properties = elementProperties;
                }
            }

            var elementPath = $"{parentColumnMarkdown}{property.Name}[*]";

            // The entry is added before any grandchild entries, so a parent child table is always
            // listed ahead of the lists nested inside it.
            entries.Add(new ChildTableEntry(
                                            name           : $"{parentTable}{parentColumn}{columnName}"
                                          , elementPath    : elementPath
                                          , label          : StringProperty(node, "x-draritix-label-plural") ?? labelScope
                                          , properties     : properties
                                          , objectElements : objectElements));

            // A list inside an element carries the path on with "[*].", giving for instance
            // "payments[*].allocations[*]" and the name "Orders_PaymentsAllocations".
            if (properties is { } elementsProperties)
            {
                AppendChildEntries(entries, elementsProperties, parentTable, $"{parentColumn}{columnName}", $"{elementPath}.", labelScope);
            }
        }
    }

    private sealed class ChildTableEntry (
        string name
      , string elementPath
      , string label
      , JsonElement? properties
      , bool objectElements
    )
    {
        public string Name
            => name;

        /// <summary>
        /// The path of the elements as it is spelt in the column descriptions, for
        /// instance 'Payments[*]' or 'Payments[*].Allocations[*]'
        /// </summary>
        public string ElementPath
            => elementPath;

        public string Label
            => label;

        public JsonElement? Properties
            => properties;

        public bool ObjectElements
            => objectElements;
    }

    /// <summary>
    /// Returns null both when the property is missing and when it is not a string, so a number or
    /// object in a text field is treated as absent.
    /// </summary>
    private static string? StringProperty(JsonElement element, string name)
    {
        if (!element.TryGetProperty(name, out var child) || child.ValueKind != JsonValueKind.String)
        {
            return null;
        }

        return child.GetString();
    }

    /// <summary>
    /// Only table cell breakers are handled; backticks and other Markdown stay as they are.
    /// </summary>
    private static string Escape(string value)
        => value.Replace("|", "\\|").Replace("\r", " ").Replace("\n", " ");
}
