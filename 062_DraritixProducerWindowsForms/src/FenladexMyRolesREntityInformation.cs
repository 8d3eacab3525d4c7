/*
 * Registers only the details and list function names for the my-role entity. Because it has no
 * icon, initialisation, query or form overrides, every other member is inherited unchanged from
 * EntityInformation.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexMyRolesREntityInformation
    : EntityInformation<FenladexMyRolesREntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_my_role_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_my_role_list"; }
    }
}
