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
		/// Builds the cell layout for the view details dialog. Every cell sits in the default
		/// group, and one field is added per call in the order written, from the application code
		/// down to the last hard-coded definition part.
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// The collection and every group and cell below get the same ownerClass and
			// executionOptionsClass, so all cells in this dialog share one owner and one set of
			// execution options.
			DetailsCellDefinitionCollection result = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Only one group is created, and every field below is added to it. Any new field for
			// this dialog should be added to defaultGroup unless a separate group is created here
			// as well.
			DetailsColumnDefinition defaultGroup = result.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// The application code comes first, then the view code and name.
			DetailsColumnDefinition detailsDataGridViewColumn0 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.apn_code);
	        DetailsColumnDefinition detailsDataGridViewColumn1 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_code);
	        DetailsColumnDefinition detailsDataGridViewColumn2 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_name);
	        // The four label fields are kept together: singular and plural, then the singular and
	        // plural reference forms.
	        DetailsColumnDefinition detailsDataGridViewColumn3 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_singular);
	        DetailsColumnDefinition detailsDataGridViewColumn4 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_plural);
	        DetailsColumnDefinition detailsDataGridViewColumn5 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_singular_ref);
	        DetailsColumnDefinition detailsDataGridViewColumn6 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_label_plural_ref);
	        // The extra where clause, extra select clause and order by clause are listed next to
	        // each other because they are all parts of the view's query text.
	        DetailsColumnDefinition detailsDataGridViewColumn7 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_additional_where_clause);
	        DetailsColumnDefinition detailsDataGridViewColumn8 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_additional_select_clause);
	        DetailsColumnDefinition detailsDataGridViewColumn9 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_order_by_clause);
	        // These three flags sit between the query clauses and the optimizer hint.
	        DetailsColumnDefinition detailsDataGridViewColumn10 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_create_flag);
	        DetailsColumnDefinition detailsDataGridViewColumn11 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_create_temp_table_flag);
	        DetailsColumnDefinition detailsDataGridViewColumn12 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_flag);
	        DetailsColumnDefinition detailsDataGridViewColumn13 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_optimizer_hint);
	        DetailsColumnDefinition detailsDataGridViewColumn14 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_definition);
	        DetailsColumnDefinition detailsDataGridViewColumn15 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_example);
	        // The number of rows is listed between the example and the documentation.
	        DetailsColumnDefinition detailsDataGridViewColumn16 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_number_rows);
	        DetailsColumnDefinition detailsDataGridViewColumn17 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_documentation);
	        // The four grant flags stay in select, insert, update, delete order.
	        DetailsColumnDefinition detailsDataGridViewColumn18 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_select_flag);
	        DetailsColumnDefinition detailsDataGridViewColumn19 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_insert_flag);
	        DetailsColumnDefinition detailsDataGridViewColumn20 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_update_flag);
	        DetailsColumnDefinition detailsDataGridViewColumn21 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_grant_delete_flag);
	        DetailsColumnDefinition detailsDataGridViewColumn22 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_icon_url);
	        // The hard-coded definition is split over the unnumbered field plus fields numbered 2
	        // to 16, which is 16 fields in all. They are added in numeric order so the parts read
	        // as one continuous text.
	        DetailsColumnDefinition detailsDataGridViewColumn23 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition);
	        DetailsColumnDefinition detailsDataGridViewColumn24 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition2);
	        DetailsColumnDefinition detailsDataGridViewColumn25 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition3);
	        DetailsColumnDefinition detailsDataGridViewColumn26 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition4);
	        DetailsColumnDefinition detailsDataGridViewColumn27 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition5);
	        DetailsColumnDefinition detailsDataGridViewColumn28 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition6);
	        DetailsColumnDefinition detailsDataGridViewColumn29 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition7);
	        DetailsColumnDefinition detailsDataGridViewColumn30 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition8);
	        DetailsColumnDefinition detailsDataGridViewColumn31 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition9);
	        DetailsColumnDefinition detailsDataGridViewColumn32 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition10);
	        DetailsColumnDefinition detailsDataGridViewColumn33 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition11);
	        DetailsColumnDefinition detailsDataGridViewColumn34 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition12);
	        DetailsColumnDefinition detailsDataGridViewColumn35 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition13);
	        DetailsColumnDefinition detailsDataGridViewColumn36 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition14);
	        DetailsColumnDefinition detailsDataGridViewColumn37 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition15);
	        DetailsColumnDefinition detailsDataGridViewColumn38 = defaultGroup.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexViewsVFields.Current.viw_hard_coded_definition16);

			return result;
		}

		/// <summary>
		/// Each dialog returns its own fixed topic key. Changing the string changes which help
		/// topic opens for this dialog.
		/// </summary>
		public override string HelpTopic
		{
			get 
			{
				return "fenladex_producer_view_details";
			}
		}
	}
}
