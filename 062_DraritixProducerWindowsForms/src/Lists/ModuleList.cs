/*
 * Defines the grid columns and form hooks for the module list, a ListBase over the
 * FenladexModulesV collection, entity, factory, fields and relations types. The static constructor
 * builds one shared column collection covering the application and language codes, the module code
 * with a caption and image, descriptions, names and two flags. Every ModuleList instance passes
 * that collection and the name "FenladexModulesV" to the base constructor. The remaining overrides
 * return the summary and edit forms, help topic, icon and translated title, and run a privilege
 * lookup, with exception handling, when the document is initialized.
 */
using System;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Forms;
using Lookups;

namespace Draritix.Producer.Windows.Forms.Lists
{
	/// <summary>
	///		Extends and overrides ListBase.
	/// </summary>
	public class ModuleList : ListBase <FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations>
	{
		/// <summary>
		/// Written only in the static constructor, which completes before the first instance
		/// constructor passes this collection to ListBase; all instances share it.
		/// </summary>
		private static ColumnDefinitionCollection columnDefinitions;

		/// <summary>
		///		static构造函数.
		/// </summary>
		static ModuleList()
		{
			// Columns are added in this order: apn_code, mle_code, mde_code, mde_description,
			// mde_description_i18n, mde_implementation_name, mde_legacy_name,
			// mde_autocompleted_flag, mde_create_flag. Each one reads four keys spaced 4 apart,
			// and consecutive columns use adjacent ranges from 58136 up to 58276.
			columnDefinitions = new ColumnDefinitionCollection();

			int? applicationCodeSize = null;
			// Size, shown and last start as null and are passed by ref to reset helpers, so Add
			// receives whatever value the helper leaves in them.
			NullableIntReset.ResetNullableInt(ref applicationCodeSize);
			// The stored integer is cast to ColumnOptions unchanged. For this column, the options
			// come from 58136 and the flags from 58140, 58144 and 58148.
			int applicationCodeOptions = EmbeddedDataReader.ReadInt32(58136);
			bool? applicationCodeShown = null;
			BoolNullableResetter.ResetValue(ref applicationCodeShown);
			// A flag is true for any nonzero stored value and false only for zero.
			bool applicationCodeFlagA = EmbeddedDataReader.ReadInt32(58140) != 0;
			bool applicationCodeFlagB = EmbeddedDataReader.ReadInt32(58144) != 0;
			bool applicationCodeFlagC = EmbeddedDataReader.ReadInt32(58148) != 0;
			bool? applicationCodeLast = null;
			BoolNullableResetter.ResetValue(ref applicationCodeLast);
			// Apart from the field, size, options, shown flag, three flags and last flag, every
			// positional argument is null.
			columnDefinitions.Add(FenladexModulesVFields.Current.apn_code, null, null, null, applicationCodeSize, (ColumnOptions)applicationCodeOptions, null, applicationCodeShown, applicationCodeFlagA, applicationCodeFlagB, applicationCodeFlagC, null, null, null, null, null, null, null, null, null, null, null, null, applicationCodeLast);

			int? languageCodeSize = null;
			NullableIntReset.ResetNullableInt(ref languageCodeSize);
			int languageCodeOptions = EmbeddedDataReader.ReadInt32(58152);
			bool? languageCodeShown = null;
			BoolNullableResetter.ResetValue(ref languageCodeShown);
			bool languageCodeFlagA = EmbeddedDataReader.ReadInt32(58156) != 0;
			bool languageCodeFlagB = EmbeddedDataReader.ReadInt32(58160) != 0;
			bool languageCodeFlagC = EmbeddedDataReader.ReadInt32(58164) != 0;
			bool? languageCodeLast = null;
			BoolNullableResetter.ResetValue(ref languageCodeLast);
			// Same pattern as the application code column, using keys 58152 to 58164.
			columnDefinitions.Add(FenladexModulesVFields.Current.mle_code, null, null, null, languageCodeSize, (ColumnOptions)languageCodeOptions, null, languageCodeShown, languageCodeFlagA, languageCodeFlagB, languageCodeFlagC, null, null, null, null, null, null, null, null, null, null, null, null, languageCodeLast);

			// This is the only column in either list given an explicit caption; the others pass
			// null in the caption position.
			string moduleCodeCaption = "模块编码";
			int? moduleCodeSize = null;
			NullableIntReset.ResetNullableInt(ref moduleCodeSize);
			int moduleCodeOptions = EmbeddedDataReader.ReadInt32(58168);
			bool? moduleCodeShown = null;
			BoolNullableResetter.ResetValue(ref moduleCodeShown);
			bool moduleCodeFlagA = EmbeddedDataReader.ReadInt32(58172) != 0;
			bool moduleCodeFlagB = EmbeddedDataReader.ReadInt32(58176) != 0;
			bool moduleCodeFlagC = EmbeddedDataReader.ReadInt32(58180) != 0;
			// The image field and image are the second- and third-to-last arguments; only this
			// column fills them, with mde_icon_url and Resources.no_image.
			EntityField moduleCodeImageField = FenladexModulesVFields.Current.mde_icon_url;
			System.Drawing.Image moduleCodeImage = Resources.no_image;
			bool? moduleCodeLast = null;
			BoolNullableResetter.ResetValue(ref moduleCodeLast);
			// The caption goes in the fourth argument position, and the image field and image
			// directly before the last flag.
			columnDefinitions.Add(FenladexModulesVFields.Current.mde_code, null, null, moduleCodeCaption, moduleCodeSize, (ColumnOptions)moduleCodeOptions, null, moduleCodeShown, moduleCodeFlagA, moduleCodeFlagB, moduleCodeFlagC, null, null, null, null, null, null, null, null, null, null, moduleCodeImageField, moduleCodeImage, moduleCodeLast);

			int? descriptionSize = null;
			NullableIntReset.ResetNullableInt(ref descriptionSize);
			int descriptionOptions = EmbeddedDataReader.ReadInt32(58184);
			bool? descriptionShown = null;
			BoolNullableResetter.ResetValue(ref descriptionShown);
			bool descriptionFlagA = EmbeddedDataReader.ReadInt32(58188) != 0;
			bool descriptionFlagB = EmbeddedDataReader.ReadInt32(58192) != 0;
			bool descriptionFlagC = EmbeddedDataReader.ReadInt32(58196) != 0;
			bool? descriptionLast = null;
			BoolNullableResetter.ResetValue(ref descriptionLast);
			// The description columns use keys 58184 to 58196 and 58200 to 58212; the plain and
			// i18n fields each get their own definition.
			columnDefinitions.Add(FenladexModulesVFields.Current.mde_description, null, null, null, descriptionSize, (ColumnOptions)descriptionOptions, null, descriptionShown, descriptionFlagA, descriptionFlagB, descriptionFlagC, null, null, null, null, null, null, null, null, null, null, null, null, descriptionLast);

			int? descriptionI18nSize = null;
			NullableIntReset.ResetNullableInt(ref descriptionI18nSize);
			int descriptionI18nOptions = EmbeddedDataReader.ReadInt32(58200);
			bool? descriptionI18nShown = null;
			BoolNullableResetter.ResetValue(ref descriptionI18nShown);
			bool descriptionI18nFlagA = EmbeddedDataReader.ReadInt32(58204) != 0;
			bool descriptionI18nFlagB = EmbeddedDataReader.ReadInt32(58208) != 0;
			bool descriptionI18nFlagC = EmbeddedDataReader.ReadInt32(58212) != 0;
			bool? descriptionI18nLast = null;
			BoolNullableResetter.ResetValue(ref descriptionI18nLast);
			columnDefinitions.Add(FenladexModulesVFields.Current.mde_description_i18n, null, null, null, descriptionI18nSize, (ColumnOptions)descriptionI18nOptions, null, descriptionI18nShown, descriptionI18nFlagA, descriptionI18nFlagB, descriptionI18nFlagC, null, null, null, null, null, null, null, null, null, null, null, null, descriptionI18nLast);

			int? implementationNameSize = null;
			NullableIntReset.ResetNullableInt(ref implementationNameSize);
			int implementationNameOptions = EmbeddedDataReader.ReadInt32(58216);
			bool? implementationNameShown = null;
			BoolNullableResetter.ResetValue(ref implementationNameShown);
			bool implementationNameFlagA = EmbeddedDataReader.ReadInt32(58220) != 0;
			bool implementationNameFlagB = EmbeddedDataReader.ReadInt32(58224) != 0;
			bool implementationNameFlagC = EmbeddedDataReader.ReadInt32(58228) != 0;
			bool? implementationNameLast = null;
			BoolNullableResetter.ResetValue(ref implementationNameLast);
			// Keys 58216 to 58228 here and 58232 to 58244 for the legacy name column; adding a
			// column between them means moving to unused keys.
			columnDefinitions.Add(FenladexModulesVFields.Current.mde_implementation_name, null, null, null, implementationNameSize, (ColumnOptions)implementationNameOptions, null, implementationNameShown, implementationNameFlagA, implementationNameFlagB, implementationNameFlagC, null, null, null, null, null, null, null, null, null, null, null, null, implementationNameLast);

			int? legacyNameSize = null;
			NullableIntReset.ResetNullableInt(ref legacyNameSize);
			int legacyNameOptions = EmbeddedDataReader.ReadInt32(58232);
			bool? legacyNameShown = null;
			BoolNullableResetter.ResetValue(ref legacyNameShown);
			bool legacyNameFlagA = EmbeddedDataReader.ReadInt32(58236) != 0;
			bool legacyNameFlagB = EmbeddedDataReader.ReadInt32(58240) != 0;
			bool legacyNameFlagC = EmbeddedDataReader.ReadInt32(58244) != 0;
			bool? legacyNameLast = null;
			BoolNullableResetter.ResetValue(ref legacyNameLast);
			columnDefinitions.Add(FenladexModulesVFields.Current.mde_legacy_name, null, null, null, legacyNameSize, (ColumnOptions)legacyNameOptions, null, legacyNameShown, legacyNameFlagA, legacyNameFlagB, legacyNameFlagC, null, null, null, null, null, null, null, null, null, null, null, null, legacyNameLast);

			int? autocompletedSize = null;
			NullableIntReset.ResetNullableInt(ref autocompletedSize);
			int autocompletedOptions = EmbeddedDataReader.ReadInt32(58248);
			bool? autocompletedShown = null;
			BoolNullableResetter.ResetValue(ref autocompletedShown);
			bool autocompletedFlagA = EmbeddedDataReader.ReadInt32(58252) != 0;
			bool autocompletedFlagB = EmbeddedDataReader.ReadInt32(58256) != 0;
			bool autocompletedFlagC = EmbeddedDataReader.ReadInt32(58260) != 0;
			bool? autocompletedLast = null;
			BoolNullableResetter.ResetValue(ref autocompletedLast);
			// The two flag fields, autocompleted and create, use keys 58248 to 58260 and 58264 to
			// 58276, the highest keys this constructor reads.
			columnDefinitions.Add(FenladexModulesVFields.Current.mde_autocompleted_flag, null, null, null, autocompletedSize, (ColumnOptions)autocompletedOptions, null, autocompletedShown, autocompletedFlagA, autocompletedFlagB, autocompletedFlagC, null, null, null, null, null, null, null, null, null, null, null, null, autocompletedLast);

			int? createSize = null;
			NullableIntReset.ResetNullableInt(ref createSize);
			int createOptions = EmbeddedDataReader.ReadInt32(58264);
			bool? createShown = null;
			BoolNullableResetter.ResetValue(ref createShown);
			bool createFlagA = EmbeddedDataReader.ReadInt32(58268) != 0;
			bool createFlagB = EmbeddedDataReader.ReadInt32(58272) != 0;
			bool createFlagC = EmbeddedDataReader.ReadInt32(58276) != 0;
			bool? createLast = null;
			BoolNullableResetter.ResetValue(ref createLast);
			columnDefinitions.Add(FenladexModulesVFields.Current.mde_create_flag, null, null, null, createSize, (ColumnOptions)createOptions, null, createShown, createFlagA, createFlagB, createFlagC, null, null, null, null, null, null, null, null, null, null, null, null, createLast);
		}

