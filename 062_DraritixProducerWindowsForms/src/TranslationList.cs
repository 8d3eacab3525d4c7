/*
 * Defines the grid list for translations (FenladexTranslationsV), with columns for language,
 * resource code, flags, four text variants and documentation, a default query sorted for the UI,
 * and summary and edit form factories. It also implements IDataSourceEntityToCollection, so a
 * single translation can be set as the data source, and Convert turns that translation into a
 * filter on application id and resource code. Activate hides the language column in one context
 * before calling ListBase.Activate.
 */
using System;

using Draritix.Basics;
using Draritix.Data;

using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class TranslationList : ListBase<FenladexTranslationsVCollection, FenladexTranslationsVEntity, FenladexTranslationsVFactory, FenladexTranslationsVFields
        , FenladexTranslationsVRelations, FenladexTranslationsVEntityInformation>
        , IDataSourceEntityToCollection<FenladexTranslationsVCollection, FenladexTranslationsVEntity, FenladexTranslationsVFactory, FenladexTranslationsVFields, FenladexTranslationsVRelations>
    {

        #region Base overrides
        /// <summary>
        /// Builds a new collection on each call. The long texts, tln_text through tln_text_4 and
        /// the documentation, get CellMultiline.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection columns = new DisplayColumnDefinitionCollection();

            // lge_code comes first and is removed by name in Activate, so its Name must match.
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.lge_code);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_resource_code);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_resource_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_glossary_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_text, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_text_2, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_text_3, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_text_4, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_documentation, null, null, null, null, ColumnOptions.CellMultiline);
            return columns;
        }

        /// <summary>
        /// Standaard wordt de query gesorteerd op bruikbaarheid in de UI (aflopend), applicatie, taal en resourcecode.
        /// </summary>
        public override QueryObject DefaultQueryObject
        {
            get
            {
                // Starts from the base query when there is one, otherwise from an empty query, and
                // adds four sorts in sequence. For example, two rows with the same flag and
                // application are ordered by language code, and only ties there fall through to
                // resource code.
                QueryObject query = base.DefaultQueryObject ?? new QueryObject();

                query.AddSort(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.ale_usable_in_ui_flag, SortDirection.Descending);

                query.AddSort(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.apn_code);
                query.AddSort(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.lge_code);
                query.AddSort(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_resource_code);

                return query;
            }
        }
        #endregion Base overrides

        public override String HelpTopic => "fenladex_producer_translation_list";

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new TranslationSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new TranslationEditForm();
        }

        /// <summary>
        /// Lets a single entity, with an optional relation and data item, serve as the source. Any
        /// exception is reported rather than thrown to the caller.
        /// </summary>
        public void SetDataSource(FenladexTranslationsVEntity translation, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(translation, relation, dataItem);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }
        }

        /// <summary>
        /// Returns null for a null entity or one whose tln_id is null, so no filter is built from
        /// it. Otherwise it adds two equality filters, on apn_id and tln_resource_code, with no
        /// language term. For an entity with apn_id 5 and resource code R, the query therefore
        /// matches R in application 5 in every language.
        /// </summary>
        public QueryObject Convert(FenladexTranslationsVEntity source)
        {
            if (source == null)
            {
                return null;
            }

            if (source.tln_id == null)
            {
                return null;
            }

            QueryObject filters = new QueryObject();
            filters.AddFilter(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.apn_id, CompareOperator.Equals, source.apn_id);
            filters.AddFilter(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_resource_code, CompareOperator.Equals, source.tln_resource_code);
            return filters;
        }

        /// <summary>
        /// Verbergt de taalkolom wanneer de lijst binnen een applicatietaaloverzicht getoond wordt.
        /// </summary>
        public override void Activate()
        {
            try
            {
                // Finds the nearest ISummaryBase, starting with the list itself. The language
                // column is dropped only under an ApplicationLanguageSummary reached through the
                // AleToFenladexTranslationsVUsingAleId relation; otherwise it stays.
                var summaryTableV1Form = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);
                if(summaryTableV1Form != null)
                {
                    if ((summaryTableV1Form is ApplicationLanguageSummary) && Relation == FenladexApnLanguagesVRelations.Current.AleToFenladexTranslationsVUsingAleId)
                    {
                        ColumnDefinitions.Remove(FenladexTranslationsVFields.Current.lge_code.Name);
                    }
                }
            }
            catch (Exception e)
            {
                // Reported and swallowed so that base.Activate still runs.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }

            base.Activate();
        }
    }
}
