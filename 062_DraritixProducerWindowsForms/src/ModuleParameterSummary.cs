/*
 * Builds the "Module Parameter" summary. Its static constructor fills one shared collection with a
 * details entry for the parameter and one related module entry. Each instance passes that
 * collection and its caption to SummaryBase. Both entries are in place before the first instance
 * calls its base constructor, because C# runs the static constructor first.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class ModuleParameterSummary : SummaryBase<Draritix.Producer.Data.FenladexModuleParametersVCollection, Draritix.Producer.Data.FenladexModuleParametersVEntity, Draritix.Producer.Data.FenladexModuleParametersVFactory, Draritix.Producer.Data.FenladexModuleParametersVFields, Draritix.Producer.Data.FenladexModuleParametersVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// All instances share this field. It is filled once, in the static constructor, and this
		/// class never replaces it.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexModuleParametersVCollection, Draritix.Producer.Data.FenladexModuleParametersVEntity, Draritix.Producer.Data.FenladexModuleParametersVFactory, Draritix.Producer.Data.FenladexModuleParametersVFields, Draritix.Producer.Data.FenladexModuleParametersVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static ModuleParameterSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexModuleParametersVCollection, Draritix.Producer.Data.FenladexModuleParametersVEntity, Draritix.Producer.Data.FenladexModuleParametersVFactory, Draritix.Producer.Data.FenladexModuleParametersVFields, Draritix.Producer.Data.FenladexModuleParametersVRelations>();
			// The parameter's own details are added without a relation and with
			// SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexModuleParametersVCollection, Draritix.Producer.Data.FenladexModuleParametersVEntity, Draritix.Producer.Data.FenladexModuleParametersVFactory, Draritix.Producer.Data.FenladexModuleParametersVFields, Draritix.Producer.Data.FenladexModuleParametersVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.ModuleParameterDetails>(null, null, true, SummaryMenuStyle.Insert);
			// This uses AddEntityUsingRelation rather than AddCollectionUsingRelation, so the
			// module appears as a single details entry. It is found through the module-id relation
			// on the parameter's relations type.
			DataSourceableEntity<Draritix.Producer.Data.FenladexModuleParametersVCollection, Draritix.Producer.Data.FenladexModuleParametersVEntity, Draritix.Producer.Data.FenladexModuleParametersVFactory, Draritix.Producer.Data.FenladexModuleParametersVFields, Draritix.Producer.Data.FenladexModuleParametersVRelations> entity_module = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.ModuleDetails>(Draritix.Producer.Data.FenladexModuleParametersVRelations.Current.MprFromFenladexModulesVUsingMdeId, null, null, true);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="ModuleParameterSummary"/> instance.
		/// </summary>
		public ModuleParameterSummary() : base(dataSources, "Module Parameter")
		{
		}
		#endregion
	}
}
