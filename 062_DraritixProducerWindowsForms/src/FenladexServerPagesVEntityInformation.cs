/*
 * Describes the server-page entity to the Windows Forms layer. It supplies details and list
 * function names, the internet icon set in three sizes, a query for pages sharing the same code,
 * and edit and summary forms. It sets no defaults for new entities.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexServerPagesVEntityInformation
    : EntityInformation<FenladexServerPagesVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_server_page_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_server_page_list"; }
    }

    /// <summary>
    /// Server pages reuse the internet resources rather than an icon named after the entity. Owner
    /// and executionOptions are ignored.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.internet_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.internet_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.internet_64;
    }

    /// <summary>
    /// Matches pages whose spe_code equals this entity's and orders them by apn_code only. The
    /// entity's spe_code is read directly, so the entity must not be null, while owner and
    /// executionOptions are passed through to the filter and sort calls.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(GlobalState owner, ExecutionOptions executionOptions, FenladexServerPagesVEntity entity)
    {
        QueryObject result = new QueryObject();

        result.AddFilter(owner, executionOptions, FenladexServerPagesVFields.Current.spe_code, CompareOperator.Equals, entity.spe_code);

        result.AddSort(owner, executionOptions, FenladexServerPagesVFields.Current.apn_code);

        return result;
    }

    /// <summary>
    /// Creates a new form per call, with no caching.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ServerPageEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ServerPageSummaryForm();
    }
}
