/*
 * Gives one form function name for both the details and list screens of active-session entities;
 * the edit and summary functions, left to the base, resolve to it too.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Resources = Draritix.Producer.Windows.Forms.Properties.Resources;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexActiveSessionsREntityInformation
      : EntityInformation<FenladexActiveSessionsREntity>
  {
    public override string DetailsFunction
    {
      get { return "fenladex_querytool_application_sessions"; }
    }

    public override string ListFunction
    {
      get { return "fenladex_querytool_application_sessions"; }
    }
  }
}
