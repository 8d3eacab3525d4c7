/*
 * Lets the triggers of one model be edited, each trigger in a code editor bound by name to a
 * property of an iea_models_v object. The constructor shows or hides the sync, download and upload
 * rows by the user's privileges and leaves the workbook, database and partition rows as the
 * designer set them. SetDataSource must follow construction: it stores settings and model, then
 * DoSetDataSource binds the model and gives each sync, download and upload editor one shared cache
 * and parameter list. Failures at each step go to ApplicationErrorHelper.
 */
using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Edit the triggers of a model.
    /// </summary>
    public partial class ModelTriggersEdit : EditorBase
    {
        #region Private fields

        /// <summary>
        /// Database settings from SetDataSource; DoSetDataSource reads them to build the parameter
        /// list.
        /// </summary>
        private iea_database_v      iea_databaseBindingSource;
        /// <summary>
        /// Model whose trigger properties the editors show; it becomes the binding source's
        /// DataSource.
        /// </summary>
        private iea_models_v        iea_modelsBindingSource;
        /// <summary>
        /// Built from the settings on each SetDataSource call and shared by all six sync, download
        /// and upload editors.
        /// </summary>
        private ModelCache          _modelCache;

        #endregion Private fields

        #region Constructor/Destructor

        /// <summary>
        /// External constructor.
        /// </summary>
        public ModelTriggersEdit()
        {
            try
            {
                // Must run first, since the visibility steps below set properties on controls it
                // creates; if it throws, the catch is reached with no visibility set.
                InitializeComponent();

                bool showSynchronize;
                bool showDownload;
                bool showUpload;

                // When the user lacks the model-triggers privilege, the per-operation checks are
                // skipped and every section is hidden; the upload and download privileges only
                // narrow the view for users who hold it.
                if (Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_model_triggers"))
                {
                    // Synchronize needs both privileges, so a user holding only the download one
                    // sees the download rows but neither the sync nor the upload rows.
                    showSynchronize = Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_synchronize_upload")
                                      && Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_synchronize_download");
                    showDownload    = Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_synchronize_download");
                    showUpload      = Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_synchronize_upload");
                }
                else
                {
                    showSynchronize = false;
                    showDownload    = false;
                    showUpload      = false;
                }

                // A trigger's label, editor and information button share one table row, so all
                // three take the same flag and the row's content is hidden together.
                mdl_on_before_downloadLabel.Visible        = showDownload;
                mdl_on_before_downloadTextBox .Visible     = showDownload;
                mdl_on_before_downloadInformationButton.Visible = showDownload;
                mdl_on_after_downloadLabel       .Visible  = showDownload;
                mdl_on_after_downloadTextBox     .Visible  = showDownload;
                mdl_on_after_downloadInformationButton.Visible   = showDownload;
                mdl_on_before_uploadLabel        .Visible  = showUpload;
                mdl_on_before_uploadTextBox       .Visible = showUpload;
                mdl_on_before_uploadInformationButton .Visible   = showUpload;
                mdl_on_after_uploadLabel         .Visible  = showUpload;
                mdl_on_after_uploadTextBox       .Visible  = showUpload;
                mdl_on_after_uploadInformationButton  .Visible   = showUpload;
                mdl_on_before_syncLabel       .Visible     = showSynchronize;
                mdl_on_before_syncTextBox      .Visible    = showSynchronize;
                mdl_on_before_syncInformationButton.Visible = showSynchronize;
                mdl_on_after_syncLabel       .Visible      = showSynchronize;
                mdl_on_after_syncTextBox     .Visible      = showSynchronize;
                mdl_on_after_syncInformationButton .Visible= showSynchronize;
            }
            catch (Exception exception)
            {
                // Handle unexpected failure.
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, exception);
            }
        }

        #endregion Constructor/Destructor

        #region Public methods

        /// <summary>
        /// Set the editor data source to manipulate.
        /// </summary>
        public void SetDataSource(
            GlobalState                owner,
            ExecutionOptions executionOptions,
            iea_database_v             settings,
            iea_models_v               model)
        {
            try
            {
                // Both fields are set before DoSetDataSource, which reads them rather than taking
                // them as arguments.
                iea_databaseBindingSource = settings;
                iea_modelsBindingSource     = model;

                // A new cache replaces any earlier one, so calling again with other settings gives
                // the editors a fresh cache.
                _modelCache = new ModelCache(settings, null);
                DoSetDataSource(owner, executionOptions);
            }
            catch (Exception exception)
            {
                // Handle unexpected failure.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Actual set data source.
        /// </summary>
        private void DoSetDataSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // The designer bound each editor's EditorText to a property of this object with
                // OnPropertyChanged updates, so typing in an editor writes straight into the
                // model.
                modelViewBindingSource.DataSource = iea_modelsBindingSource;

                // Worked out once from the database settings and passed to every editor below, so
                // all six see the same parameters.
                ParameterList parameters = ModelRepository.GetParametersFromModelParameters(owner, executionOptions, iea_databaseBindingSource);

                // Each of the six calls passes identical arguments; only the receiving editor
                // differs.
                mdl_on_before_syncTextBox        .SetDataSource(owner, executionOptions, _modelCache, null, true, false, parameters);
                mdl_on_after_syncTextBox.SetDataSource(owner, executionOptions, _modelCache, null, true, false, parameters);

                mdl_on_before_downloadTextBox        .SetDataSource(owner, executionOptions, _modelCache, null, true, false, parameters);
                mdl_on_after_downloadTextBox        .SetDataSource(owner, executionOptions, _modelCache, null, true, false, parameters);

                mdl_on_before_uploadTextBox       .SetDataSource(owner, executionOptions, _modelCache, null, true, false, parameters);
                mdl_on_after_uploadTextBox       .SetDataSource(owner, executionOptions, _modelCache, null, true, false, parameters);
            }
            catch (Exception exception)
            {
                // Handle unexpected failure.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions, null, exception);
            }
        }

        #endregion Public methods
    }
}
