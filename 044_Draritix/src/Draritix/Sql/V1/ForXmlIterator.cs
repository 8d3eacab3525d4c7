using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Renders the rows of a select with FOR XML as one document:
/// <list type="bullet">
/// <item>RAW: an element per row (named 'row' unless named otherwise) with an attribute per column, or with ELEMENTS an element per column;</item>
/// <item>AUTO: as RAW, with the element named after the alias of the source;</item>
/// <item>PATH: an element per row with an element per column; a column named '@name' is an attribute, 'a/b' a nested element and 'text()' the text;</item>
/// <item>EXPLICIT: the universal table, whose first two columns hold the tag and the parent tag of the row and whose other columns are named 'Element!Tag!Attribute[!Directive]'.</item>
/// </list>
/// Null values are left out, or with XSINIL written as empty elements marked nil. ROOT wraps the
/// elements in a root element; XMLSCHEMA and XMLDATA put a schema of the rows before them.
/// </summary>
internal class ForXmlIterator : ForClauseIterator
{
  private static readonly XNamespace XmlSchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";

  private static readonly XNamespace XmlSchema = "http://www.w3.org/2001/XMLSchema";

  private static readonly XNamespace XmlDataReducedSchema = "urn:schemas-microsoft-com:xml-data";

  private static readonly XNamespace XmlDataReducedTypes = "urn:schemas-microsoft-com:datatypes";

  private readonly ForXmlOptions options;

  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepDescriptions.FOR_XML;

  protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    => options switch
    {
      ForXmlModeRawSettings => "raw",
      ForXmlModeAutoSettings => "auto",
      ForXmlModeExplicitSettings => "explicit",
      _ => "path"
    };

