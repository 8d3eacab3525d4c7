/*
 * Names the function for FenladexCompositionModelsREntity. DetailsFunction and ListFunction return
 * the same string, and no icons, defaults, queries or forms are overridden.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexCompositionModelsREntityInformation : EntityInformation<FenladexCompositionModelsREntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_composition_use_central_model";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_composition_use_central_model";
      }
    }
  }
}
