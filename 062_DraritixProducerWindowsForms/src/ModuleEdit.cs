/*
 * Defines a details form for editing one row of the module view. A static constructor builds the
 * list of editable fields once per application domain, and every instance hands that shared list
 * plus the localized form title to DetailsEditBase. Two fields, apn_code and mle_code, are edited
 * through picklists backed by their own factories, while the rest share a generic options value.
 * The remaining overrides supply the help topic, the small icon, a null-tolerant conversion of
 * data items to filter objects and a privilege query at document initialization, and errors in the
 * last two go to the shared unexpected-exception handler.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;
using Lookups;
namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Updates a Module. This is a details oriented electronic form.
	/// </summary>
	public class ModuleEdit : DetailsEditBase<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations>
	{
		#region private static DetailsEditCellDefinitions
		/// <summary>
		/// Shared by every ModuleEdit instance and assigned only in the static constructor below,
		/// which the runtime completes before the first instance constructor passes it to the base
		/// class.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;
		static ModuleEdit()
		{
			cellDefinitions = new DetailsEditCellDefinitionCollection( );
			// Every field added below goes into this one column definition, created inside the
			// default group.
			DetailsEditColumnDefinition defaultGroup = cellDefinitions.DefaultGroup.Add( );
			// Each Add call takes several arguments: the view field, a field-options value cast
			// from an embedded integer, two nullable ints and a label image type from the reset
			// helpers, a flag that is true when a second embedded integer is non-zero, and UI
			// options. For apn_code, the UI options are a picklist built from the apn picklist
			// factory with its apn_label and apn_code fields.
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.apn_code, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27668)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27672) != 0, ResetLabelPrefixImageType(), new PicklistOptions(Draritix.Producer.Data.DataContext.Current.FenladexApnPicklistRFactory, Draritix.Producer.Data.FenladexApnPicklistRFields.Current.apn_label, Draritix.Producer.Data.FenladexApnPicklistRFields.Current.apn_code, null, null, null, null, ImageHolder.Value));
			// mle_code gets the same kind of picklist, fed by the mle picklist factory and its
			// mle_label and mle_code fields.
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mle_code, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27676)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27680) != 0, ResetLabelPrefixImageType(), new PicklistOptions(Draritix.Producer.Data.DataContext.Current.FenladexMlePicklistRFactory, Draritix.Producer.Data.FenladexMlePicklistRFields.Current.mle_label, Draritix.Producer.Data.FenladexMlePicklistRFields.Current.mle_code, null, null, null, null, ImageHolder.Value));
			// From here on, every field uses the shared GenericUIOptionsHolder value instead of a
			// picklist. Only the embedded offsets change, each pair 4 apart: for example, 27684
			// for the options and 27688 for the flag.
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_code, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27684)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27688) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_description, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27692)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27696) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_implementation_name, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27700)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27704) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_legacy_name, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27708)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27712) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_create_flag, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27716)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27720) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_definition, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27724)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27728) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_documentation, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27732)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27736) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_source_code, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27740)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27744) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_binary_code, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27748)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27752) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModulesVFields.Current.mde_icon_url, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27756)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27760) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			
		}
		/// <summary>
		/// Starts a variable at null, lets NullableIntReset set it by reference and returns the
		/// result, so each of the two nullable int arguments of every Add call gets its own value
		/// from this call.
		/// </summary>
		private static int? ResetNullableInt()
		{
			int? value = null;
			NullableIntReset.ResetNullableInt(ref value);
			return value;
		}
		/// <summary>
		/// Same pattern as ResetNullableInt, for the label prefix image type argument of each Add
		/// call.
		/// </summary>
		private static LabelPrefixImageType? ResetLabelPrefixImageType()
		{
			LabelPrefixImageType? value = null;
			LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref value);
			return value;
		}
		#endregion
		/// <summary>
		/// Relies on the static constructor having already filled cellDefinitions; the title passed
		/// here is also the key used by the privilege check in InitializeDocument.
		/// </summary>
		public ModuleEdit()
			: base(cellDefinitions, Draritix.Producer.Locale.ApplicationUi.ModuleEdit_Title
				)
		{
		}
		public override string HelpTopic
		{
			// The topic text comes from the embedded string table at a fixed offset; changing the
			// offset changes which help page is opened.
			get { return EmbeddedStringReader.ReadString(43421); }
		}
		/// <summary>
		/// A null data item returns the shared FilterObjectHolder value and never reaches the base
		/// conversion. Any exception from either path is passed to HandleUnexpectedException, after
		/// which the method returns null, so callers can receive null.
		/// </summary>
		protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				if (dataItem == null)
				{
					return FilterObjectHolder.Value;
				}
				return base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception e)
			{
				if (
					UtilityBase.Current.HandleUnexpectedException(e, false, null, true))
				{
					;
				}
			}
			// Reached only after an exception has been handled, since both paths inside the try
			// return.
			return null;
		}
		protected override void InitializeDocument()
		{
			try
			{
				Boolean hasAccess = true;
				#region If: Toegangscontrole / Onbevoegdheid
				// The privilege lookup is keyed by the same localized title given to the base
				// constructor, so editing that title string also changes which privilege is
				// checked.
				Boolean hasOwnPrivilege = UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Locale.ApplicationUi.ModuleEdit_Title, out hasAccess);
				if (hasOwnPrivilege)
				{
					// Toont geen melding.
					;
				}
				#endregion
			}
			catch (Exception e)
			{
				if (
					UtilityBase.Current.HandleUnexpectedException(e, false, null, true))
				{
					;
				}
			}
		}
		public override Image IconSmall
		{
			get
			{
				// Returns the module_16 image from the project resources on every call.
				return Draritix.Producer.Windows.Forms.Properties.Resources.module_16;
			}
		}
	}
}
