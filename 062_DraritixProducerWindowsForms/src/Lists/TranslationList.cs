/*
 * Defines the list view for translation rows. A fixed set of six columns is built once in the
 * static constructor and passed to the ListBase constructor with the key "Translations". The
 * overrides supply the summary and edit forms, the icon, the title and the help topic.
 * SetDataSource passes an entity, an optional relation and an optional data item to
 * SetDataSourceObject. Convert turns one translation entity into a FilterObject that selects every
 * row sharing its apn_id and tln_resource_code. SetDataSource and InitializeDocument both catch
 * any exception and hand it to UtilityBase.Current.HandleUnexpectedException instead of letting it
 * reach the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Common;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
    public class TranslationList : ListBase<FenladexTranslationsVCollection, FenladexTranslationsVEntity, FenladexTranslationsVFactory, FenladexTranslationsVFields, FenladexTranslationsVRelations>, IDataSourceEntityToCollection<FenladexTranslationsVCollection, FenladexTranslationsVEntity, FenladexTranslationsVFactory, FenladexTranslationsVFields, FenladexTranslationsVRelations>, IGenericUIComponent
    {
        /// <summary>
        /// Shared by every TranslationList instance and filled once in the static constructor,
        /// which the runtime runs before the first instance constructor hands it to the base class.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        static TranslationList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
            // All six columns use the same arguments, including ColumnOptions.ShowForSelect, and
            // differ only in which view field they bind.
            columnDefinitions.Add(FenladexTranslationsVFields.Current.lge_code, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTranslationsVFields.Current.tln_resource_code, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTranslationsVFields.Current.tln_resource_flag, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTranslationsVFields.Current.tln_glossary_flag, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTranslationsVFields.Current.tln_text, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTranslationsVFields.Current.tln_documentation, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        #region Construction
        public TranslationList()
            : base(columnDefinitions, "Translations")
        { }

        public override string HelpTopic
        {
            get
            {
                return "http://wiki.dramevio.nl/list_-_translation";
            }
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return (new TranslationSummaryForm());
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return (new TranslationEditForm());
        }

        public void SetDataSource(FenladexTranslationsVEntity translation, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                // Exceptions from SetDataSourceObject are reported through the shared handler and
                // swallowed, so the caller gets no sign that the data source was not set.
                SetDataSourceObject(translation, relation, dataItem);
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }
        #endregion


        #region Filters and sorts
        public FilterObject Convert(FenladexTranslationsVEntity source)
        {
            // A null entity, or one whose tln_id has no value, yields null rather than a filter,
            // so callers must handle a null result.
            if (source == null)
                return (null);

            if (!(source.tln_id.HasValue))
            {
                return (null);
            }

            FilterObject filterObject = new FilterObject();

            // The filter matches on apn_id and tln_resource_code but not on lge_code. For an
            // entity with apn_id 5 and resource code X, it selects every row with apn_id 5 and
            // code X, whatever its lge_code.
            Filter filter = filterObject.Add(FenladexTranslationsVFields.Current.apn_id, CompareOperator.Equals, source.apn_id);
            filter = filterObject.Add(FenladexTranslationsVFields.Current.tln_resource_code, CompareOperator.Equals, source.tln_resource_code);

            // This descending key is added before the others, so higher ale_usable_in_ui_flag
            // values sort first. Ties then fall back to apn_code, lge_code and tln_resource_code
            // in the default direction.
            filterObject.AddSort(FenladexTranslationsVFields.Current.ale_usable_in_ui_flag, SortDirection.Descending);

            filterObject.AddSort(FenladexTranslationsVFields.Current.apn_code);
            filterObject.AddSort(FenladexTranslationsVFields.Current.lge_code);
            filterObject.AddSort(FenladexTranslationsVFields.Current.tln_resource_code);

            return (filterObject);
        }
        #endregion

        protected override void InitializeDocument()
        {
            // Any exception from the privilege check is passed to the shared handler instead of
            // breaking document initialization.
            try
            {
                bool isPrivileged = false;

                UtilityBase.Current.IsUserPrivileged("Fenladex", out isPrivileged);
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        public override Image IconSmall
        {
            get
            {
                return Resources.folder_frm_tln_all;
            }
        }

        public override string BaseTitle
        {
            get
            {
                // The title text comes from DataContext.Current.Translations rather than from the
                // "Translations" literal given to the base constructor.
                return DataContext.Current.Translations.fenladex_translations;
            }
        }
    }
}
