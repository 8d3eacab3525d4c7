/*
 * Gives the query-tool template entity its function names and nothing more. DetailsFunction and
 * ListFunction return the same string, so a change to one must be matched in the other if the two
 * are meant to stay equal.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexQuerytoolTemplatesREntityInformation
    : EntityInformation<FenladexQuerytoolTemplatesREntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_querytool_open_document_from_dms"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_querytool_open_document_from_dms"; }
    }
}
