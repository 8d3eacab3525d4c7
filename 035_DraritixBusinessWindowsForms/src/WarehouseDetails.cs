/*
 * Builds the details view for warehouse entities on DetailsBase. One column in the default group
 * shows just the warehouse code and name, and no help topic is given.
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
  using System.Windows.Forms;

  public class WarehouseDetails
    : DetailsBase < BusWarehousesRCollection, BusWarehousesREntity, BusWarehousesRFactory, BusWarehousesRFields, BusWarehousesRRelations, BusWarehousesREntityInformation >
  {
    /// <inheritdoc />
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection resFields = new DetailsCellDefinitionCollection(owner, executionOptions);

      // All warehouse fields go into this single column; adding a field here places it beside
      // whe_code and whe_name.
      DetailsColumnDefinition group1 = resFields.DefaultGroup.Add(owner, executionOptions);

      group1.Add(owner, executionOptions, BusWarehousesRFields.Current.whe_code);
      group1.Add(owner, executionOptions, BusWarehousesRFields.Current.whe_name);

      return resFields;
    }

    public override string HelpTopic
    {
      get
      {
        // No help topic is supplied; the getter returns null.
        return null;
      }
    }
  }
}
