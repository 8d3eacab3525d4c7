/*
 * Describes how FenladexViewElementsVEntity is presented by overriding EntityInformation members:
 * two fixed function names for details and list, a view-element image at three sizes, and
 * factories for the edit and summary forms. The class holds no state, so every member answers the
 * same way on each call, and no member reads the owner or executionOptions arguments.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexViewElementsVEntityInformation : EntityInformation<FenladexViewElementsVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_view_element_details";
      }
    }
    public override string ListFunction
    {
      get
      {
        return "fenladex_view_element_list";
      }
    }
    /// <summary>
    /// The three icon getters differ only in the resource they return, whose names end in 16, 32
    /// and 64 for small, medium and large.
    /// </summary>
    public override System.Drawing.Image GetIconSmallSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_element_16;
    }
    public override System.Drawing.Image GetIconMediumSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_element_32;
    }
    public override System.Drawing.Image GetIconLargeSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.view_element_64;
    }
    /// <summary>
    /// Each call builds a fresh form instead of handing back a shared one.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new ViewElementEditForm();
    }
    public override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new ViewElementSummaryForm();
    }
  }
}
