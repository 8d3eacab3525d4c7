/*
 * Supplies only the details and list function names for the object-origin entity. Icons, defaults,
 * the similar-entity query and forms all come unchanged from the EntityInformation base.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexObjectOriginREntityInformation
    : EntityInformation<FenladexObjectOriginREntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_object_origin_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_object_origin_list"; }
    }
}
