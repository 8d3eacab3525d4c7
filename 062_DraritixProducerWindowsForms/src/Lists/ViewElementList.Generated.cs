/*
 * Describes a list of view elements: its columns, help topic, forms, icon and title. A static
 * constructor builds one shared column definition collection. It adds one definition per field,
 * each with an options value and three flags read from embedded data by integer key. The only
 * instance constructor passes that collection and an embedded caption string to the base list.
 * Overrides supply the summary and add/edit forms, and InitializeDocument runs a privilege check,
 * sending any exception to the shared unexpected-exception handler.
 */
using System;
using System.Drawing;

using Lookups;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
	/// <summary>
	/// List of all View elements.
	/// </summary>
	public class ViewElementList : ListBase<FenladexViewElementsVCollection, FenladexViewElementsVEntity, FenladexViewElementsVFactory, FenladexViewElementsVFields, FenladexViewElementsVRelations>
	{
		/// <summary>
		/// Shared by all instances; it is filled once by the static constructor and then passed to
		/// the base constructor on each construction.
		/// </summary>
		private static ColumnDefinitionCollection columnDefinitions;

		/// <summary>
		/// Runs before the first instance exists, so the collection is complete before any list
		/// uses it. Columns are added in call order, and each field's four keys step by 4; for
		/// example, vet_seq uses 60492, 60496, 60500 and 60504.
		/// </summary>
		static ViewElementList()
		{
			columnDefinitions = new ColumnDefinitionCollection();

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_seq,
				60492,
				60496,
				60500,
				60504);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.apn_tbe_code,
				60508,
				60512,
				60516,
				60520);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.tbe_code,
				60524,
				60528,
				60532,
				60536);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_alias,
				60540,
				60544,
				60548,
				60552);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_column_name,
				60556,
				60560,
				60564,
				60568);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_tbe_joined_code,
				60572,
				60576,
				60580,
				60584);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_tbe_joined_alias,
				60588,
				60592,
				60596,
				60600);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_joined_column_name,
				60604,
				60608,
				60612,
				60616);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_additional_where_clause,
				60620,
				60624,
				60628,
				60632);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_ref_columns,
				60636,
				60640,
				60644,
				60648);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_left_outer_join_flag,
				60652,
				60656,
				60660,
				60664);

			AddColumnDefinition(
				FenladexViewElementsVFields.Current.vet_documentation,
				60668,
				60672,
				60676,
				60680);
		}

		/// <summary>
		/// Add a column definition whose settings are read from the embedded data.
		/// </summary>
		private static void AddColumnDefinition(
			EntityField field,
			int optionsKey,
			int firstFlagKey,
			int secondFlagKey,
			int thirdFlagKey)
		{
			int? number = null;
			NullableIntReset.ResetNullableInt(ref number);

			// The stored integer becomes a ColumnOptions value by a plain cast.
			ColumnOptions options = (ColumnOptions)EmbeddedDataReader.ReadInt32(optionsKey);

			bool? flag = null;
			BoolNullableResetter.ResetValue(ref flag);

			// Any nonzero stored integer counts as true; only zero counts as false.
			bool firstFlag = EmbeddedDataReader.ReadInt32(firstFlagKey) != 0;
			bool secondFlag = EmbeddedDataReader.ReadInt32(secondFlagKey) != 0;
			bool thirdFlag = EmbeddedDataReader.ReadInt32(thirdFlagKey) != 0;

			bool? trailingFlag = null;
			BoolNullableResetter.ResetValue(ref trailingFlag);

			// Arguments are positional: the field, number, options and the five flags fill their
			// own slots, and every other slot gets null.
			columnDefinitions.Add(
				field,
				null,
				null,
				null,
				number,
				options,
				null,
				flag,
				firstFlag,
				secondFlag,
				thirdFlag,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				trailingFlag);
		}

		/// <summary>
		/// The second base argument is a string read from embedded data by key.
		/// </summary>
		public ViewElementList() : base(columnDefinitions, EmbeddedStringReader.ReadString(74834))
		{
		}

		/// <summary>
		/// Help topic of this list.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// A fixed help topic key, not read from embedded data.
				return "produml017";
			}
		}

		/// <summary>
		/// Create and return the Summary Form.
		/// </summary>
		/// <returns></returns>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new ViewElementSummaryForm();
		}

		/// <summary>
		/// Create and return the Add/Edit Form.
		/// </summary>
		/// <returns></returns>
		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
			return new ViewElementEditForm();
		}

		/// <summary>
		/// Initialize the document.
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				// Read as nonzero-is-true, then passed as the out argument below, so the privilege
				// call sets its final value.
				bool allowTrace = EmbeddedDataReader.ReadInt32(60480) != 0;

				#region Privilege Section

				// Looks up the current user's privilege by a name read from embedded data; the out
				// argument receives the result.
				UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(45239), out allowTrace);

				#endregion // Privilege Section
			}
			catch (Exception ex)
			{
				// The exception is not rethrown; the handler gets it along with two embedded flags
				// and a message naming the form.
				UtilityBase.Current.HandleUnexpectedException(
					ex,
					EmbeddedDataReader.ReadInt32(60484) != 0,
					null,
					EmbeddedDataReader.ReadInt32(60488) != 0,
					"Failed to initialize form 'View elements'");
			}
		}

		public override Image IconSmall
		{
			get
			{
				return Resources.folder_frm_vet_all;
			}
		}

		public override String BaseTitle
		{
			get
			{
				// The title is read from the current data context's translations, so it follows
				// whichever context is current.
				return DataContext.Current.Translations.fenladex_view_elements;
			}
		}
	}
}
