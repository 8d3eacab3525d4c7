/*
 * Builds a fixed dialog in code: a target box, a point-in-time picker and one check box for each
 * entry of IncludeFlags, all stacked top-down, with every box checked at the start. SetDataSource
 * supplies the source application and retitles the dialog. It must run before OK, because
 * OkButton_Click reads source.apn_code. OK gathers every box into a dictionary keyed by procedure
 * parameter. It passes that dictionary, the source code, the typed target and the picked time to
 * the repository's CopyApplication. Only when that call returns does the dialog get the OK result;
 * an error is reported and leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Copies an application's repository to another application (written from its callers, the Studio and the
  /// application details): the target application, the point in time of the source (now when left empty) and the
  /// kinds of objects copied. OK copies through the repository's procedure and closes the dialog.
  /// </summary>
  public class ApplicationCopyForm : AdvancedForm
  {
    /// <summary>
    /// The kinds of objects that can be copied: the procedure's parameter and its label.
    /// </summary>
    private static readonly (string Parameter, Func<Draritix.Producer.Data.Translations, string> Label)[] IncludeFlags =
    {
      ("p_incl_apn", t => t.fenladex_application),
      ("p_incl_tbe", t => t.fenladex_tables),
      ("p_incl_tcn", t => t.fenladex_table_columns),
      ("p_incl_idx", t => t.fenladex_indexes),
      ("p_incl_icn", t => t.fenladex_index_columns),
      ("p_incl_rct", t => t.fenladex_ref_constraints),
      ("p_incl_are", t => t.fenladex_attribute_rules),
      ("p_incl_viw_sc", t => t.fenladex_views + " (sc)"),
      ("p_incl_viw_hc", t => t.fenladex_views + " (hc)"),
      ("p_incl_vet", t => t.fenladex_view_elements),
      ("p_incl_vcn", t => t.fenladex_view_columns),
      ("p_incl_dst", t => "dst"),
      ("p_incl_dmg", t => "dmg"),
      ("p_incl_drw", t => "drw"),
      ("p_incl_mde", t => t.fenladex_modules),
      ("p_incl_mpr", t => t.fenladex_module_parameters),
      ("p_incl_mve", t => t.fenladex_module_view_usages),
      ("p_incl_tln", t => t.fenladex_translations),
      ("p_incl_spe", t => "spe"),
      ("p_incl_cde", t => t.fenladex_codes),
      ("p_incl_cve", t => t.fenladex_code_values),
      ("p_incl_gsy", t => t.fenladex_glossaries),
      ("p_incl_gtm", t => t.fenladex_glossary_terms),
      ("p_incl_aur", t => t.fenladex_application_users),
      ("p_incl_ale", t => t.fenladex_application_languages),
    };

    /// <summary>
    /// Holds the target application's code as typed; it is passed to the copy as it stands, with no
    /// lookup or check here.
    /// </summary>
    private readonly TextBox targetTextBox = new TextBox { Width = 200 };

    private readonly NullableDateTimePicker pointInTimePicker = AuditForm.CreateDateTimeControl();

    /// <summary>
    /// Maps each procedure parameter of IncludeFlags to its check box. The constructor fills it and
    /// OK reads it, so every parameter in IncludeFlags must be distinct: Add throws on a duplicate
    /// key and would fail the constructor.
    /// </summary>
    private readonly Dictionary<string, CheckBox> includeCheckBoxes = new Dictionary<string, CheckBox>();

    private FenladexApplicationsVEntity source;

    public ApplicationCopyForm()
    {
      Draritix.Producer.Data.Translations translations = DataContext.Current.Translations;

      Text = translations.fenladex_copy;
      AccessibleName = Text;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;

      var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };

      layout.Controls.Add(new Label { Text = translations.fenladex_application, AutoSize = true });
      layout.Controls.Add(targetTextBox);
      layout.Controls.Add(new Label { Text = translations.fenladex_point_in_time, AutoSize = true });
      layout.Controls.Add(pointInTimePicker);

      // Three columns take the 25 boxes in order, row by row, giving 8 full rows and a ninth row
      // that holds only the last box.
      var flags = new TableLayoutPanel { ColumnCount = 3, AutoSize = true };

      foreach (var includeFlag in IncludeFlags)
      {
        // Labels come from the translations at construction, or from fixed texts for the flags
        // that have no translation. Every box starts checked, so by default every flag is passed
        // as true.
        var checkBox = new CheckBox { Text = includeFlag.Label(translations), Checked = true, AutoSize = true };
        includeCheckBoxes.Add(includeFlag.Parameter, checkBox);
        flags.Controls.Add(checkBox);
      }

      layout.Controls.Add(flags);

      var okButton = new Button { Text = translations.fenladex_ok };
      // Cancel closes the dialog through its DialogResult alone. OK has none, so the dialog only
      // closes when its handler sets the result after the copy succeeds.
      var cancelButton = new Button { Text = translations.fenladex_cancel, DialogResult = DialogResult.Cancel };
      okButton.Click += OkButton_Click;

      var buttons = new FlowLayoutPanel { AutoSize = true };
      buttons.Controls.Add(okButton);
      buttons.Controls.Add(cancelButton);
      layout.Controls.Add(buttons);

      Controls.Add(layout);
      AcceptButton = okButton;
      CancelButton = cancelButton;
    }

    public ApplicationCopyForm(GlobalState owner, ExecutionOptions executionOptions)
      : this()
    {
    }

    /// <summary>
    /// The application to copy.
    /// </summary>
    public void SetDataSource(object application)
    {
      // The cast throws for any object that is not an application entity. The title becomes the
      // copy text, a space and the application's code.
      source = (FenladexApplicationsVEntity)application;
      Text = DataContext.Current.Translations.fenladex_copy + " " + source.apn_code;
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Every box is passed, checked or not, so the procedure receives all 25 flags, each true
        // or false.
        var includeFlags = new Dictionary<string, bool>();

        foreach (KeyValuePair<string, CheckBox> includeCheckBox in includeCheckBoxes)
        {
          includeFlags.Add(includeCheckBox.Key, includeCheckBox.Value.Checked);
        }

        DataContext.Current.ActionProcedures.CopyApplication(source.apn_code, targetTextBox.Text, pointInTimePicker.Value, includeFlags);

        // Set only after the copy returns, which closes a modally shown dialog with OK. On an
        // error this line is skipped and the dialog stays open for another try.
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }
  }
}
