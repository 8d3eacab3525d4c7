/*
 * Pulls the "url" and "oauthresponsecode" entries out of a parameter list and hands each value
 * back through an out parameter, converted to a string with the given state and options.
 */
using System.Linq;

using Draritix.Data;

namespace Composites
{
    internal class OAuthParameterReader
    {
        internal static void ExtractUrlAndResponseCode(
            Draritix.Basics.GlobalState instance,
            Draritix.Basics.ExecutionOptions executionOptions,
            IProviderManager providerManager,
            string url,
            out string returnedUrl,
            out string returnedResponseCode,
            ParameterList parameterList
            )
        {
            // The first entry whose name matches exactly, case-sensitively, wins. A null list or a
            // missing name passes null to the conversion.
            returnedUrl = Draritix.Basics.DataBasicUtility.ConvertToString(
                    instance,
                    executionOptions,
                    parameterList?.FirstOrDefault(y => y.Name == "url")?.Value
                );

            returnedResponseCode = Draritix.Basics.DataBasicUtility.ConvertToString(
                    instance,
                    executionOptions,
                    parameterList?.FirstOrDefault(y => y.Name == "oauthresponsecode")?.Value
                );
        }
    }
}
