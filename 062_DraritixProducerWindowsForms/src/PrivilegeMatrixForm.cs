/*
 * Opens a centred, size-capped window around a PrivilegeMatrixControl and ties its document
 * lifecycle to the form. Loading activates the control, and closing goes ahead only when the
 * control agrees to deactivate.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

public class PrivilegeMatrixForm : AdvancedForm
{
    private readonly PrivilegeMatrixControl _documentControl;

    public PrivilegeMatrixForm(GlobalState parentGlobalState, ExecutionOptions executionOptions, Func<System.Windows.Controls.UserControl> matrixFactory, string guiAction, string title)
        : base(parentGlobalState, executionOptions)
    {
        // Client size is capped at 1600 by 900, or the working area if smaller: a 1366 by 768 area
        // gives a 1366 by 768 client. The outer size then includes the frame, so Math.Max pins an
        // oversized window to the left and top edges instead of off screen.
        var workingArea = Screen.PrimaryScreen?.WorkingArea ?? new System.Drawing.Rectangle(0, 0, 1280, 800);
        StartPosition = FormStartPosition.Manual;
        ClientSize    = new System.Drawing.Size(
            Math.Min(1600, workingArea.Width),
            Math.Min(900,  workingArea.Height));
        Location = new System.Drawing.Point(
            workingArea.Left + Math.Max(0, (workingArea.Width  - Width)  / 2),
            workingArea.Top  + Math.Max(0, (workingArea.Height - Height) / 2));
        MinimumSize          = new System.Drawing.Size(800, 500);
        Text                 = title + " - " + HostAppearance.GetProductName();
        AccessibleName       = title;
        HostAppearance.ApplyIcon(this, parentGlobalState);

        _documentControl = new PrivilegeMatrixControl(matrixFactory, guiAction);
        _documentControl.Dock = System.Windows.Forms.DockStyle.Fill;

        Controls.Add(_documentControl);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        _documentControl.Activate();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // A false result cancels the close and skips the base handler.
        if (!_documentControl.Deactivate())
        {
            // The document control did not allow the form to close.
            // 
            e.Cancel = true;
            return;
        }

        base.OnFormClosing(e);
    }
}
