/*
 * Builds the detail view and editor for dataset mapping records with the same pattern as the
 * dataset editor. A static constructor adds eight mapping fields to one default column, with
 * options and flags read from embedded data. Two of the fields get picklists: dst_code from the
 * datasets factory and viw_code from the viw picklist factory. Instances pass the shared
 * definitions and an embedded string to DetailsEditBase, and the overrides send exceptions to
 * UtilityBase. A static helper builds a FilterObject over APN language fields, with one condition
 * and one sort.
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
	/// Detailed information or editing of dataset mappings.
	/// </summary>
	public class DatasetMappingEdit : DetailsEditBase<
		FenladexDatasetMappingsVCollection,
		FenladexDatasetMappingsVEntity,
		FenladexDatasetMappingsVFactory,
		FenladexDatasetMappingsVFields,
		FenladexDatasetMappingsVRelations>
	{
        /// <summary>
        /// Static and shared by all instances, filled once by the static constructor below.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// The runtime runs this before the type is first used, so the definitions are complete
        /// before any instance constructor passes them to base.
        /// </summary>
        static DatasetMappingEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            {
                // All eight mapping fields go into this single column of the default group, in
                // call order.
                DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();
                {
                    // Each field's DetailsEditFieldOptions is cast from one embedded integer. Its
                    // boolean flag is true when the next embedded integer is nonzero.
                    column.Add
                    (
                        FenladexDatasetMappingsVFields.Current.dmg_description, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26252), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26256) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetMappingsVFields.Current.dmg_documentation, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26260), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26264) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetMappingsVFields.Current.dmg_code, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26268), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26272) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    // The dataset code picklist draws from the datasets factory itself and uses
                    // its dst_label and dst_code fields.
                    column.Add
                    (
                        FenladexDatasetMappingsVFields.Current.dst_code, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26276), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26280) != 0, null, new PicklistOptions
                        (
                            DataContext.Current.FenladexDatasetsVFactory, FenladexDatasetsVFields.Current.dst_label, FenladexDatasetsVFields.Current.dst_code, null, null, null, null, null
                        )
                    );
                }
                {
                    // The viw_code picklist uses the viw picklist factory with its viw_label and
                    // viw_code fields.
                    column.Add
                    (
                        FenladexDatasetMappingsVFields.Current.viw_code, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26284), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26288) != 0, null, new PicklistOptions
                        (
                            DataContext.Current.FenladexViwPicklistRFactory, FenladexViwPicklistRFields.Current.viw_label, FenladexViwPicklistRFields.Current.viw_code, null, null, null, null, null
                        )
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetMappingsVFields.Current.dmg_column_position, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26292), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26296) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
                    (
                        FenladexDatasetMappingsVFields.Current.dmg_column_name, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26300), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26304) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
                {
                    column.Add
(
FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(26308), null, null, null, null, null, null, EmbeddedDataReader.ReadInt32(26312) != 0, (System.Nullable<LabelPrefixImageType>) null, null
                    );
                }
            }
        }

		/// <summary>
		/// The string read for the base constructor comes from the same offset that
		/// InitializeDocument later uses for IsUserPrivileged.
		/// </summary>
		public DatasetMappingEdit
			()
			: base(cellDefinitions, EmbeddedStringReader.ReadString(42178))
		{
        }

		/// <summary>
		/// Help topic
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// Read from embedded strings at a fixed offset on each access.
				return EmbeddedStringReader.ReadString(42107);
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
				// A null item returns null before the base conversion is reached.
				if (dataItem == null)
					return null;
				
				return base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception ex)
			{
				// The exception goes to the shared handler with two embedded flags. Execution then
				// falls to the return below, so callers get null on failure.
				Boolean rethrow = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(26212) != 0, null, EmbeddedDataReader.ReadInt32(26216) != 0, null);
			}

			return null;
		}

		protected override void InitializeDocument()
		{
			try
			{
				Boolean flag = false;
				// The same key as the base constructor is checked here. Exceptions go to the
				// handler with a separate pair of embedded flags.
				Boolean _ = UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(42178), out flag);
			}
			catch (Exception ex)
			{
				Boolean rethrow = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(26224) != 0, null, EmbeddedDataReader.ReadInt32(26228) != 0, null);
			}
		}

		public override System.Drawing.Image IconSmall {
			get {
				// No small icon is provided for this form.
				return null;
			}
		}

		#region lookup functions for UI pages in detail edit

		/// <summary>
		/// Takes a sender and GetFilterObjectEventArgs but reads neither, so every call builds an
		/// identical filter.
		/// </summary>
		private static FilterObject lge_code_GetFilterObject
			(Object sender, 
			GetFilterObjectEventArgs e)
		{
			// A fresh FilterObject is created on each call, so callers never share filter state.
			FilterObject filterObject = new FilterObject();
			// One condition on ale_usable_in_ui_flag is added. The compare operator, the boolean
			// compared against, the logical operator and the equation operation all come from
			// embedded integers at consecutive offsets.
			Draritix.Data.Filter f = filterObject.Add
				(FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, 
					(Draritix.Data.CompareOperator) EmbeddedDataReader.ReadInt32(26232), 
					EmbeddedDataReader.ReadInt32(26236) != 0,
					null, 
					(Draritix.Data.LogicalOperator) EmbeddedDataReader.ReadInt32(26240), 
					(Draritix.Data.EquationOperation) EmbeddedDataReader.ReadInt32(26244));
			// Results are sorted on lge_code, with the direction cast from another embedded
			// integer.
			filterObject.AddSort
				(FenladexApnLanguagesVFields.Current.lge_code, 
				(Draritix.Data.SortDirection) EmbeddedDataReader.ReadInt32(26248));
			// The caller receives the filter with its single condition and single sort.
			return filterObject;
		}

		#endregion

	}
}
