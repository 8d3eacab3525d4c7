/*
 * Defines the grid columns and form hooks for a list of module-language rows, built on ListBase
 * over the FenladexModuleLanguagesV types. The static constructor fills one shared column
 * collection with code, description and icon URL definitions, in that order. Every instance passes
 * that collection and the name "FenladexModuleLanguagesV" to the base constructor. The overrides
 * supply the summary and edit forms, a help topic, an icon, a translated title, and a privilege
 * lookup when the document is initialized.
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
	public class ModuleLanguageList : ListBase <FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity, FenladexModuleLanguagesVFactory, FenladexModuleLanguagesVFields, FenladexModuleLanguagesVRelations>
	{
		/// <summary>
		/// Shared by all instances; the runtime runs the static constructor before any instance
		/// constructor reads this field.
		/// </summary>
		private static ColumnDefinitionCollection columnDefinitions;

		/// <summary>
		///		static构造函数.
		/// </summary>
		static ModuleLanguageList()
		{
			// Each column follows the same steps: nullable settings start as null and go through a
			// reset helper, options and flags are read by key, and one Add call takes them all.
			columnDefinitions = new ColumnDefinitionCollection();

			int? codeSize = null;
			// The helper takes the value by ref, so whatever it stores, not the null literal, is
			// what Add receives.
			NullableIntReset.ResetNullableInt(ref codeSize);
			// The stored integer is cast directly to ColumnOptions, with no range check.
			int codeOptions = EmbeddedDataReader.ReadInt32(58076);
			bool? codeShown = null;
			BoolNullableResetter.ResetValue(ref codeShown);
			// Any nonzero value gives true. This column's keys step by 4, from 58076 to 58088.
			bool codeFlagA = EmbeddedDataReader.ReadInt32(58080) != 0;
			bool codeFlagB = EmbeddedDataReader.ReadInt32(58084) != 0;
			bool codeFlagC = EmbeddedDataReader.ReadInt32(58088) != 0;
			bool? codeLast = null;
			BoolNullableResetter.ResetValue(ref codeLast);
			// Only the field, size, options, shown flag, three flags and last flag are supplied;
			// every other position is null.
			columnDefinitions.Add(FenladexModuleLanguagesVFields.Current.mle_code, null, null, null, codeSize, (ColumnOptions)codeOptions, null, codeShown, codeFlagA, codeFlagB, codeFlagC, null, null, null, null, null, null, null, null, null, null, null, null, codeLast);

			int? descriptionSize = null;
			NullableIntReset.ResetNullableInt(ref descriptionSize);
			int descriptionOptions = EmbeddedDataReader.ReadInt32(58092);
			bool? descriptionShown = null;
			BoolNullableResetter.ResetValue(ref descriptionShown);
			bool descriptionFlagA = EmbeddedDataReader.ReadInt32(58096) != 0;
			bool descriptionFlagB = EmbeddedDataReader.ReadInt32(58100) != 0;
			bool descriptionFlagC = EmbeddedDataReader.ReadInt32(58104) != 0;
			bool? descriptionLast = null;
			BoolNullableResetter.ResetValue(ref descriptionLast);
			columnDefinitions.Add(FenladexModuleLanguagesVFields.Current.mle_description, null, null, null, descriptionSize, (ColumnOptions)descriptionOptions, null, descriptionShown, descriptionFlagA, descriptionFlagB, descriptionFlagC, null, null, null, null, null, null, null, null, null, null, null, null, descriptionLast);

			// Keys 58108 to 58120 follow the description's 58092 to 58104; a new column needs keys
			// that overlap neither range.
			int? iconUrlSize = null;
			NullableIntReset.ResetNullableInt(ref iconUrlSize);
			int iconUrlOptions = EmbeddedDataReader.ReadInt32(58108);
			bool? iconUrlShown = null;
			BoolNullableResetter.ResetValue(ref iconUrlShown);
			bool iconUrlFlagA = EmbeddedDataReader.ReadInt32(58112) != 0;
			bool iconUrlFlagB = EmbeddedDataReader.ReadInt32(58116) != 0;
			bool iconUrlFlagC = EmbeddedDataReader.ReadInt32(58120) != 0;
			bool? iconUrlLast = null;
			BoolNullableResetter.ResetValue(ref iconUrlLast);
			columnDefinitions.Add(FenladexModuleLanguagesVFields.Current.mle_icon_url, null, null, null, iconUrlSize, (ColumnOptions)iconUrlOptions, null, iconUrlShown, iconUrlFlagA, iconUrlFlagB, iconUrlFlagC, null, null, null, null, null, null, null, null, null, null, null, null, iconUrlLast);
		}

		/// <summary>
		///		Hides base constructor.
		/// </summary>
		public ModuleLanguageList()
			: base(columnDefinitions, "FenladexModuleLanguagesV")
		{ }

		/// <summary>
		/// Returns help topic.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// The entity name plus "_List", matching the name given to the base constructor.
				return "FenladexModuleLanguagesV_List";
			}
		}

		/// <summary>
		/// 创建详细摘要表单。
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			// Creates a new form on each call, so no instance is shared between calls.
			return new ModuleLanguageSummaryForm();
		}

		/// <summary>
		/// 创建详细编辑表单。
		/// </summary>
		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
			return new ModuleLanguageEditForm();
		}

		/// <summary>
		/// 做版面初始化，例如根据当前用户权利设置。
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				// CanAdd starts as false and is then set through the out parameter by the lookup
				// for "ProducerModuleLanguages".
				bool CanAdd = false;
				bool result = UtilityBase.Current.IsUserPrivileged(
					"ProducerModuleLanguages", out CanAdd
					);
			}
			catch (Exception ex)
			{
				// Exceptions go to the shared handler instead of leaving initialization. The two
				// flags come from keys 58068 and 58072, where nonzero means true.
				UtilityBase.Current.HandleUnexpectedException(
					ex, EmbeddedDataReader.ReadInt32(58068) != 0, null, EmbeddedDataReader.ReadInt32(58072) != 0,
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
				return Resources.folder_frm_mle_all;
			}
		}

		/// <summary>
		/// 基础标题。
		/// </summary>
		public override string BaseTitle
		{
			get
			{
				// Read from the current DataContext on every get, not cached here.
				return DataContext.Current.Translations.fenladex_module_languages;
			}
		}
	}
}
