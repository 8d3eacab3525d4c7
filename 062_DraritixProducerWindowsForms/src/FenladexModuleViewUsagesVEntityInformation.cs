/*
 * Describes the module-view-usage entity to the Windows Forms layer through EntityInformation
 * overrides. It gives fixed details and list function names, module_view_usage icons in three
 * sizes, starting values for a new entity, and a new edit or summary form on each request. There
 * is no copy handling or similar-entity query here, so the inherited versions apply.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexModuleViewUsagesVEntityInformation
    : EntityInformation<FenladexModuleViewUsagesVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_module_view_usage_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_module_view_usage_list"; }
    }

    /// <summary>
    /// The icon getters ignore owner and executionOptions and return the resource for the size
    /// requested.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_view_usage_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_view_usage_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_view_usage_64;
    }

    /// <summary>
    /// Acts only on a non-null entity flagged as new. It sets the sorting order to 10 and turns on
    /// both the select flag and the create flag; any other entity is left as it is.
    /// </summary>
    public override void InitializeNew(GlobalState owner, ExecutionOptions executionOptions, FenladexModuleViewUsagesVEntity entity)
    {
        int defaultSortingOrder = 10;

        if (entity != null &&
            entity.IsNew)
        {
            entity.mve_sorting_order = defaultSortingOrder;
            entity.mve_select_flag = true;
            entity.mve_create_flag = true;

        }
    }

    /// <summary>
    /// Both form factories return a fresh instance per call.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ModuleViewUsageEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ModuleViewUsageSummaryForm();
    }
}
