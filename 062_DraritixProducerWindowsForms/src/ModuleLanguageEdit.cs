/*
 * Defines a details form for editing one row of the module language view, built the same way as
 * the module form. A static constructor fills a shared cell definition list with three fields,
 * mle_code, mle_description and mle_icon_url, each using the generic UI options. Each instance
 * hands that list and its localized title to DetailsEditBase. The overrides supply a help topic,
 * an icon, a null-tolerant data item conversion and a privilege query, and they route exceptions
 * to the shared handler.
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
	/// Updates a Module language texts. This is a details oriented electronic form.
	/// </summary>
	public class ModuleLanguageEdit : DetailsEditBase<FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity, FenladexModuleLanguagesVFactory, FenladexModuleLanguagesVFields, FenladexModuleLanguagesVRelations>
	{
		#region private static DetailsEditCellDefinitions
		/// <summary>
		/// Shared by all instances and set only in the static constructor, which always runs before
		/// the first instance constructor reads it.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;
		static ModuleLanguageEdit()
		{
			cellDefinitions = new DetailsEditCellDefinitionCollection( );
			DetailsEditColumnDefinition defaultGroup = cellDefinitions.DefaultGroup.Add( );
			// Unlike mle_code on the module form, this code field uses the generic options rather
			// than a picklist. The embedded offsets run from 27784 to 27804 in steps of 4: an
			// options value, then a flag, for each field.
			defaultGroup.Add( Draritix.Producer.Data.FenladexModuleLanguagesVFields.Current.mle_code, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27784)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27788) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModuleLanguagesVFields.Current.mle_description, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27792)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27796) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			defaultGroup.Add( Draritix.Producer.Data.FenladexModuleLanguagesVFields.Current.mle_icon_url, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27800)
				, ResetNullableInt(), ResetNullableInt(), null, null, null, null, EmbeddedDataReader.ReadInt32(27804) != 0, ResetLabelPrefixImageType(), GenericUIOptionsHolder.Value);
			
		}
		/// <summary>
		/// Returns whatever NullableIntReset leaves in a variable that starts as null, giving each
		/// Add argument its own value.
		/// </summary>
		private static int? ResetNullableInt()
		{
			int? value = null;
			NullableIntReset.ResetNullableInt(ref value);
			return value;
		}
		private static LabelPrefixImageType? ResetLabelPrefixImageType()
		{
			LabelPrefixImageType? value = null;
			LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref value);
			return value;
		}
		#endregion
		/// <summary>
		/// The title passed here is also the key for the privilege query in InitializeDocument.
		/// </summary>
		public ModuleLanguageEdit()
			: base(cellDefinitions, Draritix.Producer.Locale.ApplicationUi.ModuleLanguageEdit_Title
				)
		{
		}
		public override string HelpTopic
		{
			get { return EmbeddedStringReader.ReadString(43515); }
		}
		protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				if (dataItem == null)
				{
					// A null item yields the shared FilterObjectHolder value instead of a base
					// conversion.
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
			// Reached only when the handler has dealt with an exception, so callers can get null.
			return null;
		}
		protected override void InitializeDocument()
		{
			try
			{
				Boolean hasAccess = true;
				#region If: Toegangscontrole / Onbevoegdheid
				// Keyed by the same localized title as the constructor, so renaming that title
				// changes which privilege is queried.
				Boolean hasOwnPrivilege = UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Locale.ApplicationUi.ModuleLanguageEdit_Title, out hasAccess);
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
				// Returns the module_language_16 image from the project resources.
				return Draritix.Producer.Windows.Forms.Properties.Resources.module_language_16;
			}
		}
	}
}
