using System.Xml;
using System.Xml.Schema;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The reading of the answers of the XML providers over HTTP (the SOAP families): the namespaces
/// that the paths of their objects use, and the columns of an object, registered by the provider
/// or read from its schema.
/// </summary>
#nullable disable
public abstract partial class XmlProviderBase
{
    /// <summary>
    /// Envelope namespace of SOAP 1.1, bound to the prefix "soap11" in the paths of the objects.
    /// </summary>
    private const string Soap11Namespace = "http://schemas.xmlsoap.org/soap/envelope/";

    /// <summary>
    /// Envelope namespace of SOAP 1.2, bound to the prefix "soap12" in the paths of the objects.
    /// </summary>
    private const string Soap12Namespace = "http://www.w3.org/2003/05/soap-envelope";

    /// <summary>
    /// Creates <paramref name="namespaceManager"/> when it is null, on the names of
    /// <paramref name="document"/> (when given), and binds the prefixes that the paths of the
    /// objects use: "soap11" and "soap12" to the SOAP envelopes and the provider's default prefix
    /// (<see cref="TopLevelDefaultNamespacePrefix"/>) to its namespace (<see cref="NamespaceUrl"/>).
    /// </summary>
    protected void ConfigureXmlNamespace(GlobalState owner, ExecutionOptions executionOptions, ref XmlNamespaceManager namespaceManager, XmlDocument document)
    {
        namespaceManager ??= new XmlNamespaceManager(document?.NameTable ?? new NameTable());

        namespaceManager.AddNamespace("soap11", Soap11Namespace);
        namespaceManager.AddNamespace("soap12", Soap12Namespace);

        if (!string.IsNullOrEmpty(TopLevelDefaultNamespacePrefix) && !string.IsNullOrEmpty(NamespaceUrl))
        {
            namespaceManager.AddNamespace(TopLevelDefaultNamespacePrefix, NamespaceUrl);
        }
    }

    /// <summary>
    /// The columns of an object, numbered on from <paramref name="idCounter"/>: those that the
    /// provider registered on the object, else those of <paramref name="xmlSchema"/>.
    /// </summary>
    public virtual void GetFieldsForXmlTablesV2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlObjectDefinition xmlObjectDefinition, string defaultNamespacePrefix, string requestedTableName, string requestedTopic, ref int idCounter, out XmlDatabaseColumnDefinitionCollection result)
    {
        result = GetRegisteredFields(owner, executionOptions, xmlObjectDefinition)
                 ?? GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, xmlObjectDefinition);

        idCounter += result.Fields.Count;
    }

    /// <summary>
    /// The XML columns that the provider registered on the object (with their positions), or null
    /// when it registered none and they come from its schema.
    /// </summary>
    private static XmlDatabaseColumnDefinitionCollection GetRegisteredFields(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition xmlObjectDefinition)
    {
        var registered = xmlObjectDefinition?.GetFields(owner, executionOptions, null);

        if (registered == null || registered.Count == 0)
        {
            return null;
        }

        var result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions);

        foreach (var column in registered)
        {
            if (column is XmlDatabaseColumnDefinition xmlColumn)
            {
                result.Fields.Add(xmlColumn);
            }
        }

        return result;
    }
}
