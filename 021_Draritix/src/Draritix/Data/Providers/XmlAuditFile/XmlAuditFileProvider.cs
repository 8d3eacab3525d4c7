using System.Xml.Linq;
using System.Xml.XPath;

using Draritix.Basics;
using Draritix.Data.Providers.Xml;

namespace Draritix.Data.Providers.XmlAuditFile;

/// <summary>
/// The base of the XML audit file providers on the XML file base, written from what XafProvider asks of it: the company that
/// an audit file describes, read from the document.
/// </summary>
public abstract class XmlAuditFileProvider : XmlProviderFromFileBase
{
    protected XmlAuditFileProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The company that the audit file <paramref name="xmlDocument"/> describes; null when the file does not identify one.
    /// </summary>
    protected abstract Company GetCompanyUncached(GlobalState owner, ExecutionOptions executionOptions, XDocument xmlDocument);

    /// <summary>
    /// The text of the first element that <paramref name="xpath"/> selects in the document; null when it selects none.
    /// </summary>
    protected static string GetValueFromXmlDocumentRoot(GlobalState owner, ExecutionOptions executionOptions, XDocument xmlDocument, string xpath)
    {
        return xmlDocument?.XPathSelectElement(xpath)?.Value;
    }
}
