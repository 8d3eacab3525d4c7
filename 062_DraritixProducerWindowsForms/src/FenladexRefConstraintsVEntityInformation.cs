/*
 * Describes the referential-constraint entity to the Windows Forms layer through EntityInformation
 * overrides. It supplies details and list function names, referential_constraint icons, a default
 * sorting order for new entities, a query for constraints with the same name, and edit and summary
 * forms. The VvR constraint entity uses the same icon resources but its own function names, query
 * and forms.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexRefConstraintsVEntityInformation
    : EntityInformation<FenladexRefConstraintsVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_ref_constraint_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_ref_constraint_list"; }
    }

    /// <summary>
    /// The icon getters ignore their arguments and return the resource for each size.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.referential_constraint_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.referential_constraint_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.referential_constraint_64;
    }

    /// <summary>
    /// Acts only when the entity is non-null and flagged as new, and then sets only the sorting
    /// order. An existing or copied entity keeps its stored value.
    /// </summary>
    public override void InitializeNew(GlobalState owner, ExecutionOptions executionOptions, FenladexRefConstraintsVEntity entity)
    {
        // Uses the same starting value of 10 as the module-parameter and module-view-usage
        // entities.
        int defaultSortingOrder = 10;

        if (entity != null &&
            entity.IsNew)
        {
            entity.rct_sorting_order = defaultSortingOrder;

        }
    }

    /// <summary>
    /// Matches constraints whose rct_name equals this entity's. The entity is dereferenced without
    /// a check, so it must not be null.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(GlobalState owner, ExecutionOptions executionOptions, FenladexRefConstraintsVEntity entity)
    {
        QueryObject result = new QueryObject();

        result.AddFilter(owner, executionOptions, FenladexRefConstraintsVFields.Current.rct_name, CompareOperator.Equals, entity.rct_name);

        // Sorted by the from-side apn_code first and then by the to-side apn_code, in the order
        // the sorts are added.
        result.AddSort(owner, executionOptions, FenladexRefConstraintsVFields.Current.apn_from_code);
        result.AddSort(owner, executionOptions, FenladexRefConstraintsVFields.Current.apn_to_code);

        return result;
    }

    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new RefConstraintEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new RefConstraintSummaryForm();
    }
}
