/*
 * Describes how FenladexViewsVEntity is presented: fixed details and list function names, view
 * images at three sizes, and factories for the edit and summary forms. Two hooks shape the data.
 * InitializeNew presets flags on a fresh entity, and QueryObjectSimilarEntities finds views that
 * share the entity's code.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexViewsVEntityInformation : EntityInformation<FenladexViewsVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_view_details";
      }
    }
    public override string ListFunction
    {
      get
      {
        return "fenladex_view_list";
      }
    }
    public override System.Drawing.Image GetIconSmallSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_16;
    }
    public override System.Drawing.Image GetIconMediumSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_32;
    }
    public override System.Drawing.Image GetIconLargeSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_64;
    }
    /// <summary>
    /// Acts only on a non-null entity whose IsNew is true, turning on both viw_create_flag and
    /// viw_grant_select_flag. Any other entity keeps the flag values it already has.
    /// </summary>
    public override void InitializeNew(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, FenladexViewsVEntity entity)
    {
      if (entity != null && entity.IsNew)
      {
        entity.viw_create_flag = true;
        entity.viw_grant_select_flag = true;
      }
    }
    /// <summary>
    /// Builds a new QueryObject that filters on viw_code equal to the entity's own and sorts by
    /// apn_code. For an entity whose code is "orders", the query returns each view with that code,
    /// ordered by apn_code. The entity's viw_code is read directly, so the caller must pass an
    /// entity.
    /// </summary>
    public override QueryObject QueryObjectSimilarEntities(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, FenladexViewsVEntity entity)
    {
      QueryObject result = new QueryObject();

      result.AddFilter(owner, executionOptions, FenladexViewsVFields.Current.viw_code, CompareOperator.Equals, entity.viw_code);
      result.AddSort(owner, executionOptions, FenladexViewsVFields.Current.apn_code);

      return result;
    }
    public override IDetailsEditBaseForm CreateEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new ViewEditForm();
    }
    public override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new ViewSummaryForm();
    }
  }
}
