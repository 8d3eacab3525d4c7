/*
 * Builds the column set that each ViewList passes to its base class. A static constructor fills
 * one static ColumnDefinitionCollection from the field descriptors on
 * FenladexViewsVFields.Current, so that Current instance must be usable the first time ViewList is
 * touched. The constructor runs once per application domain. If it throws, later uses of ViewList
 * raise TypeInitializationException.
 */
using Draritix.Producer.Data;
using Draritix.Windows.Forms.DataGridViewColumns;

namespace Draritix.Producer.Windows.Forms.Lists
{
    partial class ViewList
    {
        /// <summary>
        /// It is static, so all ViewList instances share one collection, and in this code only the
        /// static constructor below assigns it.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
		///   Required static constructor method.
		/// </summary>
		static ViewList()
		{
			// This runs before the first instance is constructed, which is what lets the instance
			// constructor hand this field to the base.
			columnDefinitions = new ColumnDefinitionCollection();

			// Thirty-seven field descriptors are added one after another, from apn_code through
			// viw_hard_coded_definition16. Adding, removing or reordering a line here changes the
			// collection that every list receives.
			columnDefinitions.Add(FenladexViewsVFields.Current.apn_code);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_code);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_name);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_label_singular);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_label_plural);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_label_singular_ref);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_label_plural_ref);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_additional_where_clause);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_additional_select_clause);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_order_by_clause);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_create_flag);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_create_temp_table_flag);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_flag);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_optimizer_hint);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_definition);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_example);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_documentation);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_grant_select_flag);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_grant_insert_flag);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_grant_update_flag);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_grant_delete_flag);
            // Sixteen numbered hard-coded definition fields follow: viw_hard_coded_definition,
            // then viw_hard_coded_definition2 through viw_hard_coded_definition16.
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition2);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition3);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition4);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition5);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition6);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition7);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition8);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition9);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition10);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition11);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition12);
            columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition13);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition14);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition15);
			columnDefinitions.Add(FenladexViewsVFields.Current.viw_hard_coded_definition16);
		}
    }
}
