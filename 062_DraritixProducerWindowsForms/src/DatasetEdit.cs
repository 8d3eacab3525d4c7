/*
 * Builds the detail view and editor for dataset records by filling a static cell definition
 * collection and handing it to the generic DetailsEditBase. The static constructor runs once and
 * adds seven dataset fields to a single column of the default group. Each field's options and
 * boolean flag are read as integers from embedded data at fixed offsets. Only apn_code is given a
 * picklist. Each instance passes the shared definitions and an embedded string to the base, and
 * the overrides wrap base calls so that exceptions go to UtilityBase's handler.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Printing;
using Draritix.Data;
using Draritix.Data.EntityBuilder;
using Draritix.Data.Replication;
using Draritix.Data.Providers;
using Draritix.Producer.Communication;
using Draritix.Producer.Data;
using System.Drawing.Drawing2D;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Detailed information or editing of datasets.
	/// </summary>
	public class DatasetEdit : DetailsEditBase<
		FenladexDatasetsVCollection,
		FenladexDatasetsVEntity,
		FenladexDatasetsVFactory,
		FenladexDatasetsVFields,
		FenladexDatasetsVRelations>
	{
        /// <summary>
        /// Shared by every instance of this form. It is built once in the static constructor and
        /// not rebuilt, so all open editors use the same layout.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// The runtime runs this before the type is first used, so cellDefinitions is already
        /// filled when the instance constructor passes it to base.
        /// </summary>
        static DatasetEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            {
                // All seven fields are added to this one column, in the order of the Add calls
                // below.
                DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();
                {
                    // Each Add passes the field, a DetailsEditFieldOptions value cast from an
                    // embedded integer, and a boolean that is true when a second embedded integer
                    // is nonzero. The remaining arguments are left null.
                    column.Add
                    (
                        FenladexDatasetsVFields.Current.dst_description, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26156), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26160) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetsVFields.Current.dst_documentation, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26164), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26168) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetsVFields.Current.dst_code, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26172), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26176) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    // This is the only field here with PicklistOptions, built from the APN
                    // picklist factory and its apn_label and apn_code fields.
                    column.Add
                    (
                        FenladexDatasetsVFields.Current.apn_code, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26180), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26184) != 0, null, new PicklistOptions
                        (
                            DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code, null, null, null, null, null
                        )
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetsVFields.Current.dst_autocompleted_flag, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26188), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26192) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetsVFields.Current.dst_default_string2date_sql, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26196), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26200) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
                    (
FenladexDatasetsVFields.Current.dst_default_string2number_sql, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26204), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26208) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
            }
        }

		/// <summary>
		/// The embedded string passed to base is read from the same offset that InitializeDocument
		/// passes to IsUserPrivileged.
		/// </summary>
		public DatasetEdit
			()
			: base(cellDefinitions, EmbeddedStringReader.ReadString(42064))
		{
        }

		/// <summary>
		/// Help topic
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// The topic is read from embedded strings at a fixed offset on each get, not
				// cached.
				return EmbeddedStringReader.ReadString(42009);
			}
		}

		/// <summary>
		/// Convert the data item to an entity.
		/// </summary>
		/// <param name="dataItem">Data item that allows to identify the record.</param>
		/// <returns>The entity</returns>
		protected override FilterObject ConvertDataItemToEntity
			(Object dataItem)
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
				// The exception and two flags from embedded data go to the shared handler. Control
				// then reaches the final return, so a failed conversion gives the caller null
				// instead of an exception.
				Boolean rethrow = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(26136) != 0, null, EmbeddedDataReader.ReadInt32(26140) != 0, null);
			}

			return null;
		}

		protected override void InitializeDocument()
		{
			try
			{
				Boolean flag = false;
				// The privilege check uses the same key as the base constructor. Any exception it
				// throws is passed to the shared handler with its own pair of embedded flags.
				Boolean _ = UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(42064), out flag);
			}
			catch (Exception ex)
			{
				Boolean rethrow = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(26148) != 0, null, EmbeddedDataReader.ReadInt32(26152) != 0, null);
			}
		}

		public override System.Drawing.Image IconSmall {
			get {
				// No small icon is supplied for this form.
				return null;
			}
		}
	}
}
