/*
 * Sets up a details-edit form for user view records by giving the generic DetailsEditBase five
 * read-only field cells, a key string, a help topic and an icon. The cell definitions are built
 * once in the static constructor and shared by every instance. Row conversion and document
 * initialization both report exceptions through UtilityBase and never rethrow them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	public class UserEdit : DetailsEditBase<Draritix.Producer.Data.FenladexUsersVCollection, Draritix.Producer.Data.FenladexUsersVEntity, Draritix.Producer.Data.FenladexUsersVFactory, Draritix.Producer.Data.FenladexUsersVFields, Draritix.Producer.Data.FenladexUsersVRelations>
	{
		/// <summary>
		/// One collection for all UserEdit instances, filled once by the static constructor.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions = new DetailsEditCellDefinitionCollection();
		
		static UserEdit()
		{
			// Get group.
			DetailsEditColumnDefinition theGroup = UserEdit.cellDefinitions.DefaultGroup.Add();

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexUsersVFields.Current.usr_code, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexUsersVFields.Current.usr_logon_code, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexUsersVFields.Current.usr_name, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexUsersVFields.Current.usr_password, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexUsersVFields.Current.usr_documentation, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}
		}

		/// <summary>
		/// The "EFrmUSR" key must match the one InitializeDocument passes to the privilege check.
		/// </summary>
		public UserEdit() : base(UserEdit.cellDefinitions, "EFrmUSR")
		{
		}

		public override String HelpTopic
		{
			get
			{
                return "frm_usr";
			}
		}

		protected override Draritix.Data.FilterObject ConvertDataItemToEntity(Object dataItem)
		{
			try
			{
				// Non existing row?
				//
				if (null == dataItem)
				{
					// Nothing to show.
					//
					return null;
				}

				return base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception exc)
			{
                // After reporting, control reaches the final return, so a failed conversion also
                // yields null.
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
			}

			return null;
		}

		protected override void InitializeDocument()
		{
			try
			{
				Boolean foundInCache = false;
                // Checks the privilege under the same key given to the base constructor.
                bool accessAllowed = UtilityBase.Current.IsUserPrivileged("EFrmUSR", out foundInCache);
                if (accessAllowed)
                {
                    // Succeeded.
                }
			}
			catch (Exception exc)
			{
                // Errors are reported but swallowed, so initialization continues.
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
			}
		}

		public override System.Drawing.Image IconSmall
		{
			get { return Draritix.Producer.Windows.Forms.Properties.Resources.frm_usr_all; }
		}
	
	}
}
