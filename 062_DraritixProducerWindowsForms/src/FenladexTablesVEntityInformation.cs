/*
 * Describes the table entity to the Windows Forms layer: details and list function names, table
 * icons at three sizes, starting values for a new table, a query for tables with the same code,
 * and edit and summary forms. The only state touched is the entity passed to InitializeNew and the
 * query object built and returned by QueryObjectSimilarEntities.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexTablesVEntityInformation
    : EntityInformation<FenladexTablesVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_table_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_table_list"; }
    }

    /// <summary>
    /// The icon getters ignore owner and executionOptions and return the table resource for each
    /// size.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.table_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.table_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.table_64;
    }

    /// <summary>
    /// Acts only on a non-null entity flagged as new. It turns on the three flags and sets two
    /// string fields to fixed values; an existing entity is left unchanged.
    /// </summary>
    public override void InitializeNew(GlobalState owner, ExecutionOptions executionOptions, FenladexTablesVEntity entity)
    {
        if (entity != null &&
            entity.IsNew)
        {
            entity.tbe_create_flag = true;
            entity.tbe_show_history_flag = true;
            entity.tbe_create_history_flag = true;
            // tbe_default_ref_columns and tbe_data_ind receive fixed literals, and this method
            // does not validate them.
            entity.tbe_default_ref_columns = "id";
            entity.tbe_data_ind = "R";

        }
    }

    /// <summary>
    /// Filters on tbe_code equal to this entity's code and sorts by apn_code alone. The entity's
    /// tbe_code is read directly, so the entity must be non-null.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(GlobalState owner, ExecutionOptions executionOptions, FenladexTablesVEntity entity)
    {
        QueryObject result = new QueryObject();

        result.AddFilter(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, CompareOperator.Equals, entity.tbe_code);

        result.AddSort(owner, executionOptions, FenladexTablesVFields.Current.apn_code);

        return result;
    }

    /// <summary>
    /// Each call returns a new form instance.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new TableEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new TableSummaryForm();
    }
}
