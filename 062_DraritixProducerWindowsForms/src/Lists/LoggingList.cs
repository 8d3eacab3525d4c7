/*
 * Shows logging-view records in a grid list whose columns all have editing turned off, and can
 * narrow that list to entries that refer to one user. A static constructor builds the column
 * definitions once, and every instance passes them, with the column name "lgg_seq", to the generic
 * list base. Overrides supply the summary and add/edit forms, the help topic, the title and the
 * icon. A caller binds a user through SetDataSource, and Convert builds the filter for a given
 * user on the reference table and reference key columns. Exceptions raised while binding data or
 * setting up the document go to the shared unexpected-exception handler instead of reaching the
 * caller.
 */
using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using Infragistics.Win;


namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// The five generic arguments of the base tie this list to the logging view's collection,
    /// entity, factory, fields and relations. The interface with the user-view types lets a single
    /// user entity act as the data source, so the list can be shown beneath a user.
    /// </summary>
    public class LoggingList : ListBase<FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations>, IDataSourceEntityToCollection<FenladexUsersVCollection, FenladexUsersVEntity, FenladexUsersVFactory, FenladexUsersVFields, FenladexUsersVRelations>, IGenericUIComponent
    {
        #region columnDefinitions
        /// <summary>
        /// Static, so every LoggingList shares one instance; a change made to it through any list
        /// would show up in all of them.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        /// Runs once per application domain, before the first LoggingList is created. It fills the
        /// shared collection with one definition per logging-view field, in the order written.
        /// Every definition has the same settings: options None, allowReuse and allowFilter true,
        /// allowEditing false, and null for every other argument, so width, header text, tooltip
        /// and format are not set here.
        /// </summary>
        static LoggingList()
        {
            // Created here rather than at the field declaration, so the collection is filled
            // completely before the first constructor can pass it to the base.
            columnDefinitions = new ColumnDefinitionCollection();
            // logging date
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_date_created, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            // This is the same column name that the instance constructor passes to the base as a
            // string, so the two must stay in step if the field is renamed.
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_seq, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_lvl, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_forwarded_flag, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_acknowledged_flag, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_gui_os_user, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_gui_machine, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_user, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_os_user, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_machine, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_module, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_action, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_client_info, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_last_nk, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_message_code, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_ref_key, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_ref_table, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            // From here to the end, the columns hold the free text, the caller context, the SQL
            // text and parameters, and the caller stack, and they carry the same reuse, filter and
            // editing flags as the columns above.
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_txt, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_context, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_sql_statement, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_sql_parameters, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
            // Last definition added; a new field added after it becomes the last column definition
            // in the collection.
            columnDefinitions.Add(field: FenladexLoggingVFields.Current.lgg_caller_stack, width: (int?) null, headerText: null, toolTip: null, format: null, options: ColumnOptions.None, documentColumnWeigth: null, columnAllowSummary: null, allowReuse: true, allowFilter: true, allowEditing: false, dataFilterHandler: null, customAspect: null, customType: null, customDataSourceHandler: null, customFactory: null, forRelation: null, customPropertyName: null, multipleRecordsToPropertyRelation: null, customFilterSortColumn: null, resolveData: null, forParameter: null, imageResource: null, readOnly: null);
        }

        # endregion

        #region Constructors

        /// <summary>
        /// Takes no arguments: the shared static definitions and the fixed column name "lgg_seq"
        /// are passed straight to the base, so all instances are configured identically.
        /// </summary>
        public LoggingList()
            : base(columnDefinitions, "lgg_seq")
        {
        }
        # endregion

        /// <summary>
        /// Fixed help key for this list; it is the same for every instance and does not depend on
        /// any bound user.
        /// </summary>
        public override string HelpTopic
        {
            get { return "fenladex_loggings"; }
        }

        /// <summary>
        /// Returns a new summary form on each call, so no form instance is kept or reused by this
        /// class.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new LoggingSummaryForm();
        }

        /// <summary>
        /// Returns a new edit form on each call. Every column has allowEditing set to false, but
        /// this form is still supplied as the add/edit form.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new LoggingEditForm();
        }

        #region IDataSourceEntityToCollection<FenladexUsersVCollection,FenladexUsersVEntity,FenladexUsersVFactory,FenladexUsersVFields,FenladexUsersVRelations> Members

        /// <summary>
        /// Binds one user as the data source. The relation and data item are optional and default
        /// to null, and all three values go unchanged to SetDataSourceObject. Any exception is
        /// caught and passed to the shared handler, so a caller gets no exception and cannot tell
        /// from the return value whether binding worked.
        /// </summary>
        public void SetDataSource(FenladexUsersVEntity user, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(user, relation, dataItem);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        #endregion

        #region IDataSourceEntityToCollection<FenladexUsersVCollection,FenladexUsersVEntity,FenladexUsersVFactory,FenladexUsersVFields,FenladexUsersVRelations> Members


        /// <summary>
        /// Builds the filter that limits the grid to entries logged against one user: the reference
        /// table must be "FENLADEX_USERS_V" and the reference key must equal the user's usr_id.
        /// Returns null when there is no user or the user has no usr_id yet, so an unsaved user
        /// never yields a filter that matches on an empty key.
        /// </summary>
        public Draritix.Data.FilterObject Convert(FenladexUsersVEntity source)
        {
            // A null user yields no filter rather than an exception.
            if (source == null)
            {
                return null;
            }
            else if (!source.usr_id.HasValue)
            {
                return null;
            }
            else
            {
                // A new filter is built on each call, so filters returned for different users
                // never share conditions.
                FilterObject filterObject = new FilterObject();
                // The first condition has no logical operator because it starts the filter; it
                // limits rows to those whose reference table is the user view.
                filterObject.Add(FenladexLoggingVFields.Current.lgg_ref_table, CompareOperator.Equals, "FENLADEX_USERS_V");
                // Joined to the table condition with And, so both must hold. For a user whose
                // usr_id is 42 the filter reads: lgg_ref_table equals "FENLADEX_USERS_V" and
                // lgg_ref_key equals 42. A row with key 42 from any other reference table is
                // excluded.
                filterObject.Add(FenladexLoggingVFields.Current.lgg_ref_key, CompareOperator.Equals, source.usr_id, null, LogicalOperator.And);
                // Rows for the user are ordered by lgg_id ascending. This field is neither the
                // column name passed to the base constructor nor one of the column definitions
                // above.
                filterObject.AddSort(FenladexLoggingVFields.Current.lgg_id, SortDirection.Ascending);

                return filterObject;
            }
        }

        #endregion IDataSourceEntityToCollection<FenladexUsersVCollection,FenladexUsersVEntity,FenladexUsersVFactory,FenladexUsersVFields,FenladexUsersVRelations> Members

        /// <summary>
        /// Called through the base's document setup. It asks the shared utility whether the current
        /// user holds the privilege named "LOGGING_NO_LEVEL_CONTROL".
        /// </summary>
        protected override void InitializeDocument()
        {
            // Any exception from the privilege lookup goes to the shared handler, so document
            // initialization never throws to its caller.
            try
            {
                // An out argument must be assigned by the called method, so this false initializer
                // only holds until the call returns.
                bool isOnNoRestrictionList = false;
                bool privileged =
                    UtilityBase.Current.IsUserPrivileged("LOGGING_NO_LEVEL_CONTROL", out isOnNoRestrictionList);

                if (privileged)
                {
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        #region IGenericUIComponent Members

        /// <summary>
        /// Returns null, so no small icon is supplied for this list.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get { return null; }
        }

        /// <summary>
        /// Read on each access, so the title follows the current translation set in
        /// DataContext.Current rather than being fixed when the list is built.
        /// </summary>
        public override string BaseTitle
        {
            get { return DataContext.Current.Translations.fenladex_loggings; }
        }

        #endregion IGenericUIComponent Members
    }
}
