using Draritix.Business.Windows.Forms.Properties;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
  /// <summary>
  /// Class with run-time information for the warehouse entity.
  /// </summary>
  public class BusWarehousesREntityInformation
    : EntityInformation<BusWarehousesREntity>
  {
    /// <summary>
    /// Function name to go to the details user interface of a warehouse.
    /// </summary>
    public override string DetailsFunction => "bus_ola_whe_details";

    /// <summary>
    /// Function name to list warehouses.
    /// </summary>
    public override string ListFunction => "bus_ola_whe_list";

    /// <summary>
    /// Image in small icon for warehouses.
    /// </summary>
    public override Image IconSmallSingular { get { return Resources.bus_whe_16; } }
    
    /// <summary>
    /// Icon in medium size for warehouses.
    /// </summary>
    public override Image IconMediumSingular { get { return Resources.bus_whe_32; } }

    /// <summary>
    /// Icon in large size for warehouses.
    /// </summary>
    public override Image IconLargeSingular { get { return Resources.bus_whe_64; } }

    /// <summary>
    /// Create an edit form for the warehouse entity using provided global and
    /// session states.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Session state.</param>
    /// <returns>Edit form for warehouse.</returns>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Null is the only result here, so no edit window is offered for warehouses. Any caller of
      // this method must check for null before showing or using the form, since nothing else
      // signals that editing is unavailable.
      return null;
    }

    /// <summary>
    /// Create a summary form for the warehouse entity using provided global and
    /// session states.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Session state.</param>
    /// <returns>Summary form for warehouse.</returns>
    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Each call creates a new summary window, passing on the same global and session states it
      // received. The caller owns the returned form and decides when to show and dispose it. The
      // details and list function names above are separate strings and are not used here.
      return new WarehouseSummaryForm(owner, executionOptions);
    }
  }
}
