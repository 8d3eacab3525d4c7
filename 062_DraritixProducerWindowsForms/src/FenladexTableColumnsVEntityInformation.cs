/*
 * Describes the table-column entity to the Windows Forms layer through EntityInformation
 * overrides. It supplies details and list function names, table_column icons, starting values for
 * a new column, a query for columns with the same name, and edit and summary forms. The query
 * passes owner and executionOptions to each filter and sort call, while the icon and form
 * overrides ignore them.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexTableColumnsVEntityInformation
    : EntityInformation<FenladexTableColumnsVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_table_column_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_table_column_list"; }
    }

    /// <summary>
    /// The icon getters return the table_column resource whose suffix (16, 32 or 64) matches the
    /// size requested.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.table_column_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.table_column_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.table_column_64;
    }

    /// <summary>
    /// Changes only a non-null entity flagged as new; a null or existing entity keeps its values.
    /// Four flags start as true and tcn_add_order gets a fixed string.
    /// </summary>
    public override void InitializeNew(GlobalState owner, ExecutionOptions executionOptions, FenladexTableColumnsVEntity entity)
    {
        if (entity != null &&
            entity.IsNew)
        {
            entity.tcn_create_flag = true;
            entity.tcn_display_record_flag = true;
            // This is a fixed string literal, assigned unchanged to every new column.
            entity.tcn_add_order = "B001";
            entity.tcn_nullable_flag = true;
            entity.tcn_user_changeable_flag = true;
        }
    }

    /// <summary>
    /// Matches columns whose tcn_name equals this entity's. The entity is read without a null
    /// check, so the caller must supply one.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(GlobalState owner, ExecutionOptions executionOptions, FenladexTableColumnsVEntity entity)
    {
        QueryObject result = new QueryObject();

        result.AddFilter(owner, executionOptions, FenladexTableColumnsVFields.Current.tcn_name, CompareOperator.Equals, entity.tcn_name);

        // Sorts are added as apn_code first, then tbe_code.
        result.AddSort(owner, executionOptions, FenladexTableColumnsVFields.Current.apn_code);
        result.AddSort(owner, executionOptions, FenladexTableColumnsVFields.Current.tbe_code);

        return result;
    }

    /// <summary>
    /// Both factories return a new form instance per call.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new TableColumnEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new TableColumnSummaryForm();
    }
}
