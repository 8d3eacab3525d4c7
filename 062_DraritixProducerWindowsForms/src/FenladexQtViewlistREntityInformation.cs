/*
 * Registers only the details and list function names for the query-tool view-list entity; all
 * other behaviour is inherited unchanged from EntityInformation.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexQtViewlistREntityInformation
    : EntityInformation<FenladexQtViewlistREntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_querytool_view_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_querytool_view_list"; }
    }
}
