/*
 * Defines a read-only, tabbed list of languages. A static constructor builds one shared set of
 * column definitions, and every instance hands that set and the key "fenladex_lge" to the generic
 * base list. The overridden members fill in what the base list asks for: factories for the summary
 * and add/edit forms, a privilege check during document initialization, and the help topic, icon
 * and tab title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// List of one or more Languages.
    /// </summary>
    public class LanguageList : ListBase<FenladexLanguagesVCollection, FenladexLanguagesVEntity, FenladexLanguagesVFactory, FenladexLanguagesVFields, FenladexLanguagesVRelations>
    {
        /// <summary>
        /// Shared by every LanguageList instance. It is filled exactly once, by the static
        /// constructor, so the instance constructor never passes an empty or null collection to the
        /// base class.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        #region Static constructor

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so the
        /// columns are defined before any constructor reads them.
        /// </summary>
        static LanguageList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
			
            // Each of the seven Add calls passes the same settings: not force-loaded, visible,
            // read-only, ColumnOptions.None, and null for every other option. Only the field
            // differs, so a new column can copy this call and change just the field.
            columnDefinitions.Add(FenladexLanguagesVFields.Current.lge_code, forceload: false, parameterList: null, visible: true, readOnly: true, width: null, columnOptions: ColumnOptions.None, customFilter: null, fieldLabel: null, displayFormat: null, editorType: null, getDataSourceHandler: null, nodeFactory: null, optimisticLockEntityField: null, uniqueIdentityEntityField: null, filterHandler: null, fixedColumn: null, image: null, nullable: null);

            columnDefinitions.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars, forceload: false, parameterList: null, visible: true, readOnly: true, width: null, columnOptions: ColumnOptions.None, customFilter: null, fieldLabel: null, displayFormat: null, editorType: null, getDataSourceHandler: null, nodeFactory: null, optimisticLockEntityField: null, uniqueIdentityEntityField: null, filterHandler: null, fixedColumn: null, image: null, nullable: null);

            columnDefinitions.Add(FenladexLanguagesVFields.Current.lge_description, forceload: false, parameterList: null, visible: true, readOnly: true, width: null, columnOptions: ColumnOptions.None, customFilter: null, fieldLabel: null, displayFormat: null, editorType: null, getDataSourceHandler: null, nodeFactory: null, optimisticLockEntityField: null, uniqueIdentityEntityField: null, filterHandler: null, fixedColumn: null, image: null, nullable: null);

            columnDefinitions.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_date_format, forceload: false, parameterList: null, visible: true, readOnly: true, width: null, columnOptions: ColumnOptions.None, customFilter: null, fieldLabel: null, displayFormat: null, editorType: null, getDataSourceHandler: null, nodeFactory: null, optimisticLockEntityField: null, uniqueIdentityEntityField: null, filterHandler: null, fixedColumn: null, image: null, nullable: null);

            columnDefinitions.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_language, forceload: false, parameterList: null, visible: true, readOnly: true, width: null, columnOptions: ColumnOptions.None, customFilter: null, fieldLabel: null, displayFormat: null, editorType: null, getDataSourceHandler: null, nodeFactory: null, optimisticLockEntityField: null, uniqueIdentityEntityField: null, filterHandler: null, fixedColumn: null, image: null, nullable: null);

            columnDefinitions.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_territory, forceload: false, parameterList: null, visible: true, readOnly: true, width: null, columnOptions: ColumnOptions.None, customFilter: null, fieldLabel: null, displayFormat: null, editorType: null, getDataSourceHandler: null, nodeFactory: null, optimisticLockEntityField: null, uniqueIdentityEntityField: null, filterHandler: null, fixedColumn: null, image: null, nullable: null);

            columnDefinitions.Add(FenladexLanguagesVFields.Current.lge_documentation, forceload: false, parameterList: null, visible: true, readOnly: true, width: null, columnOptions: ColumnOptions.None, customFilter: null, fieldLabel: null, displayFormat: null, editorType: null, getDataSourceHandler: null, nodeFactory: null, optimisticLockEntityField: null, uniqueIdentityEntityField: null, filterHandler: null, fixedColumn: null, image: null, nullable: null);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LanguageList()
			: base(columnDefinitions, "fenladex_lge")
		{
		}

        #endregion

        /// <summary>
        ///	Overrides the standard helptopic by returning HelpTopic.Overview.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // The same topic is returned for every instance and state of the list.
                return global::Draritix.Producer.Windows.Forms.HelpTopic.Overview;
            }
        }

        /// <summary>
        /// Creates a new summary form initialized for this list.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // A new form object is created on every call, so no form state carries over from one
            // call to the next.
            return new LanguageSummaryForm();
        }

        /// <summary>
        /// Creates a new add/edit form initialized for this list.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // Like the summary form, a new edit form is created on every call.
            return new LanguageEditForm();
        }

        /// <summary>
        /// Caller for document initialization.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool hasPrivilege = true;

                // The check is made against the "salesorder" privilege name. A false return value
                // ends the method at once.
                if (! UtilityBase.Current.IsUserPrivileged("salesorder", out hasPrivilege))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception raised by the privilege check goes to the shared handler and is
                // not rethrown, so document initialization does not pass it on to the caller.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Application image used in the tabpages.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get
            {
                // The same embedded resource image is returned for every instance.
                return global::Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_lge_all;
            }
        }

        /// <summary>
        /// Base title shown in the tabpage.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // The title is read from the current data context each time the getter runs, so it
                // follows whatever translation set is current at that moment.
                return DataContext.Current.Translations.fenladex_languages;
            }
        }
    }
}
