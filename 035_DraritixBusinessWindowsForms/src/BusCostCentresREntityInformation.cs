/*
 * Describes the BusCostCentresREntity type to the generic EntityInformation base. It names the
 * functions behind its details and list views, supplies resource icons at three sizes, and says
 * which forms it opens. Each summary request builds a new CostCentreSummaryForm, while the
 * edit-form request yields null.
 */
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.EnvironmentInformation;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
  using Draritix.Basics;
  using Draritix.Producer.Exceptions;
  using Draritix.Producer.Type;
  using Draritix.Producer.Windows.Forms;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// The entity information for Bus_cost_centres.
  /// </summary>
  public class BusCostCentresREntityInformation : EntityInformation < BusCostCentresREntity >
  {
    /// <inheritdoc />
    public override string           DetailsFunction
    {
      get
      {
        // A fixed name returned on every call. It shares the bus_ola_cce prefix with ListFunction,
        // so a rename must touch both to keep the pair matching.
        return "bus_ola_cce_details";
      }
    }

    /// <inheritdoc />
    public override string           ListFunction
    {
      get
      {
        return "bus_ola_cce_list";
      }
    }

    /// <inheritdoc />
    public override System.Drawing.Image    IconSmallSingular
    {
      get
      {
        // The small, medium and large icons read resources that differ only by the suffix 16, 32
        // or 64.
        return Draritix.Business.Windows.Forms.Properties.Resources.bus_cce_16;
      }
    }

    /// <inheritdoc />
    public override System.Drawing.Image    IconMediumSingular
    {
      get
      {
        return Draritix.Business.Windows.Forms.Properties.Resources.bus_cce_32;
      }
    }

    /// <inheritdoc />
    public override System.Drawing.Image    IconLargeSingular
    {
      get
      {
        return Draritix.Business.Windows.Forms.Properties.Resources.bus_cce_64;
      }
    }

    /// <inheritdoc />
    public  override Draritix.Producer.Windows.Forms.IDetailsEditBaseForm CreateEditForm (Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      // Returns null for any owner and options, so no edit form is offered for cost centres.
      return null;
    }

    /// <inheritdoc />
    public override Draritix.Producer.Windows.Forms.ISummaryBaseForm CreateSummaryForm (Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new CostCentreSummaryForm (owner, executionOptions);
    }
  }
}
