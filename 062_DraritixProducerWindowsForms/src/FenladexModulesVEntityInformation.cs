/*
 * Describes the module entity to the Windows Forms layer by overriding EntityInformation. It
 * supplies details and list function names, module icons at three sizes, a create flag preset for
 * new entities, a query for entities sharing the same code, and edit and summary form factories.
 * Initialisation and the query only read or write fields of the entity passed in.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexModulesVEntityInformation
    : EntityInformation<FenladexModulesVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_module_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_module_list"; }
    }

    /// <summary>
    /// The icon getters ignore their arguments and map each size to the module resource with the
    /// matching suffix.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_64;
    }

    /// <summary>
    /// Only a non-null entity flagged as new is changed, and only its create flag is set to true;
    /// its other fields keep their existing values.
    /// </summary>
    public override void InitializeNew(GlobalState owner, ExecutionOptions executionOptions, FenladexModulesVEntity entity)
    {
        if (entity != null &&
            entity.IsNew)
        {
            entity.mde_create_flag = true;
        }
    }

    /// <summary>
    /// Filters on mde_code equal to this entity's code, and the entity's mde_code is read directly,
    /// so the entity must not be null.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(GlobalState owner, ExecutionOptions executionOptions, FenladexModulesVEntity entity)
    {
        QueryObject result = new QueryObject();

        result.AddFilter(owner, executionOptions, FenladexModulesVFields.Current.mde_code, CompareOperator.Equals, entity.mde_code);

        // Results are sorted by apn_code alone, with no second sort key.
        result.AddSort(owner, executionOptions, FenladexModulesVFields.Current.apn_code);

        return result;
    }

    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ModuleEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ModuleSummaryForm();
    }
}
