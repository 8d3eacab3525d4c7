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
  /// Class with run-time information for the vatCode entity.
  /// </summary>
  public class BusVatCodesREntityInformation
    : EntityInformation<BusVatCodesREntity>
  {
    /// <summary>
    /// Function name to go to the details user interface of a vatCode.
    /// </summary>
    public override string DetailsFunction => "bus_ola_vce_details";

    /// <summary>
    /// Function name to list vatCodes.
    /// </summary>
    public override string ListFunction => "bus_ola_vce_list";

    /// <summary>
    /// Image in small icon for vatCodes.
    /// </summary>
    public override Image IconSmallSingular { get { return Resources.bus_vce_16; } }
    
    /// <summary>
    /// Icon in medium size for vatCodes.
    /// </summary>
    public override Image IconMediumSingular { get { return Resources.bus_vce_32; } }

    /// <summary>
    /// Icon in large size for vatCodes.
    /// </summary>
    public override Image IconLargeSingular { get { return Resources.bus_vce_64; } }

    /// <summary>
    /// Create an edit form for the vatCode entity using provided global and
    /// session states.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Session state.</param>
    /// <returns>Edit form for vatCode.</returns>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Null is the only result here, so no edit window is offered for VAT codes. Any caller of
      // this method must check for null before showing or using the form, since nothing else
      // signals that editing is unavailable.
      return null;
    }

    /// <summary>
    /// Create a summary form for the vatCode entity using provided global and
    /// session states.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Session state.</param>
    /// <returns>Summary form for vatCode.</returns>
    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Each call creates a new summary window, passing on the same global and session states it
      // received. The caller owns the returned form and decides when to show and dispose it. The
      // details and list function names above are separate strings and are not used here.
      return new VatCodeSummaryForm(owner, executionOptions);
    }
  }
}
