namespace Draritix.Producer.Windows.Forms.Lists
{
    
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Draritix.Data;
    using Wpf = System.Windows.Controls;
    using Draritix.Producer.Windows.Forms.Properties;
    using Draritix.Producer.Data;
    
    
    /// <summary>
    /// List/overview for the Functions entity.
    /// </summary>
    public class FunctionList : ListBase<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations>
    {
        
        private static ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection();
        
        /// <summary>
        /// Static constructor to define the columns.
        /// </summary>
        static FunctionList()
        {
            // As in the other lists, columns are added once per type here and shared by all
            // instances; the call order sets the grid column order.
            ColumnDefinitionCollection colDefs = columnDefinitions;
            colDefs.Add(FenladexFunctionsVFields.Current.ftn_code, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // The third argument passes a translation key, likely so this column's header comes
            // from the translations rather than the field name.
            colDefs.Add(FenladexFunctionsVFields.Current.ftn_description_i18n, null, DataContext.Current.TranslationKeys.fenladex_description_i18n, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // Shown as an image column built from the icon address in the same field, with the
            // bundled no_image resource passed for use when no image is available.
            colDefs.Add(FenladexFunctionsVFields.Current.ftn_icon_url, null, null, "Image", null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, FenladexFunctionsVFields.Current.ftn_icon_url, Draritix.Producer.Windows.Forms.Properties.Resources.no_image, null);
            colDefs.Add(FenladexFunctionsVFields.Current.ftn_documentation, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionList"/> class.
        /// </summary>
        public FunctionList() : 
                base(columnDefinitions, "functions")
        {
        }
        
        /// <summary>
        /// Identifies the help topic for this control.
        /// </summary>
        ///
        /// <value>
        /// The documentation topic as string when documentation is available.
        /// </value>
        public override string HelpTopic
        {
            get
            {
                return "FenladexFunctions";
            }
        }
        
        /// <summary>
        /// Method to create a summary form for the items in this list.
        /// </summary>
        ///
        /// <returns>
        /// Summary form.
        /// </returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new FunctionSummaryForm();
        }
        
        /// <summary>
        /// Method to create an addition and edit form for the items in this list.
        /// </summary>
        ///
        /// <returns>
        /// Addition and edit form.
        /// </returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new FunctionEditForm();
        }
        
        /// <summary>
        /// Method to perform general initialization of this list.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool isPrivileged = true;
                // The privilege checked here differs from the one in the dataset row list.
                bool privilegeSuccess = UtilityBase.Current.IsUserPrivileged("PriPanel", out isPrivileged);
                // The outcome is not acted on, so the list opens whatever the privilege result is;
                // isPrivileged counts only when the call returns true.
                if (privilegeSuccess)
                {
                    // if isPrivileged == false, user is not privileged.
                }
            }
            catch (Exception ex)
            {
                // Any failure during initialization goes to the shared handler instead of
                // propagating out of the list.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
    
        /// <summary>
        /// Small icon representing the entity.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get
            {
                return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_ftn_all;
            }
        }
    
        /// <summary>
        /// Translated name of the entity shown in the title, status bar etc.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // Read on every access, so the title follows the translations currently loaded.
                return DataContext.Current.Translations.fenladex_functions;
            }
        }
    }
}
