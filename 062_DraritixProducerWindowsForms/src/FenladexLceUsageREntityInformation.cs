/*
 * Names the functions for FenladexLceUsageREntity with separate details and list strings. No
 * icons, defaults, queries or forms are overridden.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexLceUsageREntityInformation : EntityInformation<FenladexLceUsageREntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_license_usage_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_license_usage_list";
      }
    }
  }
}
