/*
 * Wraps one entry of the Data.Errors list; its only member is the Message object that holds the
 * translation and its arguments.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Errors
{
    [DRABEDEX.HVX(HideFlags.None)]
    [DRABEDEX.QVX(PropertyFlags.Navigation)]
    public class SingleError
    {
        [JsonPropertyAttribute("message")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Message Message
        {
            get;
            set;
        }
    }
}
