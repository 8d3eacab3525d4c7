/*
 * Defines the details dialog for the FenladexViewElementsV entity on top of the generic
 * DetailsBase, with the six type arguments naming that entity's collection, entity, factory,
 * fields, relations and entity-information types. GetCellDefinitions builds one collection, adds a
 * single column group to its default group, places 16 field definitions in that group and returns
 * it. HelpTopic returns a constant key. No state is held in the class; both members use only
 * constants and the inherited ownerClass and executionOptionsClass values.
 */
namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// This report/form presents a 'details dialog' for function `V$VIEW.ELEMENTS.`
	/// </summary>
	public class ViewElementDetails : DetailsBase<
				Draritix.Producer.Data.FenladexViewElementsVCollection,
					Draritix.Producer.Data.FenladexViewElementsVEntity,
					Draritix.Producer.Data.FenladexViewElementsVFactory,
					Draritix.Producer.Data.FenladexViewElementsVFields,
					Draritix.Producer.Data.FenladexViewElementsVRelations,
						FenladexViewElementsVEntityInformation>
	{
		/// <summary>
		/// Creates a new collection on each call and stores nothing, so repeated calls give
		/// independent but identical results.
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection result = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// The only group in this dialog; all 16 fields below are added to it, and the same
			// ownerClass and executionOptionsClass pair is passed at every level.
			DetailsColumnDefinition defaultGroup = result.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Every field is taken from FenladexViewElementsVFields.Current, the fields type also
			// given as the fourth type argument; a field added from another fields type would not
			// belong to this entity.
			DetailsFieldDefinition detailsDataGridViewColumn0 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.apn_viw_code);
	        DetailsFieldDefinition detailsDataGridViewColumn1 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.viw_code);
	        DetailsFieldDefinition detailsDataGridViewColumn2 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.viw_name);
	        // vet_seq sits between the view fields and the tbe fields, so each group of prefixes
	        // stays together in the list of entries.
	        DetailsFieldDefinition detailsDataGridViewColumn3 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_seq);
	        DetailsFieldDefinition detailsDataGridViewColumn4 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.apn_tbe_code);
	        DetailsFieldDefinition detailsDataGridViewColumn5 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.tbe_code);
	        DetailsFieldDefinition detailsDataGridViewColumn6 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.tbe_name);
	        DetailsFieldDefinition detailsDataGridViewColumn7 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_alias);
	        DetailsFieldDefinition detailsDataGridViewColumn8 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_column_name);
	        DetailsFieldDefinition detailsDataGridViewColumn9 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_tbe_joined_code);
	        DetailsFieldDefinition detailsDataGridViewColumn10 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_joined_column_name);
	        DetailsFieldDefinition detailsDataGridViewColumn11 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_additional_where_clause);
	        DetailsFieldDefinition detailsDataGridViewColumn12 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_ref_columns);
	        // tbe_default_ref_columns directly follows vet_ref_columns, so the two ref-column
	        // fields appear as neighbouring entries.
	        DetailsFieldDefinition detailsDataGridViewColumn13 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.tbe_default_ref_columns);
	        DetailsFieldDefinition detailsDataGridViewColumn14 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_left_outer_join_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn15 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewElementsVFields.Current.vet_documentation);

			// Returns the collection holding one group of 16 field definitions, locally named 0
			// through 15.
			return result;
		}

		public override string HelpTopic
		{
			get 
			{
				// A fixed literal, so every instance reports the same key; it differs from the
				// other dialogs' keys only in its middle part.
				return "fenladex_producer_view_element_details";
			}
		}
	}
}
