/*
 * Defines a details editor for referential constraint value records. A static constructor builds
 * one shared cell definition collection that lists fourteen fields in a single column of the
 * default group. Each instance constructor passes that collection and a fixed key string to the
 * base editor. The overrides supply a help topic, a small icon, entity conversion that yields null
 * on null input or on a reported exception, and a document build step that checks the user's
 * privilege.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>class RefConstraintVvREdit</summary>
	public class RefConstraintVvREdit : DetailsEditBase<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>
	{
		/// <summary>
		/// Shared by every instance; the static constructor fills it before the first instance
		/// constructor hands it to the base class.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;

		#region Constructor

		static RefConstraintVvREdit()
		{
			cellDefinitions = new DetailsEditCellDefinitionCollection();
			// All fields are added to this one column in the order of the calls below.
			DetailsEditColumnDefinition definition = cellDefinitions.DefaultGroup.Add();

			// Every call passes the same arguments except the field, so changing one field's
			// behaviour means editing only its own line.
			definition.Add(FenladexRefConstraintsVFields.Current.rct_name, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.rct_role_code, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.rct_sorting_order, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.apn_from_code, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.tbe_from_code, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.tcn_from_name, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.rct_role_label_from, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.apn_to_code, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.tbe_to_code, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.tcn_to_name, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.rct_role_label_to, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.rct_create_flag, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.rct_display_flag, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
			definition.Add(FenladexRefConstraintsVFields.Current.rct_documentation, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null);
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public RefConstraintVvREdit() : base(cellDefinitions, "ESTREFERENTIALCONSTRAINTVALUE")
		{
		}

		#endregion

		/// <summary>HelpTopic</summary>
		public override string HelpTopic
		{
			// Fixed help topic key returned for every instance.
			get { return "onderhouden_referential_constraints_value"; }
		}

		#region Data

		/// <summary>Convert a data item to an entity.</summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
		try
			{
				// A null item returns null at once, without calling the base conversion.
				if (dataItem == null)
				return null;

				return base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception ex)
			{
			// The exception is passed to the shared handler and null is returned, so callers see
			// the same result as for a null item.
			bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, null);
				return null;
			}
		}

		#endregion


		#region Document build



		/// <summary>Build the document.</summary>
		protected override void InitializeDocument()
		{
		try
			{
				bool youMustFix = false;
				// The privilege check uses the same key string that the constructor passes to the
				// base class.
				bool privileged = UtilityBase.Current.IsUserPrivileged("ESTREFERENTIALCONSTRAINTVALUE", out youMustFix);
			}
			catch (Exception ex)
			{
			// The exception is reported and not rethrown, so a failure here does not stop the
			// editor from being built.
			bool handled = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null);
			}
		}
		#endregion

		public override Image IconSmall
		{
			get
			{
				// Returns the referential constraint image from the project resources.
				return Producer.Windows.Forms.Properties.Resources.referential_constraint_16;
			}
		}

	}
}
