/*
 * Builds the details view for VAT code entities on DetailsBase. One column in the default group
 * shows the code, name, creation date and partition, and no help topic is given.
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

  public class VatCodeDetails
    : DetailsBase < BusVatCodesRCollection, BusVatCodesREntity, BusVatCodesRFactory, BusVatCodesRFields, BusVatCodesRRelations, BusVatCodesREntityInformation >
  {
    /// <inheritdoc />
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection resFields = new DetailsCellDefinitionCollection(owner, executionOptions);

      DetailsColumnDefinition group1 = resFields.DefaultGroup.Add(owner, executionOptions);

      group1.Add(owner, executionOptions, BusVatCodesRFields.Current.vce_code);
      group1.Add(owner, executionOptions, BusVatCodesRFields.Current.vce_name);
      // Only this field passes the "date" argument; the other three use the short overload with
      // default options.
      group1.Add(owner, executionOptions, BusVatCodesRFields.Current.vce_date_created, null, null, default(DetailsFieldOptions), "date");
      group1.Add(owner, executionOptions, BusVatCodesRFields.Current.vce_partition);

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
