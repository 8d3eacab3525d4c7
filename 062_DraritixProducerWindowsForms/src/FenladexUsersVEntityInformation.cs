/*
 * Describes how FenladexUsersVEntity is presented: fixed details and list function names, user
 * images at three sizes, and factories for the edit and summary forms. Its one piece of data
 * handling is InitializeCopy, which changes an entity only when that entity is marked as a copy.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexUsersVEntityInformation : EntityInformation<FenladexUsersVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_user_details";
      }
    }
    public override string ListFunction
    {
      get
      {
        return "fenladex_user_list";
      }
    }
    public override System.Drawing.Image GetIconSmallSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.user_16;
    }
    public override System.Drawing.Image GetIconMediumSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.user_32;
    }
    public override System.Drawing.Image GetIconLargeSingular(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return Draritix.Producer.Windows.Forms.Properties.Resources.user_64;
    }
    /// <summary>
    /// Acts only on a non-null entity whose IsCopy is true, so any other entity passes through
    /// unchanged. Setting both the logon code and the LDAP user to null means a copied user starts
    /// with neither value, and each has to be entered again.
    /// </summary>
    public override void InitializeCopy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, FenladexUsersVEntity entity)
    {
      if (entity != null && entity.IsCopy)
      {
        entity.usr_logon_code = null;
        entity.usr_ldap_user = null;
      }
    }
    public override IDetailsEditBaseForm CreateEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new UserEditForm();
    }
    public override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      return new UserSummaryForm();
    }
  }
}
