using System;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
	public class DatasetList : ListBase<FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations>
	{
		/// <summary>
		/// Built once by the static constructor and handed to every instance through the base
		/// constructor, so all lists share one column set.
		/// </summary>
		private static ColumnDefinitionCollection columnDefinitions;

		static DatasetList()
		{
			columnDefinitions = new ColumnDefinitionCollection();

			// Keys rise by 16 because AddColumn reads four 32-bit values per column. For example,
			// 56304 covers 56304, 56308, 56312 and 56316, so the next column starts at 56320.
			AddColumn(FenladexDatasetsVFields.Current.dst_description, 56304);
			AddColumn(FenladexDatasetsVFields.Current.dst_documentation, 56320);
			AddColumn(FenladexDatasetsVFields.Current.dst_code, 56336);
			AddColumn(FenladexDatasetsVFields.Current.apn_code, 56352);
			AddColumn(FenladexDatasetsVFields.Current.dst_autocompleted_flag, 56368);
			AddColumn(FenladexDatasetsVFields.Current.dst_default_string2date_sql, 56384);
			AddColumn(FenladexDatasetsVFields.Current.dst_default_string2number_sql, 56400);
		}

		/// <summary>
		/// Adds a column for the field; its settings are read starting at the given key, in steps of four.
		/// </summary>
		private static void AddColumn(EntityField field, int settingsKey)
		{
			// The size and the first and last flags start as null and pass through the reset
			// helpers. Whatever those helpers leave is what goes into the definition.
			int? size = default(int?);
			Lookups.NullableIntReset.ResetNullableInt(ref size);
			// The first value is cast straight to ColumnOptions. The next three become flags,
			// where any nonzero value means true.
			int options = Lookups.EmbeddedDataReader.ReadInt32(settingsKey);
			bool? firstFlag = default(bool?);
			Lookups.BoolNullableResetter.ResetValue(ref firstFlag);
			bool secondFlag = Lookups.EmbeddedDataReader.ReadInt32(settingsKey + 4) != 0;
			bool thirdFlag = Lookups.EmbeddedDataReader.ReadInt32(settingsKey + 8) != 0;
			bool fourthFlag = Lookups.EmbeddedDataReader.ReadInt32(settingsKey + 12) != 0;
			bool? lastFlag = default(bool?);
			Lookups.BoolNullableResetter.ResetValue(ref lastFlag);

			// Every argument given as null is left unset for this column.
			columnDefinitions.Add(field, null, null, null, size, (ColumnOptions)options, null, firstFlag, secondFlag, thirdFlag, fourthFlag, null, null, null, null, null, null, null, null, null, null, null, null, lastFlag);
		}

		/// <summary>
		/// The second base argument is a string read from embedded data at a fixed key.
		/// </summary>
		public DatasetList()
			: base(columnDefinitions, Lookups.EmbeddedStringReader.ReadString(72533))
		{
		}

		public override string HelpTopic
		{
			get
			{
				return Lookups.EmbeddedStringReader.ReadString(72478);
			}
		}

		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new DatasetSummaryForm();
		}

		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
			return new DatasetEditForm();
		}

		protected override void InitializeDocument()
		{
			try
			{
				bool privileged;
				UtilityBase.Current.IsUserPrivileged(Lookups.EmbeddedStringReader.ReadString(42064), out privileged);
			}
			catch (Exception ex)
			{
				// Any exception from the privilege check goes to the shared handler instead of the
				// caller. Its two flags are read from embedded data, where nonzero means true.
				UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(56296) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(56300) != 0, Lookups.StringHolder.Value);
			}
		}

		public override System.Drawing.Image IconSmall
		{
			get
			{
				return null;
			}
		}

		public override string BaseTitle
		{
			get
			{
				// The title comes from the current data context's translations, not from embedded
				// data.
				return DataContext.Current.Translations.fenladex_datasets;
			}
		}
	}
}
