using System.Xml.Schema;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Maps the XML element name to a schema column name.
/// </summary>
public class XmlColumnNameMapping
{
    /// <summary>
    /// Specifies the topic for the first mapping.
    /// </summary>
    public string Topic { get; set; }
    /// <summary>
    /// Specifies the XML schema data type as per the W3C XML schema document type.
    /// </summary>
    public XmlTypeCode Type { get; set; }

    /// <summary>
    /// Specifies the XPath in the source document to retrieve the value from.
    /// </summary>
    public string FromXPath { get; set; }
    /// <summary>
    /// Specifies the new name for the element.
    /// </summary>
    public string ToName { get; set; }

    /// <summary>
    /// Specifies the function to compute the new value.
    /// </summary>
    public XmlColumnMappingFunc ToFunc { get; set; }

    /// <summary>
    /// Constructor without using a computing function.
    /// </summary>
    /// <param name="owner">Owner on which to base the new mapping.</param>
    /// <param name="executionOptions">Options for controlling execution, regardless of adhering to the global state.</param>
    /// <param name="topic">Topic on which to base the new mapping.</param>
    /// <param name="type">Schema type on which to base the new mapping.</param>
    /// <param name="fromXPath">XPath in source document on which to base the new mapping.</param>
    /// <param name="toName">Name of the field to use in the new document or composite row.</param>
    public XmlColumnNameMapping(GlobalState owner, ExecutionOptions executionOptions, string topic, XmlTypeCode type, string fromXPath, string toName)
    {
      // This overload sets ToName and leaves ToFunc null. The other overload does the reverse, so
      // at construction exactly one of the two is set. Both setters are public, so either can be
      // changed afterwards.
      Topic = topic;
      Type = type;
      FromXPath = fromXPath;
      // The owner and executionOptions arguments are accepted but never stored.
      ToName = toName;
    }

    /// <summary>
    /// Constructor with usage of a computing function.
    /// </summary>
    /// <param name="owner">Owner on which to base the new mapping.</param>
    /// <param name="executionOptions">Options for controlling execution, regardless of adhering to the global state.</param>
    /// <param name="topic">Topic on which to base the new mapping.</param>
    /// <param name="type">Schema type on which to base the new mapping.</param>
    /// <param name="fromXPath">XPath in source document on which to base the new mapping.</param>
    /// <param name="toFunc">Name computing function to use in the new document or composite row.</param>
    public XmlColumnNameMapping(GlobalState owner, ExecutionOptions executionOptions, string topic, XmlTypeCode type, string fromXPath, XmlColumnMappingFunc toFunc)
    {
      Topic = topic;
      Type = type;
      FromXPath = fromXPath;
      // ToName stays null here. Readers must handle a mapping that only carries a computing
      // function.
      ToFunc = toFunc;
    }
}
