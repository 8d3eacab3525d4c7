/*
 * Gives the user role entity its details form. DetailsBase is bound to the user role types,
 * GetCellDefinitions places three fields in a single column group of the default group, and
 * HelpTopic returns a fixed topic string.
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
  /// Details form for the entity 'User Role'.
  /// </summary>
  public class UserRoleDetails : 
    DetailsBase<
      Draritix.Producer.Data.FenladexUserRolesVCollection,
      Draritix.Producer.Data.FenladexUserRolesVEntity,
      Draritix.Producer.Data.FenladexUserRolesVFactory,
      Draritix.Producer.Data.FenladexUserRolesVFields,
      Draritix.Producer.Data.FenladexUserRolesVRelations,
      FenladexUserRolesVEntityInformation>
  {
    /// <summary>
    /// Creates the managed cell collection.
    /// </summary> 
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // A new collection is built on each call. The inherited ownerClass and executionOptionsClass
      // travel into it and into each column and field definition.
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

      DetailsColumnDefinition colgroup1 = cellDefinitionCollection.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);

			// Only three fields are listed, each taken from FenladexUserRolesVFields.Current and
			// added in this order.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUserRolesVFields.Current.usr_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUserRolesVFields.Current.rle_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexUserRolesVFields.Current.ure_documentation);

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
        // Returned unchanged on each get.
        return "fenladex_producer_user_role_details";
      }
    } 
  }
}
