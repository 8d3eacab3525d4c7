/*
 * Describes the BusPersonsREntity type to the generic EntityInformation base. It names the
 * functions behind its details and list views, supplies resource icons at three sizes, and says
 * which forms it opens. Each summary request builds a new PersonSummaryForm, and the edit-form
 * request yields null.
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
  /// The entity information for Bus_persons.
  /// </summary>
  public class BusPersonsREntityInformation : EntityInformation < BusPersonsREntity >
  {
    /// <inheritdoc />
    public override string           DetailsFunction
    {
      get
      {
        // A constant name returned unchanged on every call. It pairs with ListFunction through the
        // shared bus_ola_psn prefix, so the two should be kept in step.
        return "bus_ola_psn_details";
      }
    }

    /// <inheritdoc />
    public override string           ListFunction
    {
      get
      {
        return "bus_ola_psn_list";
      }
    }

    /// <inheritdoc />
    public override System.Drawing.Image    IconSmallSingular
    {
      get
      {
        // The three icon getters differ only in the resource suffix: 16, 32 or 64. PersonDetails
        // reuses the 32 resource for its quick-actions button.
        return Draritix.Business.Windows.Forms.Properties.Resources.bus_psn_16;
      }
    }

    /// <inheritdoc />
    public override System.Drawing.Image    IconMediumSingular
    {
      get
      {
        return Draritix.Business.Windows.Forms.Properties.Resources.bus_psn_32;
      }
    }

    /// <inheritdoc />
    public override System.Drawing.Image    IconLargeSingular
    {
      get
      {
        return Draritix.Business.Windows.Forms.Properties.Resources.bus_psn_64;
      }
    }

    /// <inheritdoc />
    public  override Draritix.Producer.Windows.Forms.IDetailsEditBaseForm CreateEditForm (Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      // Null is returned whatever the arguments, so this class supplies no edit form for persons.
      return null;
    }

    /// <inheritdoc />
    public override Draritix.Producer.Windows.Forms.ISummaryBaseForm CreateSummaryForm (Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new PersonSummaryForm (owner, executionOptions);
    }
  }
}
