using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provider for Exact Online using XML.
    ///
    /// Technical documentation: https://support.exactonline.com/community/index.php?%2Ftopic%2F277657-technical-documentation-for-the-api-2015-09-29%2F
    /// </summary>
    /// <seealso cref="XmlProviderFromHttpBase" /> 
    public partial class ExactOnlineXmlProvider
        : XmlProviderFromHttpBase
    {
    }
}
