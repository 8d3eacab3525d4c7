/*
 * Lists database indexes with the application, table, index name and the unique and create flags,
 * and opens the index summary and edit forms. When the grid is shown inside a TableSummary through
 * the table-to-indexes relation, Activate removes the table code column before calling the base
 * activation. A failure there is reported through ApplicationErrorHelper and activation goes on.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class IndexList : ListBase<
  FenladexIndexesVCollection,
  FenladexIndexesVEntity,
  FenladexIndexesVFactory,
  FenladexIndexesVFields,
  FenladexIndexesVRelations,
  FenladexIndexesVEntityInformation>
{
  protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    var result = new DisplayColumnDefinitionCollection();
    
    result.Add(ownerClass, executionOptionsClass, FenladexIndexesVFields.Current.apn_code);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexesVFields.Current.tbe_code);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexesVFields.Current.idx_name);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexesVFields.Current.idx_unique_flag);
    result.Add(ownerClass, executionOptionsClass, FenladexIndexesVFields.Current.idx_create_flag);
    
    return result;
  }

  public override string HelpTopic => "fenladex_producer_index_list";

  protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new IndexSummaryForm();
  }
  
  protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new IndexEditForm();
  }

  public override void Activate()
  {
    try
    {
      var parentSummary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

      // In any other parent context, or when no parent summary is found, all five columns remain.
      if (parentSummary != null &&
          parentSummary is TableSummary &&
          Relation == FenladexTablesVRelations.Current.TbeToFenladexIndexesVUsingTbeId)
      {
        ColumnDefinitions.Remove(FenladexIndexesVFields.Current.tbe_code.Name);
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }

    // Placed after the try block so the base activation runs even when the column check throws.
    base.Activate();
  }
}
