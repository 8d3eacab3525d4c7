/*
 * Defines the details dialog for the FenladexViewsV entity by overriding two members of the
 * generic DetailsBase: GetCellDefinitions builds the set of field cells to show, and HelpTopic
 * returns a fixed help key. The six type arguments bind the dialog to the FenladexViewsV
 * collection, entity, factory, fields, relations and entity-information types, and every field
 * added below comes from that same fields type. GetCellDefinitions creates one collection, opens a
 * single column group inside its default group, adds 39 field definitions to that group, and
 * returns the collection. Both members read only constants and the ownerClass and
 * executionOptionsClass members, which are not declared in this class, so the class keeps no state
 * of its own.
 */
namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// This report/form presents a 'details dialog' for function `V$VIEWS.`
	/// </summary>
	public class ViewDetails : DetailsBase<
				Draritix.Producer.Data.FenladexViewsVCollection,
					Draritix.Producer.Data.FenladexViewsVEntity,
					Draritix.Producer.Data.FenladexViewsVFactory,
					Draritix.Producer.Data.FenladexViewsVFields,
					Draritix.Producer.Data.FenladexViewsVRelations,
						FenladexViewsVEntityInformation>
	{
		/// <summary>
		/// Builds and returns a new collection on every call, and nothing is stored in a field
		/// here, so two calls produce two separate collections with the same content.
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// ownerClass and executionOptionsClass are passed unchanged to the collection and to
			// every group and field created below, so each definition is built from the same pair
			// of values.
			DetailsCellDefinitionCollection result = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Exactly one column group is added to the collection's default group, and all 39
			// fields go into it; there is no second group to split them across.
			DetailsColumnDefinition defaultGroup = result.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Each call adds one field with the same two leading arguments. The third argument is
			// a member of FenladexViewsVFields.Current, the static instance of the fields type
			// named as the fourth type argument above, so any field added here should come from
			// that same type.
			DetailsFieldDefinition detailsDataGridViewColumn0 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.apn_code);
	        DetailsFieldDefinition detailsDataGridViewColumn1 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_code);
	        DetailsFieldDefinition detailsDataGridViewColumn2 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_name);
	        // Four label fields follow as consecutive entries: singular and plural, each in a
	        // plain form and a _ref form.
	        DetailsFieldDefinition detailsDataGridViewColumn3 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_singular);
	        DetailsFieldDefinition detailsDataGridViewColumn4 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_plural);
	        DetailsFieldDefinition detailsDataGridViewColumn5 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_singular_ref);
	        DetailsFieldDefinition detailsDataGridViewColumn6 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_plural_ref);
	        // The additional where clause, additional select clause and order-by clause are added
	        // as three separate entries in the same single group as every other field.
	        DetailsFieldDefinition detailsDataGridViewColumn7 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_additional_where_clause);
	        DetailsFieldDefinition detailsDataGridViewColumn8 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_additional_select_clause);
	        DetailsFieldDefinition detailsDataGridViewColumn9 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_order_by_clause);
	        // Flag fields are added exactly like text fields: no type or format hint is passed
	        // here, so how each one appears depends only on DetailsFieldDefinition and the field
	        // member itself.
	        DetailsFieldDefinition detailsDataGridViewColumn10 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_create_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn11 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_create_temp_table_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn12 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn13 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_optimizer_hint);
	        DetailsFieldDefinition detailsDataGridViewColumn14 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_definition);
	        DetailsFieldDefinition detailsDataGridViewColumn15 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_example);
	        DetailsFieldDefinition detailsDataGridViewColumn16 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_number_rows);
	        DetailsFieldDefinition detailsDataGridViewColumn17 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_documentation);
	        // The four grant flags are added in consecutive calls in the order select, insert,
	        // update, delete.
	        DetailsFieldDefinition detailsDataGridViewColumn18 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_select_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn19 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_insert_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn20 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_update_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn21 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_delete_flag);
	        DetailsFieldDefinition detailsDataGridViewColumn22 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_icon_url);
	        // The unnumbered viw_hard_coded_definition and its forms numbered 2 through 16 make 16
	        // fields in a row, the last 16 of the 39. No form numbered 1 exists; the unnumbered
	        // one comes first.
	        DetailsFieldDefinition detailsDataGridViewColumn23 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition);
	        DetailsFieldDefinition detailsDataGridViewColumn24 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition2);
	        DetailsFieldDefinition detailsDataGridViewColumn25 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition3);
	        DetailsFieldDefinition detailsDataGridViewColumn26 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition4);
	        DetailsFieldDefinition detailsDataGridViewColumn27 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition5);
	        DetailsFieldDefinition detailsDataGridViewColumn28 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition6);
	        DetailsFieldDefinition detailsDataGridViewColumn29 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition7);
	        DetailsFieldDefinition detailsDataGridViewColumn30 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition8);
	        DetailsFieldDefinition detailsDataGridViewColumn31 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition9);
	        DetailsFieldDefinition detailsDataGridViewColumn32 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition10);
	        DetailsFieldDefinition detailsDataGridViewColumn33 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition11);
	        DetailsFieldDefinition detailsDataGridViewColumn34 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition12);
	        DetailsFieldDefinition detailsDataGridViewColumn35 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition13);
	        DetailsFieldDefinition detailsDataGridViewColumn36 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition14);
	        DetailsFieldDefinition detailsDataGridViewColumn37 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition15);
	        DetailsFieldDefinition detailsDataGridViewColumn38 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition16);

			// The returned collection holds the one group built above, with 39 field definitions,
			// locally named 0 through 38.
			return result;
		}

		/// <summary>
		/// Read-only override with a getter only. It returns a string literal, so every ViewDetails
		/// instance reports the same topic key, and nothing at run time can change it.
		/// </summary>
		public override string HelpTopic
		{
			get 
			{
				// Follows the same fenladex_producer_..._details pattern as the other details
				// dialogs in this document; only the middle part differs.
				return "fenladex_producer_view_details";
			}
		}
	}
}
