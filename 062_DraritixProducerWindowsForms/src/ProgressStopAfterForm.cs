/*
 * A fixed-size modal prompt for a row count. It starts from the caller's count, and once it is
 * closed the count can be read through RowCount. The theme is applied in two steps: the dark
 * caption and background once the window handle exists, then every control when the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The small prompt of the graphical progress view asking for the number of rows a statement
/// shall finish with.
/// </summary>
public sealed class ProgressStopAfterForm : Form
{
    /// <summary>
    /// The only control read after the dialog closes; RowCount turns its decimal value into a long.
    /// </summary>
    private readonly NumericUpDown _numRows;

    public ProgressStopAfterForm(GlobalState owner, ExecutionOptions executionOptions, long rowCount)
    {
        var t = DataContext.Current.Translations;

        Text = t.fenladex_querytool_progress_stop_after_title;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;

        ClientSize = new Size(520, 160);

        var lblWhat = new Label
        {
            Text = t.fenladex_querytool_progress_stop_after_prompt,
            Location = new Point(12, 12),
            Size = new Size(496, 56)
        };

        var lblRows = new Label
        {
            Text = t.fenladex_querytool_progress_stop_after_rows,
            Location = new Point(12, 80),
            Size = new Size(100, 20)
        };

        // Minimum 0 pairs with RowCount, which turns 0 into -1, meaning no count was entered; a
        // rowCount of 0 or below therefore opens as 0.
        _numRows = new NumericUpDown
        {
            Location = new Point(120, 78),
            Size = new Size(120, 20),
            Minimum = 0,
            Maximum = 1000000000,
            ThousandsSeparator = true,
            Value = rowCount > 0 ? rowCount : 0
        };

        var btnOk = new Button
        {
            Text = t.fenladex_ok,
            DialogResult = DialogResult.OK,
            Location = new Point(352, 120),
            Size = new Size(75, 25)
        };

        var btnCancel = new Button
        {
            Text = t.fenladex_cancel,
            DialogResult = DialogResult.Cancel,
            Location = new Point(433, 120),
            Size = new Size(75, 25)
        };

        Controls.Add(lblWhat);
        Controls.Add(lblRows);
        Controls.Add(_numRows);
        Controls.Add(btnOk);
        Controls.Add(btnCancel);

        // Enter and Escape close the dialog with the DialogResult set on each button.
        AcceptButton = btnOk;
        CancelButton = btnCancel;

        // The spinner gets the same accessible name as the label beside it.
        AutomationNaming.SetName(_numRows, t.fenladex_querytool_progress_stop_after_rows, AccessibleRole.Default);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        // The caption needs a window handle, so this cannot run in the constructor.
        WindowsUIHelper.ApplyDarkCaption(Handle);

        if (AppTheme.IsDark)
            BackColor = AppTheme.ControlBackground;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Runs after base.OnLoad, when every control added in the constructor is in the tree.
        WindowsUIHelper.ApplyThemeToControlTree(this);
    }

    /// <summary>The rows to finish with, or <c>-1</c> if none was entered.</summary>
    public long RowCount => _numRows.Value > 0 ? (long)_numRows.Value : -1;
}
