/*
 * Shows rows of the FENLADEX_USERS table through the generic DetailsBase. Five user fields are
 * defined once in a static cell-definition set, and every instance passes that set with the table
 * name to the base constructor. The overrides supply the edit and summary forms, the help topic
 * and the small icon, and InitializeDocument asks about the current user's privilege on the same
 * table name.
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
	public class UserDetails : DetailsBase<FenladexUsersVCollection, FenladexUsersVEntity, FenladexUsersVFactory, FenladexUsersVFields, FenladexUsersVRelations>
	{
		/// <summary>
		/// Because this is static, all UserDetails instances share one definition set, which the
		/// static constructor fills before the first instance is created.
		/// </summary>
		private static DetailsCellDefinitionCollection cellDefinitions;

		static UserDetails()
		{
			UserDetails.cellDefinitions = new DetailsCellDefinitionCollection();
			// One column is added to the default group, and the fields follow in the order listed.
			// Each field uses the requirable option and leaves every other argument null.
			DetailsColumnDefinition item = UserDetails.cellDefinitions.DefaultGroup.Add();
			item.Add(FenladexUsersVFields.Current.usr_code, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
			item.Add(FenladexUsersVFields.Current.usr_logon_code, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
			item.Add(FenladexUsersVFields.Current.usr_name, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
			item.Add(FenladexUsersVFields.Current.usr_password, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
			item.Add(FenladexUsersVFields.Current.usr_documentation, (string)null, (string)null, DetailsFieldOptions.requirable, (string)null, null, null, (string)null, null, null, null, null);
		}

		public UserDetails()
			: base(UserDetails.cellDefinitions, "FENLADEX_USERS")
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
			return new UserEditForm();
		}

		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new UserSummaryForm();
		}

		protected override void InitializeDocument()
		{
			try
			{
				bool out_only_read = true;

				if (UtilityBase.Current.IsUserPrivileged("FENLADEX_USERS", out out_only_read))
				{
				}
			}
			catch (System.Exception ex)
			{
				// Any exception from the privilege lookup goes to the shared handler and does not
				// leave InitializeDocument.
				UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, string.Empty);
			}
		}

		public override Image IconSmall
		{
			get
			{
				return Resources.frm_usr_all;
			}
		}
	}
}
