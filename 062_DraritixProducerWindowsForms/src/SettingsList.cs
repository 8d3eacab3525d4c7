using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Compatibility;
using Draritix.Data.Selector;
using Draritix.Producer.Data;
using Draritix.Producer.Windows;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
    /// List of FenladexSettingss.
    /// </summary>
    public class SettingsList : ListBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations, FenladexSettingsVEntityInformation>, IDataSourceEntityToCollection<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>
    {
        /// <summary>
        /// Returns the definition of the available display columns.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // This list shows only three columns. The language is implied by the filter from
            // Convert, so it is not repeated as a column.
            DisplayColumnDefinitionCollection displayColumnDefinitions = new DisplayColumnDefinitionCollection();

            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexSettingsVFields.Current.stg_shared_flag);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexSettingsVFields.Current.stg_max_age_password_days);
            // The documentation column can hold long text, so its cells are shown multiline
            // instead of being cut to one line.
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexSettingsVFields.Current.stg_documentation,options: ColumnOptions.CellMultiline);

            return displayColumnDefinitions;
        }

        /// <summary>
        /// Topic in the help files for this view.
        /// </summary>
        public override string HelpTopic
        {
            // Key into the help files. It must match the topic name there, or help cannot be found
            // for this view.
            get { return "fenladex_producer_settings_list"; }
        }

        /// <summary>
        /// Gets the view summary form using a view of record in the list.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>The view used for detail display and entry.</returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new SettingsSummaryForm();
        }

        /// <summary>
        /// Gets the view detail form using a view of record in the list.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>The view used for detail display and entry.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new SettingsEditForm();
        }

        /// <summary>
        /// Set the data source for the list.
        /// Data binding is used for the entity APN Language.
        /// </summary>
        /// <param name="apn_language">Entity apn_language.</param>
        public void SetDataSource(FenladexApnLanguagesVEntity apn_language, EntityRelation relation = null, object dataItem = null)
        {
          // Any failure while binding is passed to the application's error handler and is not
          // rethrown. A caller therefore sees no exception and may be left with the previous data
          // source.
          try
          {
            // The relation and dataItem default to null when the list is bound directly to a
            // language entity rather than through a named relation.
            this.SetDataSourceObject(apn_language, relation, dataItem);
          }
          catch (Exception exc)
          {
            ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, exc);
          }
        }

        /// <summary>
        /// Converts the provided entity to the entity to filter on.
        /// </summary>
        /// <param name="source">The entity to base the query criterium on.</param>
        /// <returns>The entity to use for filtering.</returns>

        public QueryObject Convert(FenladexApnLanguagesVEntity source)
        {
            // With no language selected there is nothing to filter on, so null is returned instead
            // of a query object.
            if (source == null)
            {
                return null;
            }

            // A language entity without an ale_id also yields null, so no filter is built for it.
            if (!source.ale_id.HasValue)
            {
                return null;
            }

            // The result holds exactly one equality filter on lge_id, taken from the selected
            // language entity.
            QueryObject result = new QueryObject();

            result.AddFilter(this.ownerClass,this.executionOptionsClass,FenladexSettingsVFields.Current.lge_id,CompareOperator.Equals,source.lge_id);

            return result;
        }
    }
}
