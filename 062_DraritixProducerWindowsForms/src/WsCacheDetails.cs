/*
 * Defines the details dialog for the FenladexWsCacheV entity through the generic DetailsBase.
 * GetCellDefinitions puts seven fields from FenladexWsCacheVFields.Current into one column group
 * and returns the collection, and HelpTopic returns a constant key.
 */
namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// This report/form presents a 'details dialog' for function `V$WS_CACHE.`
	/// </summary>
	public class WsCacheDetails : DetailsBase<
				Draritix.Producer.Data.FenladexWsCacheVCollection,
					Draritix.Producer.Data.FenladexWsCacheVEntity,
					Draritix.Producer.Data.FenladexWsCacheVFactory,
					Draritix.Producer.Data.FenladexWsCacheVFields,
					Draritix.Producer.Data.FenladexWsCacheVRelations,
						FenladexWsCacheVEntityInformation>
	{
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection result = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			DetailsColumnDefinition defaultGroup = result.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// All seven fields share one group and the same ownerClass and executionOptionsClass
			// pair; each comes from the fields type named as the fourth type argument.
			DetailsFieldDefinition detailsDataGridViewColumn0 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_seq);
	        DetailsFieldDefinition detailsDataGridViewColumn1 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_request_url);
	        DetailsFieldDefinition detailsDataGridViewColumn2 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_request);
	        DetailsFieldDefinition detailsDataGridViewColumn3 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_response_code);
	        DetailsFieldDefinition detailsDataGridViewColumn4 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_answer);
	        DetailsFieldDefinition detailsDataGridViewColumn5 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_date_answer_valid_till);
	        DetailsFieldDefinition detailsDataGridViewColumn6 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_checksum);

			// Returns a new collection on every call, holding seven definitions named 0 through 6.
			return result;
		}

		public override string HelpTopic
		{
			get 
			{
				// A constant literal, identical for every instance of this dialog.
				return "fenladex_producer_ws_cache_details";
			}
		}
	}
}