		/// <summary>
		///		Hides base constructor.
		/// </summary>
		public ModuleList()
			: base(columnDefinitions, "FenladexModulesV")
		{ }

		/// <summary>
		/// Returns help topic.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// Built from the same entity name passed to the base constructor, followed by
				// "_List".
				return "FenladexModulesV_List";
			}
		}

		/// <summary>
		/// 创建详细摘要表单。
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			// A new summary form is created on each call.
			return new ModuleSummaryForm();
		}

		/// <summary>
		/// 创建详细编辑表单。
		/// </summary>
		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
			// A new edit form is created on each call, so no edit state is carried over from an
			// earlier form.
			return new ModuleEditForm();
		}

		/// <summary>
		/// 做版面初始化，例如根据当前用户权利设置。
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				// The lookup uses the "ProducerModules" key and writes the outcome into CanAdd
				// through the out parameter; CanAdd starts as false.
				bool CanAdd = false;
				bool result = UtilityBase.Current.IsUserPrivileged(
					"ProducerModules", out CanAdd
					);
			}
			catch (Exception ex)
			{
				// Any exception is handed to the shared handler with flags from keys 58128 and
				// 58132 (nonzero means true) and StringHolder.Value, so initialization does not
				// throw.
				UtilityBase.Current.HandleUnexpectedException(
					ex, EmbeddedDataReader.ReadInt32(58128) != 0, null, EmbeddedDataReader.ReadInt32(58132) != 0,
					StringHolder.Value
					);
			}
		}

		/// <summary>
		///		小图标。
		/// </summary>
		public override System.Drawing.Image IconSmall
		{
			get
			{
				// Provides the small icon from the project resources for this list.
				return Resources.folder_frm_mde_all;
			}
		}

		/// <summary>
		/// 基础标题。
		/// </summary>
		public override string BaseTitle
		{
			get
			{
				// Fetched from DataContext.Current translations on every read; this class stores
				// no copy.
				return DataContext.Current.Translations.fenladex_modules;
			}
		}
	}
}
