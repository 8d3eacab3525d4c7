using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Editor showing a list of changed fields.
  /// </summary>
  public class ChangedFieldListEdit : EditorBase
  {
    private ChangedFieldList changedFieldList1;

    /// <summary>
    /// Constructor; initializes the editor.
    /// </summary>
    public ChangedFieldListEdit()
    {
      try
      {
        InitializeComponent();
      }
      catch (System.Exception e)
      {
        // Constructor failures are reported with the class-level state, because no owner is known
        // yet.
        Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e, false);
      }
    }

    /// <summary>
    /// Sets the data source for the editable values
    /// </summary>
    /// <param name="owner">Global State</param>
    /// <param name="executionOptions">Execution Options</param>
    /// <param name="settings">Repository in which the database is defined.</param>
    /// <param name="changedFields">List of changed fields to view.</param>
    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, List<iea_changed_fields_v> changedFields)
    {
      try
      {
        // The list receives the caller's collection as given; this editor keeps no reference to
        // it.
        changedFieldList1.SetDataSource(owner, executionOptions, settings, changedFields);
      }
      catch (System.Exception e)
      {
        Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false);
      }
    }

    /// <summary>
    /// Initializes the document manager.
    /// </summary>
    /// <param name="documentManager">Document manager.</param>
    public override void Initialize(IDocumentManager documentManager)
    {
      try
      {
        base.Initialize(documentManager);

        // The base call must run first: it stores the manager in the field that is handed on to
        // the list.
        changedFieldList1.Initialize(this.documentManager);
      }
      catch (System.Exception e)
      {
        // Exceptions are reported and not rethrown, so the caller cannot tell that initialization
        // failed.
        Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e, false);
      }
    }

    /// <summary>
    /// Activates the editor.
    /// </summary>
    public override void Activate()
    {
      try
      {
        base.Activate();

        // The list is activated after the base editor, so any base activation work precedes it.
        changedFieldList1.Activate();
      }
      catch (System.Exception e)
      {
        Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e, false);
      }
    }

    /// <summary>
    /// Builds the layout of the editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.changedFieldList1 = new ChangedFieldList();
      this.SuspendLayout();
      //
      // changedFieldList1
      //
      this.changedFieldList1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.changedFieldList1.Location = new System.Drawing.Point(0, 0);
      this.changedFieldList1.Name = "changedFieldList1";
      this.changedFieldList1.Size = new System.Drawing.Size(700, 650);
      this.changedFieldList1.TabIndex = 0;
      //
      // ChangedFieldListEdit
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.changedFieldList1);
      this.Name = "ChangedFieldListEdit";
      this.Size = new System.Drawing.Size(700, 650);
      this.ResumeLayout(false);
    }
  }
}
