/*
 * Builds the details view for project entities on DetailsBase. It has one column showing only the
 * project code, and no help topic.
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

  public class ProjectDetails
    : DetailsBase < BusProjectsRCollection, BusProjectsREntity, BusProjectsRFactory, BusProjectsRFields, BusProjectsRRelations, BusProjectsREntityInformation >
  {
    /// <inheritdoc />
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection resFields = new DetailsCellDefinitionCollection(owner, executionOptions);

      // Creates the single column in the default group and adds pjt_code to it in one chained
      // call.
      resFields.DefaultGroup.Add(owner, executionOptions).Add(owner, executionOptions, BusProjectsRFields.Current.pjt_code);
      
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
