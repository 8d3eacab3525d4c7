/*
 * Describes the VvR referential-constraint entity to the Windows Forms layer. It supplies its own
 * details and list function names, the referential_constraint icons, a default sorting order of 10
 * for new entities, a same-name query, and its own edit and summary forms. Its similar-entity
 * query differs from the plain constraint entity's: it also filters on id and sorts on a single
 * apn_code.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexRefConstraintsVvREntityInformation
    : EntityInformation<FenladexRefConstraintsVvREntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_ref_constraint_vvr_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_ref_constraint_vvr_list"; }
    }

    /// <summary>
    /// Same icon resources as the plain referential-constraint entity; owner and executionOptions
    /// are not read.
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
    /// Sets rct_sorting_order to 10, but only for a non-null entity flagged as new; otherwise the
    /// entity is left unchanged.
    /// </summary>
    public override void InitializeNew(GlobalState owner, ExecutionOptions executionOptions, FenladexRefConstraintsVvREntity entity)
    {
        int defaultSortingOrder = 10;

        if (entity != null &&
            entity.IsNew)
        {
            entity.rct_sorting_order = defaultSortingOrder;

        }
    }

    /// <summary>
    /// Builds two filters and one sort. The entity's rct_name and id are both read directly, so the
    /// entity must be non-null.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(GlobalState owner, ExecutionOptions executionOptions, FenladexRefConstraintsVvREntity entity)
    {
        QueryObject result = new QueryObject();

        result.AddFilter(owner, executionOptions, FenladexRefConstraintsVvRFields.Current.rct_name, CompareOperator.Equals, entity.rct_name);
        // Compares id with NotEqual against the entity's own id, so the row carrying that id fails
        // this filter. For example, an entity with id 7 named X is tested against rct_name = X and
        // id ≠ 7.
        result.AddFilter(owner, executionOptions, FenladexRefConstraintsVvRFields.Current.id, CompareOperator.NotEqual, entity.id);

        // Only one sort key is added, apn_code.
        result.AddSort(owner, executionOptions, FenladexRefConstraintsVvRFields.Current.apn_code);

        return result;
    }

    /// <summary>
    /// Each factory call returns a new form instance.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new RefConstraintVvREditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new RefConstraintVvRSummaryForm();
    }
}
