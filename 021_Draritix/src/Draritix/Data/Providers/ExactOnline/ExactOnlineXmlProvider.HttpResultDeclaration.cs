using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// HTTP(S) result provider.
/// </summary>
public partial class ExactOnlineXmlProvider
    : XmlProviderFromHttpBase
{

}
