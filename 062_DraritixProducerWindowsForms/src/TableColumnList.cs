/*
 * Shows table-column records in a list built on ListBase, declaring which fields appear as display
 * columns and with which cell options, how the rows are sorted by default, and which summary and
 * edit forms open for a record. The default query takes the base query object, or a new one when
 * the base gives none, and adds two sort keys to it. Activate runs when the list is brought into
 * use: if the list sits inside a TableSummary and is bound through the table-to-columns relation,
 * it drops the application-code and table-code columns before handing over to the base activation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Selector;
using Draritix.Producer.Data;
using Draritix.Producer.Windows;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List of FenladexTableColumns.
    /// </summary>
    public class TableColumnList : ListBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations, FenladexTableColumnsVEntityInformation>
    {
        /// <summary>
        /// Returns the definition of the available display columns.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // A new collection is built on each call, so changes made to it here or later in
            // Activate do not affect other calls.
            DisplayColumnDefinitionCollection displayColumnDefinitions = new DisplayColumnDefinitionCollection();

            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.apn_code);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tbe_code);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_name);
            // CellMultiline is set only on the free-text fields (legacy name, definitions,
            // example, conversion, documentation and default value expression); the short code,
            // flag and number fields are added without options.
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_legacy_name, options: ColumnOptions.CellMultiline);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_data_type);
            // Length and scale carry NumberRequirePositive, while precision, two lines down,
            // carries NumberDisallowNegative instead; keep these options paired with the right
            // fields when reordering or adding columns.
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_data_length, options: ColumnOptions.NumberRequirePositive);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_data_length_type);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_data_precision, options: ColumnOptions.NumberDisallowNegative);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_data_scale, options: ColumnOptions.NumberRequirePositive);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_label_singular);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_label_plural);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_label_singular_ref);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_label_plural_ref);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_label_heading);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_create_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_definition, options: ColumnOptions.CellMultiline);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_definition_manual, options: ColumnOptions.CellMultiline);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_example, options: ColumnOptions.CellMultiline);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_add_order);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_conversion, options: ColumnOptions.CellMultiline);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_documentation, options: ColumnOptions.CellMultiline);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_nullable_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_user_changeable_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_confidential_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_translatable_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_derived_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_order);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_control_name);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_control_options);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_length_avg);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_length_sd);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_filter_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_results_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_lov_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_record_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_default_value_expression, options: ColumnOptions.CellMultiline);

            return displayColumnDefinitions;
        }

        /// <summary>
        /// Default query object to use for query.
        /// </summary>
        /// <value>Query object instance.</value>
        public override QueryObject DefaultQueryObject
        {
            get
            {
                // The null-coalescing operator keeps the list queryable when the base has no
                // default query, so the sorts below always have an object to attach to.
                QueryObject result = base.DefaultQueryObject ?? new QueryObject();

                // Sorts are added in priority order: display order first, then name as the
                // tie-breaker. For example, columns with display orders 2, 1, 1 named "x", "b",
                // "a" come out as "a", "b", then "x".
                result.AddSort(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_display_order);
                // Without this second key, columns that share a display order would have no
                // defined order among themselves.
                result.AddSort(this.ownerClass,this.executionOptionsClass,FenladexTableColumnsVFields.Current.tcn_name);

                return result;
            }
        }

        /// <summary>
        /// Topic in the help files for this view.
        /// </summary>
        public override string HelpTopic
        {
            // Key used to look up this list's page in the help files.
            get { return "fenladex_producer_table_column_list"; }
        }

        /// <summary>
        /// Gets the view summary form using a view of record in the list.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>The view used for detail display and entry.</returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Opened as the read-only summary view for a record selected in the list.
            return new TableColumnSummaryForm();
        }

        /// <summary>
        /// Gets the view detail form using a view of record in the list.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>The view used for detail display and entry.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Opened for adding a new record or editing the selected one.
            return new TableColumnEditForm();
        }

        /// <summary>
        /// Prepares data source for using a form mode, by hiding irrelevant columns.
        /// </summary>
        public override void Activate()
        {
            // Any exception raised while looking up the parent or removing columns goes to the
            // application error handler, so activation still continues to the base call below.
            try
            {
                // Searches from this control upward for the nearest control that implements
                // ISummaryBase, counting the list itself.
                ISummaryBase summary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(this.ownerClass, this.executionOptionsClass, this);

                // All three parts must hold: a summary was found, it is a TableSummary, and the
                // list is bound through the relation from a table to its columns by table id. In
                // any other placement, such as a standalone list, every column stays.
                if (summary!=null &&
                    (summary as TableSummary!=null) &&
                    this.Relation==FenladexTablesVRelations.Current.TbeToFenladexTableColumnsVUsingTbeId)
                {
                    // Columns are removed by field name, so the names used here must match the
                    // names the definitions were added with in GetColumnDefinitions.
                    this.ColumnDefinitions.Remove(FenladexTableColumnsVFields.Current.apn_code.Name);
                    // Both removals apply only in the table-summary case checked above; other
                    // lists keep the application and table code columns.
                    this.ColumnDefinitions.Remove(FenladexTableColumnsVFields.Current.tbe_code.Name);
                }
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, exc);
            }

            // Called after the column removal and outside the try block, so base activation runs
            // even when the removal failed, and it sees the reduced column set when the removal
            // succeeded.
            base.Activate();
        }
    }
}
