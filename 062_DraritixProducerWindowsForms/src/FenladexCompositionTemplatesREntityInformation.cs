/*
 * Names the function for FenladexCompositionTemplatesREntity. DetailsFunction and ListFunction
 * return the same string, and no icons, defaults, queries or forms are overridden.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexCompositionTemplatesREntityInformation : EntityInformation<FenladexCompositionTemplatesREntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_composition_open_template";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_composition_open_template";
      }
    }
  }
}
