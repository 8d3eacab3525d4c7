/*
 * Builds a details edit control over the context settings view with two cells, a language code
 * picked from a list and a reporting date. The cell layout is built once in the static constructor
 * and handed to the base by every instance; the language picklist offers only languages flagged
 * usable in the UI, sorted by code. Both overrides send exceptions to the shared
 * unexpected-exception handler instead of letting them escape.
 */
using System;
using System.Drawing;
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Edit preference of a user.
	/// </summary>
	public class PreferencesEdit : DetailsEditBase<FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations>
	{
		#region Ctor
		/// <summary>
		/// Shared by all instances; filled once by the static constructor before any instance
		/// constructor passes it to the base.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;

		static PreferencesEdit()
		{
			//
			// Column definitions.
			//
			cellDefinitions = new DetailsEditCellDefinitionCollection();
			var normal = cellDefinitions.DefaultGroup.Add();
			normal.Add
					 (
						  FenladexContextSettingsVFields.Current.lge_code
						, DetailsEditFieldOptions.IncludeNewFlag
						, null
						, null
						, null
						, false
						, new PicklistOptions
								  (
										  DataContext.Current.FenladexApnLanguagesVFactory
										, FenladexApnLanguagesVFields.Current.lge_label
										, FenladexApnLanguagesVFields.Current.lge_code
									, null
									, lge_code_GetFilterObject
								  )
					 );
			normal.Add
					 (
						  FenladexContextSettingsVFields.Current.csg_date_reporting
						, DetailsEditFieldOptions.IncludeNewFlag
						, null
						, null
						, null
						, false
					 );
		}

		/// <summary>
		/// Constructor
		/// </summary>
        public PreferencesEdit() : base(cellDefinitions, UserSpecificRf.Label) { }
		#endregion

		/// <summary>
		/// The help topic.
		/// </summary>
		public override string HelpTopic { get { return "preferences"; } }

		/// <summary>
		/// Returns an empty filter for a null item, the base conversion otherwise, and null if
		/// either path throws, after the handler has run.
		/// </summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				if (dataItem == null)
				{

					return new FilterObject();
				}
				else
				{
					return base.ConvertDataItemToEntity(dataItem);
				}
			}
			catch (Exception exc)
			{
				var handled = UtilityBase.Current.HandleUnexpectedException(exc, true, null, true);
			}

			return null;
		}

		protected override void InitializeDocument()
		{
		    try
			{
				bool toolVisible = false;
				// Asks whether the current user is privileged for the UserSpecificRf label, the
				// same label the constructor passes to the base.
				var isPrivileged = UtilityBase.Current.IsUserPrivileged(UserSpecificRf.Label, out toolVisible);
		    }
		    catch (Exception exc)
		    {
				var handled = UtilityBase.Current.HandleUnexpectedException(exc, true, null, true);
		    }
		}

		/// <summary>
		/// Picklist filter callback: keeps languages whose ale_usable_in_ui_flag equals true and
		/// sorts them by lge_code ascending; sender and e are not read.
		/// </summary>
		private static global::Draritix.Data.FilterObject lge_code_GetFilterObject(object sender, GetFilterObjectEventArgs e)
		{
			var filter = new global::Draritix.Data.FilterObject(
				  new Filter(
							 FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag
							, CompareOperator.Equals
							, true));
			filter.AddSort(
				FenladexApnLanguagesVFields.Current.lge_code
				, SortDirection.Ascending);

			return filter;
		}

		public override Image IconSmall
		{
			get
			{
				return global::Draritix.Producer.Windows.Forms.Properties.Resources.preferences_16;
			}
		}
	}
}
