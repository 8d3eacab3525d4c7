/*
 * Defines two list views over ListBase, one for view definitions and one for cached web service
 * calls. Each list builds its visible columns in display order, names its help topic, and creates
 * new summary and add/edit forms when ListBase asks for them. ViewList also trims its column set
 * during Activate: when it sits inside an application summary and is bound through the
 * application-to-views relation, it removes the application code column before the base activation
 * runs. Both lists pass the inherited ownerClass and executionOptionsClass fields into every
 * column definition.
 */
using System;
using System.ComponentModel.Design;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Generated List for FenladexViewsVEntity.
    /// </summary>
    public class ViewList : ListBase<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations, FenladexViewsVEntityInformation>
    {
        /// <summary>
        /// Gets the definitions of all visible columns for the list.
        /// </summary>
        /// <returns>List of visible columns</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // A new collection is built on each call, and columns appear in the order they are
            // added here; each Add receives the inherited ownerClass and executionOptionsClass
            // together with the field descriptor.
            var result = new DisplayColumnDefinitionCollection();

            // Activate removes this column by its field name in one hosting context, so renaming
            // or moving this field here also affects that removal.
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.apn_code);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_code);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_name);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_label_singular);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_label_plural);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_label_singular_ref);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_label_plural_ref);
            // CellMultiline is set for the free-text clause columns, which may span several lines;
            // short code, label and flag columns keep the default options.
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_additional_where_clause, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_additional_select_clause, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_order_by_clause, options: ColumnOptions.CellMultiline);
            // The flag columns are added without options, so they use the default cell layout.
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_create_flag);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_create_temp_table_flag);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_flag);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_optimizer_hint, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_definition, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_example, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_documentation, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_grant_select_flag);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_grant_insert_flag);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_grant_update_flag);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_grant_delete_flag);
            // Sixteen hard-coded definition columns follow, the unnumbered one and then 2 through
            // 16, each multiline like the other definition text columns.
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition2, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition3, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition4, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition5, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition6, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition7, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition8, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition9, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition10, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition11, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition12, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition13, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition14, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition15, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexViewsVFields.Current.viw_hard_coded_definition16, options: ColumnOptions.CellMultiline);

            return result;
        }

        /// <summary>
        /// Returns the fixed key that identifies this list's help page.
        /// </summary>
        public override String HelpTopic
        {
            get
            {
                return @"fenladex_producer_view_list";
            }
        }

        /// <summary>
        /// Neither argument is used; each call returns a new summary form instance.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ViewSummaryForm();
        }

        /// <summary>
        /// Neither argument is used; each call returns a new add/edit form instance.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ViewEditForm();
        }

        /// <summary>
        /// Adjusts the column set before delegating to base.Activate, so the base activation sees
        /// the reduced column set.
        /// </summary>
        public override void Activate()
        {
            try
            {
                // Searches from this control for the nearest ISummaryBase, starting with the
                // control itself; se is null when none is found, and the null check below then
                // skips the removal.
                var se = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(this.ownerClass, this.executionOptionsClass, this);

                // Both conditions must hold: the host must be an ApplicationSummary, and the list
                // must be bound through the ApnToFenladexViewsVUsingApnId relation. For example, a
                // views list opened on its own keeps apn_code, while the same list nested under an
                // application summary through that relation loses it.
                if (se != null && se is ApplicationSummary && this.Relation == FenladexApplicationsVRelations.Current.ApnToFenladexViewsVUsingApnId)
                {
                    // Removal is done by the field's Name, the same field that
                    // GetColumnDefinitions adds first.
                    this.ColumnDefinitions.Remove(FenladexViewsVFields.Current.apn_code.Name);
                }
            }
            catch (Exception e)
            {
                // Any exception from the lookup or the column removal is passed to the shared
                // handler at Error level rather than rethrown, so activation still continues.
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, e, false, null, true, null, LoggingLevel.Error, null, null);
            }

            // Runs whether or not the column removal succeeded, because the try block catches
            // every exception above it.
            base.Activate();
        }
    }

    /// <summary>
    /// Generated List for FenladexWsCacheVEntity.
    /// </summary>
    public class WsCacheList : ListBase<FenladexWsCacheVCollection, FenladexWsCacheVEntity, FenladexWsCacheVFactory, FenladexWsCacheVFields, FenladexWsCacheVRelations, FenladexWsCacheVEntityInformation>
    {
        /// <summary>
        /// Gets the definitions of all visible columns for the list.
        /// </summary>
        /// <returns>List of visible columns</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Follows the same pattern as ViewList: a new collection is built on each call, in
            // display order.
            var result = new DisplayColumnDefinitionCollection();

            result.Add(this.ownerClass, this.executionOptionsClass, FenladexWsCacheVFields.Current.wce_seq);
            // The URL, the request, the answer and the checksum are multiline because their text
            // can be long.
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexWsCacheVFields.Current.wce_request_url, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexWsCacheVFields.Current.wce_request, options: ColumnOptions.CellMultiline);
            // The response code and the validity date use the default single-line cells.
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexWsCacheVFields.Current.wce_response_code);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexWsCacheVFields.Current.wce_answer, options: ColumnOptions.CellMultiline);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexWsCacheVFields.Current.wce_date_answer_valid_till);
            result.Add(this.ownerClass, this.executionOptionsClass, FenladexWsCacheVFields.Current.wce_checksum, options: ColumnOptions.CellMultiline);

            return result;
        }

        /// <summary>
        /// Returns the fixed key that identifies this list's help page.
        /// </summary>
        public override String HelpTopic
        {
            get
            {
                return @"fenladex_producer_ws_cache_list";
            }
        }

        /// <summary>
        /// Neither argument is used; each call returns a new cache summary form.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new WsCacheSummaryForm();
        }

        /// <summary>
        /// Neither argument is used; each call returns a new cache edit form. This list does not
        /// override Activate, so it keeps every column in every context.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new WsCacheEditForm();
        }
    }
}