  public ForXmlIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    ForXmlOptions options)
    : base(owner, executionOptions, manager, sourceFirehoseResultSet, "xml", typeof(string))
  {
    this.options = options;
  }

  protected override object Render(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<ISparseArray> rows)
  {
    XNamespace rowNamespace = XNamespace.None;
    var nodes = new List<XNode>();

    switch (options)
    {
      case ForXmlModeRawSettings raw:
        rowNamespace = raw.EmitXsdSchema && !string.IsNullOrEmpty(raw.TargetNameSpace) ? raw.TargetNameSpace : XNamespace.None;
        AddSchema(owner, executionOptions, nodes, raw.ElementName ?? "row", raw.EmitXsdSchema, raw.TargetNameSpace);
        nodes.AddRange(rows.Select(row => RenderRow(owner, executionOptions, rowNamespace + Name(raw.ElementName ?? "row"), row)));
        break;

      case ForXmlModeAutoSettings auto:
        string elementName = Source.Alias ?? "row";
        rowNamespace = auto.EmitXsdSchema && !string.IsNullOrEmpty(auto.TargetNameSpace) ? auto.TargetNameSpace : XNamespace.None;
        AddSchema(owner, executionOptions, nodes, elementName, auto.EmitXsdSchema, auto.TargetNameSpace);
        nodes.AddRange(rows.Select(row => RenderRow(owner, executionOptions, rowNamespace + Name(elementName), row)));
        break;

      case ForXmlModeExplicitSettings:
        nodes.AddRange(RenderExplicit(owner, executionOptions, rows));
        break;

      case ForXmlModePathSettings path:
        foreach (ISparseArray row in rows)
        {
          // An empty element name puts the columns of the rows next to each other.
          if (string.IsNullOrEmpty(path.DefaultElementNameForNullValues))
          {
            var holder = new XElement("holder");
            AddPathColumns(owner, executionOptions, holder, row);
            nodes.AddRange(holder.Nodes());
          }
          else
          {
            var element = new XElement(Name(path.DefaultElementNameForNullValues));
            AddPathColumns(owner, executionOptions, element, row);
            nodes.Add(element);
          }
        }

        break;
    }

    if (!string.IsNullOrEmpty(options.RootName))
    {
      return new XElement(Name(options.RootName), nodes).ToString(SaveOptions.DisableFormatting);
    }

    var text = new StringBuilder();

    foreach (XNode node in nodes)
    {
      text.Append(node.ToString(SaveOptions.DisableFormatting));
    }

    return text.ToString();
  }

  /// <summary>
  /// The element of a row of RAW or AUTO: the columns as attributes, or as elements with ELEMENTS.
  /// </summary>
  private XElement RenderRow(GlobalState owner, ExecutionOptions executionOptions, XName elementName, ISparseArray row)
  {
    var element = new XElement(elementName);

    for (int i = 0; i < Source.FieldCount; i++)
    {
      XName name = elementName.Namespace + Name(Source.GetFieldByIndex(owner, executionOptions, i).Name);
      string value = ToXmlText(owner, executionOptions, row[i]);

      if (options.EmitElementsNaturally)
      {
        if (value != null)
        {
          element.Add(new XElement(name, value));
        }
        else if (options.UseXmlSchemaInstance)
        {
          element.Add(new XElement(name, new XAttribute(XmlSchemaInstance + "nil", "true")));
        }
      }
      else if (value != null)
      {
        element.Add(new XAttribute(Name(Source.GetFieldByIndex(owner, executionOptions, i).Name), value));
      }
    }

    if (options.EmitElementsNaturally && options.UseXmlSchemaInstance)
    {
      element.Add(new XAttribute(XNamespace.Xmlns + "xsi", XmlSchemaInstance.NamespaceName));
    }

    return element;
  }

  /// <summary>
  /// The columns of a row of PATH: '@name' an attribute, 'text()' or '*' the text, 'a/b' nested
  /// elements, any other name an element.
  /// </summary>
  private void AddPathColumns(GlobalState owner, ExecutionOptions executionOptions, XElement element, ISparseArray row)
  {
    for (int i = 0; i < Source.FieldCount; i++)
    {
      string columnName = Source.GetFieldByIndex(owner, executionOptions, i).Name;
      string value = ToXmlText(owner, executionOptions, row[i]);
      string[] steps = columnName.Split('/');
      XElement parent = element;

      // The elements of the path before the last step are shared with the column before.
      for (int s = 0; s < steps.Length - 1; s++)
      {
        XName stepName = Name(steps[s]);
        XElement last = parent.Elements().LastOrDefault();
        parent = last != null && last.Name == stepName && ReferenceEquals(last, parent.LastNode)
          ? last
          : AddElement(parent, stepName);
      }

      string lastStep = steps[^1];

      if (lastStep.StartsWith("@", StringComparison.Ordinal))
      {
        if (value != null)
        {
          parent.SetAttributeValue(Name(lastStep.Substring(1)), value);
        }
      }
      else if (lastStep is "text()" or "*" or "")
      {
        if (value != null)
        {
          parent.Add(new XText(value));
        }
      }
      else if (value != null)
      {
        parent.Add(new XElement(Name(lastStep), value));
      }
      else if (options.UseXmlSchemaInstance)
      {
        parent.Add(new XElement(Name(lastStep), new XAttribute(XmlSchemaInstance + "nil", "true")));
      }
    }

    if (options.UseXmlSchemaInstance)
    {
      element.SetAttributeValue(XNamespace.Xmlns + "xsi", XmlSchemaInstance.NamespaceName);
    }
  }

  private static XElement AddElement(XElement parent, XName name)
  {
    var element = new XElement(name);
    parent.Add(element);
    return element;
  }

  /// <summary>
  /// The elements of the universal table of EXPLICIT: a row opens an element of its tag under the
  /// nearest open element of its parent tag, a parent tag of null or 0 at the top.
  /// </summary>
  private IEnumerable<XElement> RenderExplicit(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<ISparseArray> rows)
  {
    if (Source.FieldCount < 2)
    {
      throw new ValidationException(owner, executionOptions, "itgensql982", "FOR XML EXPLICIT takes the tag and the parent tag of each row in the first two columns.");
    }

    // Per column: the element name, the tag and the attribute name with the directive.
    var columns = Enumerable.Range(2, Source.FieldCount - 2)
      .Select(i => (index: i, parts: Source.GetFieldByIndex(owner, executionOptions, i).Name.Split('!')))
      .ToArray();

    var top = new List<XElement>();
    var open = new List<(long tag, XElement element)>();

    foreach (ISparseArray row in rows)
    {
      long tag = DataUtility.ConvertToLong(owner, executionOptions, row[0]) ?? 0;
      long parent = DataUtility.ConvertToLong(owner, executionOptions, row[1]) ?? 0;

      var ofTag = columns
        .Where(c => c.parts.Length >= 2 && long.TryParse(c.parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out long columnTag) && columnTag == tag)
        .ToArray();

      if (ofTag.Length == 0)
      {
        throw new ValidationException(owner, executionOptions, "itgensql983", $"FOR XML EXPLICIT has no column of the tag {tag} named 'Element!{tag}!Attribute'.");
      }

      var element = new XElement(Name(ofTag[0].parts[0]));

      foreach (var (index, parts) in ofTag)
      {
        string value = ToXmlText(owner, executionOptions, row[index]);
        string attribute = parts.Length > 2 ? parts[2] : null;
        string directive = parts.Length > 3 ? parts[3].ToLowerInvariant() : null;

        if (value == null || directive == "hide")
        {
          continue;
        }

        switch (directive)
        {
          case "element":
            element.Add(new XElement(Name(attribute), value));
            break;
          case "cdata":
            element.Add(new XCData(value));
            break;
          case "xml":
            element.Add(XElement.Parse("<holder>" + value + "</holder>").Nodes());
            break;
          default:
            if (string.IsNullOrEmpty(attribute))
            {
              element.Add(new XText(value));
            }
            else
            {
              element.SetAttributeValue(Name(attribute), value);
            }

            break;
        }
      }

      // The nearest open element of the parent tag takes the element; the deeper ones are closed.
      int at = open.FindLastIndex(o => o.tag == parent);

      if (parent == 0 || at < 0)
      {
        open.Clear();
        top.Add(element);
      }
      else
      {
        open.RemoveRange(at + 1, open.Count - at - 1);
        open[at].element.Add(element);
      }

      open.Add((tag, element));
    }

    return top;
  }

  /// <summary>
  /// Puts the schema of the rows of RAW or AUTO before them: XSD with XMLSCHEMA, XDR with XMLDATA.
  /// </summary>
  private void AddSchema(GlobalState owner, ExecutionOptions executionOptions, List<XNode> nodes, string elementName, bool xsd, string targetNamespace)
  {
    var fields = Enumerable.Range(0, Source.FieldCount).Select(i => Source.GetFieldByIndex(owner, executionOptions, i)).ToArray();

    if (xsd)
    {
      var complexType = new XElement(XmlSchema + "complexType");

      if (options.EmitElementsNaturally)
      {
        complexType.Add(new XElement(
          XmlSchema + "sequence",
          fields.Select(f => new XElement(
            XmlSchema + "element",
            new XAttribute("name", Name(f.Name)),
            new XAttribute("type", "xsd:" + XsdType(f)),
            new XAttribute("minOccurs", "0"),
            options.UseXmlSchemaInstance ? new XAttribute("nillable", "true") : null))));
      }
      else
      {
        complexType.Add(fields.Select(f => new XElement(
          XmlSchema + "attribute",
          new XAttribute("name", Name(f.Name)),
          new XAttribute("type", "xsd:" + XsdType(f)))));
      }

      nodes.Add(new XElement(
        XmlSchema + "schema",
        new XAttribute(XNamespace.Xmlns + "xsd", XmlSchema.NamespaceName),
        string.IsNullOrEmpty(targetNamespace) ? null : new XAttribute("targetNamespace", targetNamespace),
        string.IsNullOrEmpty(targetNamespace) ? null : new XAttribute("elementFormDefault", "qualified"),
        new XElement(XmlSchema + "element", new XAttribute("name", Name(elementName)), complexType)));
    }
    else if (options.EmitInferredXdrSchema)
    {
      nodes.Add(new XElement(
        XmlDataReducedSchema + "Schema",
        new XAttribute("name", "Schema1"),
        new XAttribute(XNamespace.Xmlns + "dt", XmlDataReducedTypes.NamespaceName),
        new XElement(
          XmlDataReducedSchema + "ElementType",
          new XAttribute("name", Name(elementName)),
          new XAttribute("content", options.EmitElementsNaturally ? "eltOnly" : "empty"),
          new XAttribute("model", "closed"),
          fields.Select(f => new XElement(
            XmlDataReducedSchema + (options.EmitElementsNaturally ? "element" : "attribute"),
            new XAttribute("type", Name(f.Name)))),
          fields.Select(f => new XElement(
            XmlDataReducedSchema + (options.EmitElementsNaturally ? "ElementType" : "AttributeType"),
            new XAttribute("name", Name(f.Name)),
            new XAttribute(XmlDataReducedTypes + "type", XdrType(f)))))));
    }
  }

  private static string XsdType(DatabaseColumn field)
    => field.DotnetDataTypeChecked switch
    {
      "boolean" => "boolean",
      "byte" => "unsignedByte",
      "sbyte" => "byte",
      "int16" => "short",
      "uint16" => "unsignedShort",
      "int32" => "int",
      "uint32" => "unsignedInt",
      "int64" => "long",
      "uint64" => "unsignedLong",
      "decimal" => "decimal",
      "double" => "double",
      "float" => "float",
      "datetime" or "datetimeoffset" => "dateTime",
      "byte[]" => "base64Binary",
      _ => "string"
    };

  private static string XdrType(DatabaseColumn field)
    => field.DotnetDataTypeChecked switch
    {
      "boolean" => "boolean",
      "byte" => "ui1",
      "sbyte" => "i1",
      "int16" => "i2",
      "uint16" => "ui2",
      "int32" => "i4",
      "uint32" => "ui4",
      "int64" => "i8",
      "uint64" => "ui8",
      "decimal" => "fixed.14.4",
      "double" => "r8",
      "float" => "r4",
      "datetime" or "datetimeoffset" => "dateTime",
      "byte[]" => "bin.base64",
      "guid" => "uuid",
      _ => "string"
    };

  /// <summary>
  /// A name as XML takes it: characters not allowed in a name are encoded.
  /// </summary>
  private static string Name(string name)
    => XmlConvert.EncodeLocalName(string.IsNullOrEmpty(name) ? "column" : name);

  /// <summary>
  /// A value as XML text; null for null.
  /// </summary>
  private static string ToXmlText(GlobalState owner, ExecutionOptions executionOptions, object value)
    => value switch
    {
      null or DBNull => null,
      string text => text,
      bool boolean => boolean ? "1" : "0",
      byte[] bytes => Convert.ToBase64String(bytes),
      DateTime dateTime => XmlConvert.ToString(dateTime, XmlDateTimeSerializationMode.RoundtripKind),
      DateTimeOffset dateTimeOffset => XmlConvert.ToString(dateTimeOffset),
      IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
      _ => DataBasicUtility.ConvertToString(owner, executionOptions, value)
    };
}
