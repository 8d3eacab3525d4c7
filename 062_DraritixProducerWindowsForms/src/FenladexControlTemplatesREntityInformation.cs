/*
 * Names the function for FenladexControlTemplatesREntity. DetailsFunction and ListFunction return
 * the same string, and no icons, defaults, queries or forms are overridden.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexControlTemplatesREntityInformation : EntityInformation<FenladexControlTemplatesREntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_control_open_template";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_control_open_template";
      }
    }
  }
}
