/*
 * Edits a model record's basic properties on a scrolling form whose fields bind through
 * iea_models_vBindingSource to the model passed to SetDataSource. The two password boxes are not
 * bound; their TextChanged handlers encrypt the box's whole text into the model instead.
 * Construction shows a placeholder in both boxes, and SetDataSource must run afterwards to attach
 * the model, fill the revision-mode list and apply privilege checks. Until it runs, password edits
 * are discarded because the model field is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
  public partial class ModelBasicEdit : EditorBase
  {
    #region Constants

    /// <summary>
    /// To ensure only changed passwords are removed from the input.
    /// </summary>
    const string PASSWORD_PLACEHOLDER = @"##$$draritix_placeholder%%@@--";

    #endregion

    #region Fields

    private iea_database_v _iea_database_v;
    private iea_models_v _iea_models_v;

    #endregion

    #region Constructors

    public ModelBasicEdit()
    {
      try
      {

        InitializeComponent();

        // Replaces the resource-key text from InitializeComponent with the translated caption.
        mdl_allow_changes_outside_blocks_flagCheckBox.Text = DataContext.Current.Translations.fenladex_allow_changes_outside_blocks;

        // Both placeholders are written before the TextChanged handlers are registered, so these
        // assignments are not encrypted into the model through them.
        mdl_password_edit_modelTextBox.Text = PASSWORD_PLACEHOLDER;
        mdl_password_accessTextBox.Text = PASSWORD_PLACEHOLDER;

        RegisterEventHandler
          (() => mdl_password_accessTextBox.TextChanged += mdl_password_accessTextBox_TextChanged,
            () => mdl_password_accessTextBox.TextChanged -= mdl_password_accessTextBox_TextChanged);

        RegisterEventHandler
          (() => mdl_password_edit_modelTextBox.TextChanged += mdl_password_edit_modelTextBox_TextChanged,
            () => mdl_password_edit_modelTextBox.TextChanged -= mdl_password_edit_modelTextBox_TextChanged);
      }
      catch (Exception ex)
      {
        // Constructor failures go to the shared handler with the inherited owner and options, not
        // rethrown.
        ApplicationErrorHelper
          .HandleUnexpectedException
          (
            ownerClass,

            executionOptionsClass,

            null,

            ex
          );
      }
    }

    private void mdl_password_accessTextBox_TextChanged(object sender, EventArgs e)
    {
      // Null until SetDataSource runs, so earlier text changes are dropped.
      if (_iea_models_v != null)
      {
        // Each keystroke re-encrypts the full current text and overwrites the stored value.
        _iea_models_v.mdl_password_access =
          Utility
            .Current
            .EncryptPassword
              (
                ownerClass,
                executionOptionsClass,
                mdl_password_accessTextBox.Text
              );
      }
    }

    #endregion

    #region Methods

    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_models_v model)
    {
      try
      {
        _iea_database_v = settings;
        _iea_models_v = model;

        // Fields are stored first because the private overload reads _iea_models_v when binding.
        SetDataSource(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper
          .HandleUnexpectedException
          (
            owner,

            executionOptions,

            null,

            ex
          );
      }
    }

    private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // Holds at most three entries. None is always offered, while optional and required need
        // the define-revisions privilege.
        var dictRevisionMode = new Dictionary<iea_models_vMdl_revision_mode, string>(4);
        dictRevisionMode
          .AddSafe
            (owner, executionOptions, iea_models_vMdl_revision_mode.fenladex_model_revision_mode_none, DataContext.Current.Translations.fenladex_none);

        if (Utility
          .Current
          .IsUserPrivileged
            (
              owner,
              executionOptions,

              @"fenladex_control_define_revisions")
        )
        {
          dictRevisionMode
            .AddSafe
              (owner, executionOptions, iea_models_vMdl_revision_mode.fenladex_model_revision_mode_optional,
                DataContext.Current.Translations.fenladex_optional);

          dictRevisionMode
            .AddSafe
              (owner, executionOptions, iea_models_vMdl_revision_mode.fenladex_model_revision_mode_required, DataContext.Current.Translations.fenladex_required);
        }

        // ToList yields key/value pairs, and the designer's ValueMember Key and DisplayMember
        // Value bind the enum and show the translation. The list is set before the model is bound,
        // so SelectedValue has items to match.
        mdl_revision_modeComboBox.DataSource = dictRevisionMode.ToList();
        // Binding here pushes every bound model property into its control.
        iea_models_vBindingSource.DataSource = _iea_models_v;

        if (
          !Utility.Current.IsUserPrivileged
            (
              owner,
              executionOptions,

              @"fenladex_control_use_model_security"
            )
        )
        {
          // Without the model-security privilege, both password boxes are locked and their
          // placeholder stays unchanged, so the stored passwords are not overwritten.
          mdl_password_accessTextBox.ReadOnly = true;
          mdl_password_edit_modelTextBox.ReadOnly = true;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper
          .HandleUnexpectedException
          (
            owner,
            executionOptions,
            null,
            ex
          );
      }
    }
    #endregion

    #region Eventhandlers

    private void mdl_password_edit_modelTextBox_TextChanged(object sender, EventArgs e)
    {
      // Same null guard and whole-text encryption as the access password handler.
      if (_iea_models_v != null)
      {
        _iea_models_v.mdl_password_edit_model =
          Utility
            .Current
            .EncryptPassword
              (
                ownerClass,
                executionOptionsClass,
                mdl_password_edit_modelTextBox.Text
              );
      }
    }
    #endregion
  }
}
