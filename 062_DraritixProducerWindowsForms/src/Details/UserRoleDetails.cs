/*
 * Shows rows of the FENLADEX_USER_ROLES table through the generic DetailsBase, listing a user
 * code, a role code and a documentation field. The definitions are built once in a static set
 * shared by every instance. The overrides supply the edit and summary forms, the help topic and
 * the icon, and InitializeDocument asks about privilege on the same table name.
 */
using System;

using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Data;

using System.Windows.Forms;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms.Details
{
	public class UserRoleDetails : DetailsBase<FenladexUserRolesVCollection, FenladexUserRolesVEntity, FenladexUserRolesVFactory, FenladexUserRolesVFields, FenladexUserRolesVRelations>
	{
		private static DetailsCellDefinitionCollection cellDefinitions;

		static UserRoleDetails()
		{
			UserRoleDetails.cellDefinitions = new DetailsCellDefinitionCollection();
			// A single column in the default group holds all three fields in the order added, each
			// with the requirable option and no other settings.
			DetailsColumnDefinition item = UserRoleDetails.cellDefinitions.DefaultGroup.Add();
			item.Add(FenladexUserRolesVFields.Current.usr_code, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
			item.Add(FenladexUserRolesVFields.Current.rle_code, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
			item.Add(FenladexUserRolesVFields.Current.ure_documentation, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
		}

		public UserRoleDetails()
			: base(UserRoleDetails.cellDefinitions, "FENLADEX_USER_ROLES")
		{
		}

		public override string HelpTopic
		{
			get
			{
				return "iuCatalog";
			}
		}

		protected override IDetailsEditBaseForm CreateEditForm()
		{
			return new UserRoleEditForm();
		}

		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new UserRoleSummaryForm();
		}

		protected override void InitializeDocument()
		{
			try
			{
				bool out_only_read = true;

				if (UtilityBase.Current.IsUserPrivileged("FENLADEX_USER_ROLES", out out_only_read))
				{
				}
			}
			catch (System.Exception ex)
			{
				// Exceptions from the privilege lookup go to the shared handler, so this call does
				// not throw out of InitializeDocument.
				UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, string.Empty);
			}
		}

		public override Image IconSmall
		{
			get
			{
				return Resources.frm_ure_all;
			}
		}
	}
}
