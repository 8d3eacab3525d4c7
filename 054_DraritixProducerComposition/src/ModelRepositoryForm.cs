/*
 * Shows a model cache's settings as serialized text in a multiline editor and, when modification
 * is allowed, lets the user edit and save that text back. SetDataSource must be called before the
 * form is used; it stores the cache, fills the editor and takes a snapshot of the serialized text.
 * Saving parses the editor text into new settings, writes the document and reads it back. Closing
 * compares the editor with the snapshot and asks whether to save. The constructor and the load,
 * save and close paths pass unexpected exceptions to the shared utility handler.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  /// <summary>
  /// Lays the groundwork for presentation of managing custom product generation model
  /// cache documents.
  /// </summary>
  public partial class ModelRepositoryForm : Form
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public ModelRepositoryForm()
    {
      try
      {
        InitializeComponent();

        // These assignments must follow InitializeComponent, which creates the controls and sets
        // designer default texts that would otherwise overwrite them.
        Icon = Utility.Current.ApplicationIcon;
        Text = DataContext.Current.Translations.fenladex_composition_model_repository_form;
        // Save and Cancel are both enabled only when modification is allowed.
        m_btnCancel.Enabled = m_btnSave.Enabled = IsModifyAllowed;
        m_btnSave.Text = DataContext.Current.Translations.fenladex_save_button;
        m_btnCancel.Text = DataContext.Current.Translations.fenladex_cancel_button;
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception, true);
      }
    }

    /// <summary>
    /// Selects model cache document to present.
    /// </summary>
    public void SetDataSource(ModelCache modelCache)
    {
      try
      {
        // The asserts run only in debug builds; in release a null cache or settings makes
        // SetVisibleControls throw, and its own handler catches that.
        System.Diagnostics.Debug.Assert(modelCache != null);
        System.Diagnostics.Debug.Assert(modelCache.Settings != null);
        m_modelCache = modelCache;

        SetVisibleControls();
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception, true);
      }
    }

    /// <summary>
    /// Performs presentation of model cache document.
    /// </summary>
    private void SetVisibleControls()
    {
      try
      {
        // This snapshot is the baseline OnClosing compares against. It is retaken after each
        // successful save, so closing right after a save does not prompt.
        m_xmlModelCacheBeforeEdit = m_modelCache.Settings.Serialize();

        m_txtEditor.Text = m_xmlModelCacheBeforeEdit;
        // When modification is not allowed, the editor stays read-only and the save/cancel panel
        // is hidden.
        m_txtEditor.ReadOnly = !IsModifyAllowed;
        m_pnlSaveCancel.Visible = IsModifyAllowed;
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception, true);
      }
    }

    /// <summary>
    /// Returns a clone of the original model cache document.
    /// </summary>
    private icn_database_v CloneModelCache(icn_database_v model_cache)
    {
      // Round-tripping through serialization yields a separate object with the same content.
      return icn_database_v.Deserialize(model_cache.Serialize());
    }

    private void OnClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        bool isValid = Validate();
        // The prompt below appears only when the editor text differs from the snapshot; identical
        // text closes without asking.
        bool isChanged = String.Equals(m_xmlModelCacheBeforeEdit, m_txtEditor.Text);

        if (!isChanged)
        {
          DialogResult result = MessageBox.Show(
                  DataContext.Current.Translations.fenladex_confirm_close_before_save_model,
                  Utility.Current.ApplicationName,
                  MessageBoxButtons.YesNoCancel,
                  MessageBoxIcon.Question,
                  MessageBoxDefaultButton.Button3
              );

          // Yes saves and keeps the form open if the save reports failure; No closes without
          // saving; Cancel, which is the default button, or any other result keeps the form open.
          switch (result)
          {
            case DialogResult.Yes:
              isValid = SaveDocument();
              if (!isValid)
              {
                e.Cancel = true;
              }
              break;
            case DialogResult.No:
              break;
            case DialogResult.Cancel:
            default:
              e.Cancel = true;
              break;
          }
        }
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception, true);
      }
    }

    /// <summary>
    /// Enables persisting custom product generation model cache document.
    /// </summary>
    private void OnSaveButtonClick(object sender, EventArgs e)
    {
      SaveDocument();
    }

    /// <summary>
    /// Performs saving custom product generation model cache document.
    /// </summary>
    /// <returns>Indicates processed status.</returns>
    private bool SaveDocument()
    {
      try
      {
        // The current settings are kept so they can be restored if a reload fails and the user
        // declines to continue.
        icn_database_v cloneModelCache = m_modelCache.Settings;

        // If the editor text cannot be parsed, this throws and the catch below handles it, so the
        // method returns false with nothing written.
        m_modelCache.Settings = icn_database_v.Deserialize(m_txtEditor.Text);
        Utility.Current.SaveRepository(m_modelCache.Document);

        // Reading the saved document back checks that what was written can be loaded again.
        bool isSuccess = Utility.Current.ReadRepository(m_modelCache.Document);

        if (isSuccess)
        {
          m_xmlModelCacheBeforeEdit = m_modelCache.Settings.Serialize();

          DialogResult dialogresult = MessageBox.Show(
                  DataContext.Current.Translations.fenladex_changes_saved,
                  CacheManager.Current.ApplicationName,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Information
              );

          SetVisibleControls();

          return true;
        }

        // After a failed reload the user is asked, with No as the default. No restores the
        // previous settings, saves again and returns true; Yes falls through to return false.
        isSuccess =
          MessageBox.Show(
                  DataContext.Current.Translations.fenladex_cannot_save_should_exit,
                  CacheManager.Current.ApplicationName,
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Error,
                  MessageBoxDefaultButton.Button2
              ) == DialogResult.Yes;

        if (!isSuccess)
        {
          m_modelCache.Settings = cloneModelCache;
          Utility.Current.SaveRepository(m_modelCache.Document);
          return true;
        }
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception, true);
      }

      // An exception also ends here, and a false result makes OnClosing keep the form open.
      return false;
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_pnlLayoutGrid = new System.Windows.Forms.TableLayoutPanel();
      this.m_txtEditor = new System.Windows.Forms.TextBox();
      this.m_pnlSaveCancel = new System.Windows.Forms.Panel();
      this.m_btnSave = new System.Windows.Forms.Button();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_pnlLayoutGrid.SuspendLayout();
      this.m_pnlSaveCancel.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_pnlLayoutGrid
      // 
      this.m_pnlLayoutGrid.ColumnCount = 1;
      this.m_pnlLayoutGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.m_pnlLayoutGrid.Controls.Add(this.m_txtEditor, 0, 0);
      this.m_pnlLayoutGrid.Controls.Add(this.m_pnlSaveCancel, 0, 1);
      this.m_pnlLayoutGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_pnlLayoutGrid.Location = new System.Drawing.Point(0, 0);
      this.m_pnlLayoutGrid.Margin = new System.Windows.Forms.Padding(0);
      this.m_pnlLayoutGrid.Name = "m_pnlLayoutGrid";
      this.m_pnlLayoutGrid.RowCount = 2;
      this.m_pnlLayoutGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.m_pnlLayoutGrid.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_pnlLayoutGrid.Size = new System.Drawing.Size(320, 320);
      this.m_pnlLayoutGrid.TabIndex = 3;
      // 
      // m_txtEditor
      // 
      this.m_txtEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_txtEditor.Location = new System.Drawing.Point(0, 0);
      this.m_txtEditor.Margin = new System.Windows.Forms.Padding(0);
      this.m_txtEditor.Multiline = true;
      this.m_txtEditor.Name = "m_txtEditor";
      this.m_txtEditor.ReadOnly = true;
      this.m_txtEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.m_txtEditor.Size = new System.Drawing.Size(320, 296);
      this.m_txtEditor.TabIndex = 0;
      // 
      // m_pnlSaveCancel
      // 
      this.m_pnlSaveCancel.Controls.Add(this.m_btnSave);
      this.m_pnlSaveCancel.Controls.Add(this.m_btnCancel);
      this.m_pnlSaveCancel.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pnlSaveCancel.Location = new System.Drawing.Point(0, 296);
      this.m_pnlSaveCancel.Margin = new System.Windows.Forms.Padding(0);
      this.m_pnlSaveCancel.MaximumSize = new System.Drawing.Size(44444, 44444);
      this.m_pnlSaveCancel.MinimumSize = new System.Drawing.Size(124, 24);
      this.m_pnlSaveCancel.Name = "m_pnlSaveCancel";
      this.m_pnlSaveCancel.Size = new System.Drawing.Size(320, 24);
      this.m_pnlSaveCancel.TabIndex = 1;
      // 
      // m_btnSave
      // 
      this.m_btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.m_btnSave.Location = new System.Drawing.Point(76, 0);
      this.m_btnSave.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.m_btnSave.Name = "m_btnSave";
      this.m_btnSave.Size = new System.Drawing.Size(75, 24);
      this.m_btnSave.TabIndex = 2;
      this.m_btnSave.Text = "&Save";
      this.m_btnSave.UseVisualStyleBackColor = true;
      this.m_btnSave.Click += this.OnSaveButtonClick;
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Location = new System.Drawing.Point(168, 0);
      this.m_btnCancel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Size = new System.Drawing.Size(75, 24);
      this.m_btnCancel.TabIndex = 1;
      this.m_btnCancel.Text = "&Cancel";
      this.m_btnCancel.UseVisualStyleBackColor = true;
      // 
      // ModelRepositoryForm
      // 
      this.AcceptButton = this.m_btnSave;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(320, 320);
      this.Controls.Add(this.m_pnlLayoutGrid);
      this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.Name = "ModelRepositoryForm";
      this.Text = "ModelRepositoryForm";
      this.FormClosing += this.OnClosing;
      this.m_pnlLayoutGrid.ResumeLayout(false);
      this.m_pnlLayoutGrid.PerformLayout();
      this.m_pnlSaveCancel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    #region Instance variables.

    /// <summary>
    /// The methods that read this assume SetDataSource has already set it.
    /// </summary>
    private ModelCache m_modelCache = null;

    private string m_xmlModelCacheBeforeEdit = null;

    private bool? m_isModifyAllowed = null;

    private System.Windows.Forms.TableLayoutPanel m_pnlLayoutGrid;
    private System.Windows.Forms.TextBox m_txtEditor;
    private System.Windows.Forms.Panel m_pnlSaveCancel;
    private System.Windows.Forms.Button m_btnSave;
    private System.Windows.Forms.Button m_btnCancel;

    #endregion

  }
}
