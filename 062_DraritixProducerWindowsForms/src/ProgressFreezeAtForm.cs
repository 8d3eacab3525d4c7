using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations;


namespace Draritix.Producer.Windows.Forms;
/// <summary>
/// Simple dialog for naming the column and value to freeze on.
/// </summary>
public sealed class ProgressFreezeAtForm : Form
{
  private readonly NumericUpDown numericUpDownColumn;
  private readonly TextBox textBoxValue;

  /// <summary>
  /// Constructor accepting the column number (of a freeze) and its value.
  /// </summary>
  public ProgressFreezeAtForm(GlobalState owner, ExecutionOptions executionOptions, int? columnNumber, string value)
  {
    Translations translations = DataContext.Current.Translations;
    Text = translations.fenladex_querytool_progress_freeze_at_title;
    FormBorderStyle = FormBorderStyle.FixedDialog;
    StartPosition = FormStartPosition.CenterParent;
    MinimizeBox = false;
    MaximizeBox = false;
    ShowInTaskbar = false;
    ClientSize = new System.Drawing.Size(520, 190);
    System.Windows.Forms.Label labelPrompt = new() { Text = translations.fenladex_querytool_progress_freeze_at_prompt, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(496, 56) };
    System.Windows.Forms.Label labelColumn = new() { Text = translations.fenladex_querytool_progress_freeze_at_column, Location = new System.Drawing.Point(12, 80), Size = new System.Drawing.Size(100, 20) };
    // The shown column number is one-based; a stored zero-based column 3 shows as 4, and no column
    // shows as 1.
    numericUpDownColumn = new System.Windows.Forms.NumericUpDown { Location = new System.Drawing.Point(120, 78), Size = new System.Drawing.Size(80, 20), Minimum = 1, Maximum = 4096, Value = Math.Max(1, (columnNumber ?? 0) + 1) };
    System.Windows.Forms.Label labelValue = new() { Text = translations.fenladex_querytool_progress_freeze_at_value, Location = new System.Drawing.Point(12, 112), Size = new System.Drawing.Size(100, 20) };
    textBoxValue = new System.Windows.Forms.TextBox { Location = new System.Drawing.Point(120, 110), Size = new System.Drawing.Size(388, 20), Text = value ?? string.Empty };
    Button buttonOk = new() { Text = translations.fenladex_ok, DialogResult = DialogResult.OK, Location = new System.Drawing.Point(352, 150), Size = new System.Drawing.Size(75, 25) };
    Button buttonCancel = new() { Text = translations.fenladex_cancel, DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(433, 150), Size = new System.Drawing.Size(75, 25) };
    Controls.Add(labelPrompt);
    Controls.Add(labelColumn);
    Controls.Add(numericUpDownColumn);
    Controls.Add(labelValue);
    Controls.Add(textBoxValue);
    Controls.Add(buttonOk);
    Controls.Add(buttonCancel);
    // Enter confirms and Escape cancels through the buttons' dialog results.
    AcceptButton = buttonOk;
    CancelButton = buttonCancel;
    // Accessible names of the input controls.
    AutomationNaming.SetName(numericUpDownColumn, translations.fenladex_querytool_progress_freeze_at_column);
    AutomationNaming.SetName(textBoxValue, translations.fenladex_querytool_progress_freeze_at_value);
  }

  /// <summary>
  /// Applies the utility-theme title bar immediately after creation.
  /// </summary>
  protected override void OnHandleCreated(EventArgs e)
  {
    base.OnHandleCreated(e);
    // The title bar theme needs a window handle, so it is applied only once the handle exists.
    WindowsUIHelper.ApplyDarkCaption(Handle);

    if (AppTheme.IsDark)
    {
      BackColor = AppTheme.ControlBackground;
    }
  }

  /// <summary>
  /// Applies the utility-wide theme to every nested control.
  /// </summary>
  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);
    // Theming runs on load, after all child controls have been added.
    WindowsUIHelper.ApplyThemeToControlTree(this);
  }

  /// <summary>
  /// The zero-based column number to freeze on, or null if no value was given.
  /// </summary>
  public int? ColumnNumber
  {
    get
    {
      // The column is tied to the value: with an empty text box no column is reported, whatever
      // the spinner shows.
      return Value != null ? ((int)numericUpDownColumn.Value - 1) : null;
    }
  }

  /// <summary>
  /// The column value to freeze on.
  /// </summary>
  public string Value
  {
    get
    {
      // An empty text means no freeze value, returned as null rather than an empty string.
      return textBoxValue.Text.Length > 0 ? textBoxValue.Text : null;
    }
  }
}
