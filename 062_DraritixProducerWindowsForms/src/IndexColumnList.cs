/*
 * Lists the columns of database indexes, one row per index column, with its position and the table
 * column's name, nullability, data type and definition. Activate trims the grid to where it is
 * shown. Under an IndexSummary bound by index id, the index name is hidden. Under a
 * TableColumnSummary bound by table column id, the column name is hidden. Errors in that step are
 * reported and activation continues.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class IndexColumnList : ListBase<
  FenladexIndexColumnsVCollection,
  FenladexIndexColumnsVEntity,
  FenladexIndexColumnsVFactory,
  FenladexIndexColumnsVFields,
  FenladexIndexColumnsVRelations,
  FenladexIndexColumnsVEntityInformation>
{
  protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    var result = new DisplayColumnDefinitionCollection();
    
    result.Add(ownerClass, executionOptionsClass, FenladexIndexColumnsVFields.Current.apn_idx_name);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexColumnsVFields.Current.idx_name);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexColumnsVFields.Current.icn_position);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexColumnsVFields.Current.tcn_name);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexColumnsVFields.Current.tcn_nullable_flag);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexColumnsVFields.Current.tcn_data_type);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexColumnsVFields.Current.tcn_definition);
    
    return result;
  }

  public override string HelpTopic => "fenladex_producer_index_column_list";

  protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new IndexColumnSummaryForm();
  }
  
  protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new IndexColumnEditForm();
  }

  public override void Activate()
  {
    try
    {
      var parentSummary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

      if (parentSummary != null &&
          parentSummary is IndexSummary &&
          Relation == FenladexIndexesVRelations.Current.IdxToFenladexIndexColumnsVUsingIdxId)
      {
        ColumnDefinitions.Remove(FenladexIndexColumnsVFields.Current.idx_name.Name);
      }

      // This is checked separately from the index case, and each check removes only its own
      // column. So in the index context tcn_name stays, and in the table column context idx_name
      // stays.
      if (parentSummary != null &&
          parentSummary is TableColumnSummary &&
          Relation == FenladexTableColumnsVRelations.Current.TcnToFenladexIndexColumnsVUsingTcnId)
      {
        ColumnDefinitions.Remove(FenladexIndexColumnsVFields.Current.tcn_name.Name);
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }

    // Runs after the trimming, whether or not the trimming succeeded.
    base.Activate();
  }
}
