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
    /// List/overview for the Datasets entity.
    /// </summary>
    public class DatasetRowList : ListBase<FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations>
    {
        
        /// <summary>
        /// Built by the static constructor before the first instance is created, then handed to the
        /// base constructor of every DatasetRowList.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection();
        
        /// <summary>
        /// Static constructor to define the columns.
        /// </summary>
        static DatasetRowList()
        {
            // Every instance shares this one collection, so columns are added once per type in
            // this static constructor; adding columns from an instance would grow the grid each
            // time a list opens.
            ColumnDefinitionCollection colDefs = columnDefinitions;
            // The order of these calls sets the column order in the grid. All nine columns use the
            // same search option and flags, so a new column that should behave alike copies this
            // argument pattern.
            colDefs.Add(FenladexDatasetRowsVFields.Current.dst_code, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_phase, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_seq, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_documentation, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_payload_column1, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_payload_column2, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_payload_column3, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_payload_column4, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            colDefs.Add(FenladexDatasetRowsVFields.Current.drw_payload_column5, null, null, null, null, ColumnOptions.SearchDefault, null, null, true, false, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DatasetRowList"/> class.
        /// </summary>
        public DatasetRowList() : 
                base(columnDefinitions, "datasetRows")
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
                // Must match a topic name in the help documentation to open the right page.
                return "FenladexDatasetRows";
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
            return new DatasetRowSummaryForm();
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
            return new DatasetRowEditForm();
        }
        
        /// <summary>
        /// Method to perform general initialization of this list.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool isPrivileged = true;
                // isPrivileged is only meaningful when the call returns true; it starts as true,
                // so code that reads it without checking privilegeSuccess treats a failed lookup
                // as privileged.
                bool privilegeSuccess = UtilityBase.Current.IsUserPrivileged("PriDashboardAccess", out isPrivileged);
                // Neither outcome of the check changes anything here, so the list opens whatever
                // the privilege result is.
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
                // With null the list shows no small icon, unlike the functions list.
                return null;
            }
        }
    
        /// <summary>
        /// Translated name of the entity shown in the title, status bar etc.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // Read on every access, so the title follows the translations currently loaded in
                // the data context.
                return DataContext.Current.Translations.fenladex_dataset_rows;
            }
        }
    }
}
