/*
 * Gives FenladexColumnsREntity a list function name only. DetailsFunction returns null, and no
 * icons, defaults, queries or forms are overridden.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexColumnsREntityInformation : EntityInformation<FenladexColumnsREntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return null;
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_querytool_column_list";
      }
    }
  }
}
