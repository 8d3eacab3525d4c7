/*
 * Describes the module-parameter entity to the Windows Forms layer by overriding EntityInformation
 * members. It gives fixed details and list function names, the icon for each of three sizes, and
 * defaults for new and copied entities. It also builds a query for entities with the same name and
 * creates edit and summary forms. The icon and form overrides ignore owner and executionOptions,
 * while the similar-entity query passes them on to each filter and sort call.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexModuleParametersVEntityInformation
    : EntityInformation<FenladexModuleParametersVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_module_parameter_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_module_parameter_list"; }
    }

    /// <summary>
    /// Each icon getter returns the module_parameter resource whose suffix matches its size (16, 32
    /// or 64), whatever the arguments are.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_parameter_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_parameter_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.module_parameter_64;
    }

    /// <summary>
    /// Changes only a non-null entity flagged as new; a null entity or an existing record is left
    /// untouched.
    /// </summary>
    public override void InitializeNew(GlobalState owner, ExecutionOptions executionOptions, FenladexModuleParametersVEntity entity)
    {
        // The int 10 is converted on assignment to the nullable decimal that InitializeCopy shows
        // mpr_sorting_order to be.
        int defaultSortingOrder = 10;

        if (entity != null &&
            entity.IsNew)
        {
            entity.mpr_sorting_order = defaultSortingOrder;
            entity.mpr_data_type = "varchar2";

        }
    }

    /// <summary>
    /// Runs only for a non-null entity flagged as a copy and resets its sorting order to null, so a
    /// new entity starts at 10 while a copy starts with no sorting order.
    /// </summary>
    public override void InitializeCopy(GlobalState owner, ExecutionOptions executionOptions, FenladexModuleParametersVEntity entity)
    {
        if (entity != null &&
            entity.IsCopy)
        {
            entity.mpr_sorting_order = default(decimal?);

        }
    }

    /// <summary>
    /// Matches every entity whose mpr_name equals this entity's. The entity is read without a null
    /// check, so the caller must pass one.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(GlobalState owner, ExecutionOptions executionOptions, FenladexModuleParametersVEntity entity)
    {
        QueryObject result = new QueryObject();

        result.AddFilter(owner, executionOptions, FenladexModuleParametersVFields.Current.mpr_name, CompareOperator.Equals, entity.mpr_name);

        // Sorts are added in this order: apn_code first, then mde_code.
        result.AddSort(owner, executionOptions, FenladexModuleParametersVFields.Current.apn_code);
        result.AddSort(owner, executionOptions, FenladexModuleParametersVFields.Current.mde_code);

        return result;
    }

    /// <summary>
    /// Each call creates a new form instance, and this class keeps no reference to it.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ModuleParameterEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ModuleParameterSummaryForm();
    }
}
