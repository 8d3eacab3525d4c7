/*
 * Names the function for FenladexCurrentBlockingLocksREntity. DetailsFunction and ListFunction
 * return the same string, and no icons, defaults, queries or forms are overridden.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexCurrentBlockingLocksREntityInformation : EntityInformation<FenladexCurrentBlockingLocksREntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_querytool_sessions";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_querytool_sessions";
      }
    }
  }
}
