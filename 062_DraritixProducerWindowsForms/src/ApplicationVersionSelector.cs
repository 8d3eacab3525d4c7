/*
 * Builds a fixed dialog in code with two numbered rows, each an application drop-down and a
 * point-in-time picker. Both lists are filled at construction from one query of all applications
 * sorted by code. Compare passes the two selected applications and their times to
 * UtilityBase.ShowContentDifferences and leaves the dialog open, so several pairs can be compared
 * in turn. When either side has no selection, Compare does nothing. Cancel closes the dialog, and
 * errors from the comparison go to the unexpected-error handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Selects two applications, each as it stood at a point in time (now when left empty), and shows the differences
  /// of their contents (written from the Studio, which opens it to compare applications).
  /// </summary>
  public class ApplicationVersionSelector : AdvancedForm
  {
    /// <summary>
    /// DropDownList lets the user pick only a listed application, never type one.
    /// </summary>
    private readonly ComboBox leftApplication = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };

    private readonly ComboBox rightApplication = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };

    private readonly NullableDateTimePicker leftPointInTime = AuditForm.CreateDateTimeControl();

    private readonly NullableDateTimePicker rightPointInTime = AuditForm.CreateDateTimeControl();

    public ApplicationVersionSelector()
    {
      Draritix.Producer.Data.Translations translations = DataContext.Current.Translations;

      Text = translations.fenladex_compare;
      AccessibleName = Text;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;

      // With no other condition on the filter, every application is fetched, in code order, each
      // time the dialog is created.
      var filter = new FilterObject();
      filter.AddSort(FenladexApplicationsVFields.Current.apn_code);

      foreach (FenladexApplicationsVEntity application in DataContext.Current.FenladexApplicationsVFactory.FetchMulti(filter))
      {
        // Each list gets its own wrapper around the same entity. Nothing stops the same
        // application being picked on both sides, for example to compare it at two points in time.
        leftApplication.Items.Add(new ApplicationItem(application));
        rightApplication.Items.Add(new ApplicationItem(application));
      }

      // Three columns fill row by row: a header row with a blank corner, then rows 1 and 2, then
      // the two buttons in the first two cells of a fourth row.
      var layout = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
      layout.Controls.Add(new Label { AutoSize = true });
      layout.Controls.Add(new Label { Text = translations.fenladex_application, AutoSize = true });
      layout.Controls.Add(new Label { Text = translations.fenladex_point_in_time, AutoSize = true });
      layout.Controls.Add(new Label { Text = "1", AutoSize = true });
      layout.Controls.Add(leftApplication);
      layout.Controls.Add(leftPointInTime);
      layout.Controls.Add(new Label { Text = "2", AutoSize = true });
      layout.Controls.Add(rightApplication);
      layout.Controls.Add(rightPointInTime);

      var compareButton = new Button { Text = translations.fenladex_compare };
      var cancelButton = new Button { Text = translations.fenladex_cancel, DialogResult = DialogResult.Cancel };
      compareButton.Click += CompareButton_Click;
      // Close is called as well as setting the Cancel result, so the button also closes the form
      // when it is not shown modally.
      cancelButton.Click += (sender, e) => Close();
      layout.Controls.Add(compareButton);
      layout.Controls.Add(cancelButton);

      Controls.Add(layout);
      AcceptButton = compareButton;
      CancelButton = cancelButton;
    }

    private void CompareButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Both selections are required; if either is missing, the click does nothing and shows no
        // message.
        if (leftApplication.SelectedItem is ApplicationItem left && rightApplication.SelectedItem is ApplicationItem right)
        {
          UtilityBase.Current.ShowContentDifferences(
            left: left.Application,
            leftdate: leftPointInTime.Value,
            right: right.Application,
            rightdate: rightPointInTime.Value,
            nodeName: DataContext.Current.Translations.fenladex_applications);
        }
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// An application in the lists, shown by its label.
    /// </summary>
    private sealed class ApplicationItem
    {
      public ApplicationItem(FenladexApplicationsVEntity application)
      {
        Application = application;
      }

      public FenladexApplicationsVEntity Application { get; }

      /// <summary>
      /// Falls back to the code only when the label is null, so an empty label shows as an empty
      /// entry.
      /// </summary>
      public override string ToString() => Application.apn_label ?? Application.apn_code;
    }
  }
}
