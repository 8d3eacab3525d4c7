/*
 * Lists log entry severities and categories as an enum whose members carry JsonDocumentation text.
 * With no explicit values, the members are numbered in declaration order, from Failure = 0 through
 * Security = 8.
 */
using Newtonsoft.Json.Linq;

namespace Draritix.Basics
{
    public enum LoggingLevel
    {
        [JsonDocumentation("Failure of the system itself.", AvailableSince = "17.32")]
        Failure,

        [JsonDocumentation("Error caused by the user, the data or the data source.", AvailableSince = "17.32")]
        Error,

        [JsonDocumentation("Warning: something to look at, no failure.", AvailableSince = "17.32")]
        Warning,

        [JsonDocumentation("Information.", AvailableSince = "17.32")]
        Info,

        [JsonDocumentation("Debug output, the bulk of a trace.", AvailableSince = "17.32")]
        Debug,

        [JsonDocumentation("Audit record of an action.", AvailableSince = "17.32")]
        Audit,

        [JsonDocumentation("Licensing.", AvailableSince = "17.32")]
        License,

        [JsonDocumentation("Unknown.", AvailableSince = "17.32")]
        Unknown,

        /// <summary>
        /// Security is last, so it takes 8 and leaves the members above unchanged. A member
        /// inserted anywhere earlier would renumber every later one, this one included.
        /// </summary>
        [JsonDocumentation("Security incident or suspected security incident, such as a rejected credential or a blocked attack.", AvailableSince = "27.1")]
        Security
    }
}
