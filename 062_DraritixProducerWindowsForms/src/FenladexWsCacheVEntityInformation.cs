/*
 * Describes how FenladexWsCacheVEntity is presented: fixed details and list function names, and a
 * new edit form and summary form on each call. Unlike the other classes here it overrides no icon
 * getter, so its icons are whatever EntityInformation yields by default.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexWsCacheVEntityInformation : EntityInformation<FenladexWsCacheVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_ws_cache_details";
      }
    }
    public override string ListFunction
    {
      get
      {
        return "fenladex_ws_cache_list";
      }
    }
    public override IDetailsEditBaseForm CreateEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new WsCacheEditForm();
    }
    public override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new WsCacheSummaryForm();
    }
  }
}
