/*
 * Lists codes in five columns and adds a cde_code sort to the base default query. Convert turns a
 * single code entity into a query that filters on that entity's cde_id. SetDataSource binds the
 * list to a code entity. Activate hides apn_code when the list is shown under an application
 * summary through the application-to-code relation, then calls base.Activate. Exceptions in
 * SetDataSource and Activate go to ApplicationErrorHelper rather than to the caller.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Data;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Handles a list of Code entities, presenting it in a listview.
    /// </summary>
    public class CodeList
        :
            ListBase
                <
                    FenladexCodesVCollection,
                    FenladexCodesVEntity,
                    FenladexCodesVFactory,
                    FenladexCodesVFields,
                    FenladexCodesVRelations,
                    FenladexCodesVEntityInformation
                >,
            IDataSourceEntityToCollection
                <
                    FenladexCodesVCollection,
                    FenladexCodesVEntity,
                    FenladexCodesVFactory,
                    FenladexCodesVFields,
                    FenladexCodesVRelations
                >,
            IGenericUIComponent,
            IEventHandlerHelper
    {
        #region GetColumnDefinitions
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection definitions = [];
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodesVFields.Current.apn_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodesVFields.Current.cde_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodesVFields.Current.cde_description);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodesVFields.Current.cde_documentation, options: ColumnOptions.CellMultiline);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodesVFields.Current.cde_icon_url);
            return definitions;
        }
        #endregion

        public override QueryObject DefaultQueryObject
        {
            get
            {
                // Appends the cde_code sort after any sorts already in the base query; if the base
                // returns null, an empty query is used.
                QueryObject queryObject = base.DefaultQueryObject ?? new();

                queryObject.AddSort(ownerClass, executionOptionsClass, FenladexCodesVFields.Current.cde_code);

                return queryObject;
            }
        }

        public override string HelpTopic => @"fenladex_producer_code_list";

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new CodeSummaryForm();
        }
        
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new CodeEditForm();
        }

        /// <summary>
        /// Binds the list to a single code entity, passing relation and dataItem through as given;
        /// errors are handled here and not rethrown.
        /// </summary>
        public void SetDataSource(FenladexCodesVEntity code, EntityRelation relation = null, object? dataItem = null)
        {
            try
            {
                SetDataSourceObject(code, relation, dataItem);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }
        }

        /// <summary>
        /// Returns null when there is nothing to filter on. For example, an entity whose cde_id is
        /// 42 yields a query with the single filter cde_id Equals 42, while a null entity or one
        /// without a cde_id yields null rather than an unfiltered query.
        /// </summary>
        public QueryObject? Convert(FenladexCodesVEntity? source)
        {
            if (source == null)
                return null;

            if (!source.cde_id.HasValue)
                return null;

            QueryObject result = new();

            result.AddFilter(ownerClass, executionOptionsClass, FenladexCodesVFields.Current.cde_id, CompareOperator.Equals, source.cde_id);

            return result;
        }

        public override void Activate()
        {
            try
            {
                // A null result means no summary host, so every column stays.
                ISummaryBase? summaryBase = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);
                // apn_code is removed only when the host is an ApplicationSummary and the list was
                // bound through ApnToFenladexCodesVUsingApnId.
                if (summaryBase != null && summaryBase is ApplicationSummary && Relation == FenladexApplicationsVRelations.Current.ApnToFenladexCodesVUsingApnId)
                {
                    ColumnDefinitions.Remove(FenladexCodesVFields.Current.apn_code.Name);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }

            // Runs after the try block, so activation continues even if the column removal threw.
            base.Activate();
        }
    }
}
