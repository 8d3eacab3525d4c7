/*
 * Defines the property grid for application user rights records. A shared set of categories, built
 * once, lists which fields show and how, and each instance passes that set plus a security token
 * to the generic PropertyGridBase. The grid reads its records through the factory returned by
 * Factory. Unexpected exceptions in the overrides go to
 * UtilityBase.Current.HandleUnexpectedException rather than propagating.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	public class ApplicationUserPropertyGrid :
		PropertyGridBase<FenladexApplicationUsersVCollection, FenladexApplicationUsersVEntity, FenladexApplicationUsersVFactory, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations>
	{
    /// <summary>
    /// Built once by the static constructor and shared by every instance of the grid.
    /// </summary>
    private static PropertyCategoryDefinitionCollection cellDefinitions;

		static ApplicationUserPropertyGrid()
		 {
      cellDefinitions = new PropertyCategoryDefinitionCollection();

      PropertyCategoryDefinition catGen = cellDefinitions.Add(
        "General",
        DataContext.Current.TranslationKeys.fenladex_general);

      // The user and application codes are read-only, and each is tied to a picklist factory
      // together with that picklist's label and code fields.
      catGen.Add(FenladexApplicationUsersVFields.Current.usr_code, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, DataContext.Current.FenladexUsrPicklistRFactory, FenladexUsrPicklistRFields.Current.usr_label, FenladexUsrPicklistRFields.Current.usr_code);
      catGen.Add(FenladexApplicationUsersVFields.Current.apn_code, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code);

      catGen.Add(FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag);
      catGen.Add(FenladexApplicationUsersVFields.Current.aur_documentation);
		}

    public ApplicationUserPropertyGrid() :
      base(cellDefinitions, Draritix.Producer.Security.SecurityToken.ADM_PRIV_ENTITY_SECURITY)
    {
    }

    public override FenladexApplicationUsersVFactory Factory
    {
      get { return DataContext.Current.FenladexApplicationUsersVFactory; }
    }

		#region Unsorted

    public override string HelpTopic
		{
			get { return "user_application_rights"; }
		}

		/// <summary>
		/// Returns null both for a null item and when the base conversion throws, in the second
		/// case after the exception has been handled.
		/// </summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
        if (dataItem == null)
        {
          return null;
        }
        return base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, true, null, true);
			}

      return null;
		}

    protected override void InitializeDocument()
    {
      try
      {
        bool changesAllowed;
        UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Security.SecurityToken.ADM_PRIV_ENTITY_SECURITY, out changesAllowed);
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex, true, null, true);
      }
    }
		#endregion

	}
}
