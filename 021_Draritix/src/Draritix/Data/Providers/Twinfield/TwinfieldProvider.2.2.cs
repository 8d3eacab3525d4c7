/*
 * Supplies settings for the Twinfield SOAP/OAuth provider: a fixed main catalog name, OAuth
 * support taken from a field, and no XML schema.
 */
using System.Xml.Schema;

using Draritix.Data.Providers.Soap;
using Draritix.Basics;

namespace Draritix.Data.Providers.Twinfield
{
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        protected override string MainCatalog
        {
            get
            {
                return "Twinfield";
            }
        }

        /// <summary>
        /// Follows the clo field rather than a constant.
        /// </summary>
        public override bool SupportsOAuthAuthentication => clo;

        public override System.Xml.Schema.XmlSchema GetXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition)
        {
            // Null regardless of arguments, so callers get no schema here.
            return null;
        }
    }
}
