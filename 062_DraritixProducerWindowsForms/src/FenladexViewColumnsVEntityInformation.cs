/*
 * Describes how FenladexViewColumnsVEntity is presented: fixed details and list function names,
 * view-column images at three sizes, and factories for the edit and summary forms. It also builds
 * the query for similar entities, which selects view columns that share the given entity's name.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexViewColumnsVEntityInformation : EntityInformation<FenladexViewColumnsVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_view_column_details";
      }
    }
    public override string ListFunction
    {
      get
      {
        return "fenladex_view_column_list";
      }
    }
    public override System.Drawing.Image GetIconSmallSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_column_16;
    }
    public override System.Drawing.Image GetIconMediumSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_column_32;
    }
    public override System.Drawing.Image GetIconLargeSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_column_64;
    }
    /// <summary>
    /// Builds a new QueryObject on each call, with one equality filter on vcn_name taken from the
    /// entity. Two sort keys are then added in order: apn_viw_code first, then viw_code. For an
    /// entity whose vcn_name is "amount", the query selects the rows named "amount", with
    /// apn_viw_code added as a sort key before viw_code. The entity's vcn_name is read directly, so
    /// the caller must pass an entity.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, FenladexViewColumnsVEntity entity)
    {
      QueryObject result = new QueryObject();

      result.AddFilter(owner, executionOptions, FenladexViewColumnsVFields.Current.vcn_name, CompareOperator.Equals, entity.vcn_name);
      result.AddSort(owner, executionOptions, FenladexViewColumnsVFields.Current.apn_viw_code);
      result.AddSort(owner, executionOptions, FenladexViewColumnsVFields.Current.viw_code);

      return result;
    }
    public override IDetailsEditBaseForm CreateEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new ViewColumnEditForm();
    }
    public override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new ViewColumnSummaryForm();
    }
  }
}
