/*
 * Defines the details layout for one dataset-mapping record on top of the generic DetailsBase.
 * GetCellDefinitions builds one Default group with a single column, adds eight fields from
 * FenladexDatasetMappingsVFields.Current in a fixed order and returns a new collection on each
 * call. HelpTopic supplies a constant help key.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using Draritix.Producer.Data;
using Draritix.Producer.Data.Tools;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Data.Providers;
using Draritix.Producer.Windows.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary description for DatasetMappingDetails.
	/// </summary>
	public class DatasetMappingDetails : DetailsBase<Draritix.Producer.Data.FenladexDatasetMappingsVCollection, Draritix.Producer.Data.FenladexDatasetMappingsVEntity, Draritix.Producer.Data.FenladexDatasetMappingsVFactory, Draritix.Producer.Data.FenladexDatasetMappingsVFields, Draritix.Producer.Data.FenladexDatasetMappingsVRelations, FenladexDatasetMappingsVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// The inherited ownerClass and executionOptionsClass are shared by the collection, its
			// column and all eight fields.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Fields enter the column in call order: description and documentation first, then
			// dmg_code, then the referenced dst_code and viw_code.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.dmg_description, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.dmg_documentation, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.dmg_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.dst_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.viw_code, null, null, DetailsFieldOptions.None, null);
			// Column position and name are added as plain fields with three null arguments and
			// DetailsFieldOptions.None; nothing here checks or orders them.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.dmg_column_position, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.dmg_column_name, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A fixed help key, independent of the mapping shown.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_dataset_mapping_details"; }
		}
		#endregion Class Definition
	}
}
