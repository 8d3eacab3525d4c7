/*
 * Defines the details form for the user entity by plugging the user collection, entity, factory,
 * fields, relations and entity information types into DetailsBase. GetCellDefinitions returns a
 * new collection whose default group gets one column definition holding seven user fields.
 * HelpTopic names the form's fixed help topic.
 */
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Factories;
using Draritix.Producer.Design;


namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Details form for the entity 'User'.
  /// </summary>
  public class UserDetails : 
    DetailsBase<
      Draritix.Producer.Data.FenladexUsersVCollection,
      Draritix.Producer.Data.FenladexUsersVEntity,
      Draritix.Producer.Data.FenladexUsersVFactory,
      Draritix.Producer.Data.FenladexUsersVFields,
      Draritix.Producer.Data.FenladexUsersVRelations,
      FenladexUsersVEntityInformation>
  {
    /// <summary>
    /// Creates the managed cell collection.
    /// </summary> 
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // Built fresh on each call from the inherited ownerClass and executionOptionsClass, which
      // every later Add also receives.
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

      DetailsColumnDefinition colgroup1 = cellDefinitionCollection.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);

			// The seven fields come from FenladexUsersVFields.Current and are added in this order.
			// A field left out of this list is not among the definitions returned.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUsersVFields.Current.usr_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUsersVFields.Current.usr_logon_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUsersVFields.Current.usr_name);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUsersVFields.Current.usr_email_address);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUsersVFields.Current.usr_phone_number);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUsersVFields.Current.usr_ldap_user);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUsersVFields.Current.usr_documentation);

      return cellDefinitionCollection;
    }
    
    /// <summary>
    /// Part of the help topic when clicking F1. 
    /// </summary>
    /// <value>The help topic.</value> 
    public override string HelpTopic
    {
      get
      {
        // Constant for this class and distinct from the other details forms' topics.
        return "fenladex_producer_user_details";
      }
    } 
  }
}
