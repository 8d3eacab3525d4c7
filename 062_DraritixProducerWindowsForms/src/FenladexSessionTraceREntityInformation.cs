/*
 * Registers only the details and list function names for the session-trace entity. Icons,
 * defaults, the similar-entity query and forms are all inherited unchanged from EntityInformation.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexSessionTraceREntityInformation
    : EntityInformation<FenladexSessionTraceREntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_session_trace_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_session_trace_list"; }
    }
}
