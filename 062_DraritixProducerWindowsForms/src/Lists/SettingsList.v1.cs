/*
 * Builds a grid list of settings rows whose column definitions are assembled once, in a static
 * constructor, from field metadata and integer flags read from embedded data; every instance
 * passes that shared collection to ListBase. The list can be bound to a language row:
 * SetDataSource hands the row to the base class, and Convert turns such a row into a filter on the
 * settings' lge_id. Summary and add/edit forms are created by factory overrides, while the title,
 * help topic and icon come from translations, embedded strings and resources.
 */
#pragma warning disable 1591

namespace Draritix.Producer.Windows.Forms.Lists
{
	using System;
	using System.Windows.Forms;
	
	using Draritix.Data;
	using Draritix.Producer.Data;

	using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Components.Grid;
using Draritix.Producer.Windows.Forms.Components;	
	
	/// <summary>
	/// Represents a list of table <i>fenladex_settings</i>s which is derived from the database.
	/// </summary>
	public class SettingsList : 
		ListBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations>, 
		IDataSourceEntityToCollection<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>,
		IGenericUIComponent
	{
		/// <summary>
		/// Static and shared by all instances; it is filled once by the static constructor before
		/// any instance is created.
		/// </summary>
		private static ColumnDefinitionCollection columnDefinitions;
		
		static SettingsList()
		{
			columnDefinitions = new ColumnDefinitionCollection();

			// Each field reads its column options and three yes/no flags from its own four keys,
			// and the columns are added in this order.
			AddColumn(FenladexSettingsVFields.Current.stg_shared_flag, 30872, 30876, 30880, 30884);
			AddColumn(FenladexSettingsVFields.Current.stg_max_age_password_days, 30888, 30892, 30896, 30900);
			AddColumn(FenladexSettingsVFields.Current.stg_documentation, 30904, 30908, 30912, 30916);
		}

		/// <summary>
		/// Adds a column for the field, with options and flags read from the embedded data.
		/// </summary>
		private static void AddColumn(EntityField field, int columnOptionsKey, int isNumericKey, int isImportantKey, int isDescribedKey)
		{
			Int32? width = null;
			// Width starts as null and is passed by reference so the lookup can reset it before it
			// is stored in the definition.
			Lookups.NullableIntReset.ResetNullableInt(ref width);
			ColumnOptions columnOptions = (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(columnOptionsKey);
			Boolean? defaultColumnVisible = null;
			Lookups.BoolNullableResetter.ResetValue(ref defaultColumnVisible);
			// Any nonzero stored value counts as true, so 0 gives false and 1 or 7 give true.
			bool isNumeric = Lookups.EmbeddedDataReader.ReadInt32(isNumericKey) != 0;
			bool isImportant = Lookups.EmbeddedDataReader.ReadInt32(isImportantKey) != 0;
			bool isDescribed = Lookups.EmbeddedDataReader.ReadInt32(isDescribedKey) != 0;
			Boolean? isUserHideable = null;
			Lookups.BoolNullableResetter.ResetValue(ref isUserHideable);

#pragma warning disable 612
			columnDefinitions.Add(field, captionStringId: null, captionFormat: null, captionFormatStringId: null, width: width, columnOptions: columnOptions, formatString: null, defaultColumnVisible: defaultColumnVisible, isNumeric: isNumeric, isImportant: isImportant, isDescribed: isDescribed, customDataFilter: null, sortOrderKeyword: null, systemType: null, entityToCollectionDataSourceFunction: null, rowAdapter: null, tableName: null, columnName: null, filterByDataItemColumn: null, filterByDataSourceColumn: null, filterByFunction: null, dataItemColumnToImageId: null, defaultDefinitionRow: null, is_user_hideable: isUserHideable);
#pragma warning restore 612
		}

		/// <summary>
		/// The base class gets the shared column definitions plus a string read from embedded data.
		/// </summary>
		public SettingsList()
			: base( 
				SettingsList.columnDefinitions, Lookups.EmbeddedStringReader.ReadString(46494))
		{			
		}

		public override string HelpTopic
		{
			get
			{
				return Lookups.EmbeddedStringReader.ReadString(46437);
			}
		}

		/// <summary>
		/// Factory override, so each call returns a new summary form.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new SettingsSummaryForm();
		}
		
		/// <summary>
		/// Factory override, so each call returns a new add/edit form.
		/// </summary>
		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
			return new SettingsEditForm();
		}		

		/// <summary>
		/// Set the data source from a table (relation filter).
		/// </summary>
		public void SetDataSource(FenladexApnLanguagesVEntity apn_language
			, Draritix.Data.EntityRelation relation=null, object dataItem=null)
		{
			// Failures are passed to the shared unexpected-exception handler instead of reaching
			// the caller, so a failed bind leaves the caller without an exception to react to.
			try
			{
SetDataSourceObject(apn_language, relation, dataItem);			
			}
			catch (Exception e)
			{
				/* Handle the exception myself, not letting caller supply default message text. */
				UtilityBase.Current.HandleUnexpectedException(e, Lookups.EmbeddedDataReader.ReadInt32(30840) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(30844) != 0, Lookups.StringHolder.Value);
			}
		}

		/// <summary>
		/// Convert from row to filter for / collection.
		/// </summary>
		public Draritix.Data.FilterObject Convert(FenladexApnLanguagesVEntity source)
		{ 
			// A missing row gives no filter at all rather than an empty one.
			if (source == null)
			{
				return null;
			}
			
			// A row with no language id also gives null, since there is no value to compare
			// against.
			if (!source.lge_id.HasValue)
			{
				return null;
			}
				
			Draritix.Data.FilterObject result=new Draritix.Data.FilterObject();
			
			// Example: a row with lge_id 5 yields one condition comparing the settings' lge_id
			// with 5, using compare, logical and equation operators read from embedded data.
			result.Add(FenladexSettingsVFields.Current.lge_id, (Draritix.Data.CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(30848), source.lge_id, null, (Draritix.Data.LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(30852), (Draritix.Data.EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(30856));
			
			return result;
		}


		/// <summary>
		/// (Re)Initializes a built-in document node this master table is registered to.
		/// </summary>
		protected override void InitializeDocument()
		{
			// Any exception here goes to the shared handler, so it never escapes the override.
			try
			{
				bool privileged = Lookups.EmbeddedDataReader.ReadInt32(30860) != 0;
				bool ok = UtilityBase.Current.IsUserPrivileged(Lookups.EmbeddedStringReader.ReadString(44389), out privileged);
			}
			catch (Exception e)
			{
				/* Handle the exception myself, not letting caller supply default message text. */
				UtilityBase.Current.HandleUnexpectedException(e, Lookups.EmbeddedDataReader.ReadInt32(30864) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(30868) != 0, Lookups.StringHolder.Value);
			}
		}

		public override System.Drawing.Image IconSmall
		{
			get
			{
				// Fixed small icon taken from the project's resources.
				return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_stg_all;
			}
		}

		public override string BaseTitle
		{
			get
			{
				// The title is read from the current data context's translations each time it is
				// requested.
				return DataContext.Current.Translations.fenladex_settings;
			}
		}
	}
}
