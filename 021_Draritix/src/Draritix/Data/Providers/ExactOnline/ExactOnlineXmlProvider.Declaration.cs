using Draritix.Basics;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Schema;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// XML data provider for Draritix Data ADO.NET for Exact Online.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
}
