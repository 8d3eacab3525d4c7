using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The findings of the quality check of an application's translations in one language (written from the translation
  /// workbench, which shows it): a row a finding, coloured by its severity, with how many translations were checked
  /// in how long. Opening a row asks the workbench to go to the text of its resource code.
  /// </summary>
  public class QualityFindingsForm : AdvancedForm
  {
    private readonly ListView _findingsList;

    public QualityFindingsForm(
      GlobalState parentGlobalState,
      ExecutionOptions executionOptions,
      string applicationCode,
      string languageCode,
      IReadOnlyList<TranslationQualityFinding> findings,
      int checkedCount,
      TimeSpan elapsed)
      : base(parentGlobalState, executionOptions)
    {
      Text = DataContext.Current.Translations.fenladex_tlw_check_quality + " - " + applicationCode + " " + languageCode;
      AccessibleName = Text;
      ClientSize = new Size(900, 500);

      _findingsList = new ListView
      {
        Dock = DockStyle.Fill,
        View = View.Details,
        FullRowSelect = true,
        MultiSelect = false,
      };
      _findingsList.Columns.Add(nameof(TranslationQualityCheck.Code), 80);
      _findingsList.Columns.Add(nameof(TranslationQualityFinding.ResourceCode), 250);
      _findingsList.Columns.Add(nameof(TranslationQualityFinding.Detail), 550);

      foreach (TranslationQualityFinding finding in findings)
      {
        var item = new ListViewItem(new[] { finding.Check.Code, finding.ResourceCode, finding.Detail }) { Tag = finding };

        if (finding.Check.Severity == TranslationQualityCheckSeverity.Error)
        {
          item.ForeColor = ErrorColour;
        }
        else if (finding.Check.Severity == TranslationQualityCheckSeverity.Warning)
        {
          item.ForeColor = WarningColour;
        }

        _findingsList.Items.Add(item);
      }

      _findingsList.ItemActivate += (sender, e) => RequestCorrection();

      var summary = new StatusStrip();
      summary.Items.Add(StringifyFormat.FormatSafe("{0:N0} / {1:N0} ({2:N1} s)", findings.Count, checkedCount, elapsed.TotalSeconds));

      Controls.Add(_findingsList);
      Controls.Add(summary);
    }

    /// <summary>
    /// The colour of the findings that are errors.
    /// </summary>
    public static Color ErrorColour => AppTheme.ErrorText;

    /// <summary>
    /// The colour of the findings that are warnings.
    /// </summary>
    public static Color WarningColour => AppTheme.IsDark ? Color.Orange : Color.DarkOrange;

    /// <summary>
    /// The resource code of the finding last opened, whose text is to be corrected.
    /// </summary>
    public string RequestedResourceCode { get; private set; }

    /// <summary>
    /// Raised when a finding is opened: its text is to be corrected.
    /// </summary>
    public event EventHandler CorrectionRequested;

    private void RequestCorrection()
    {
      if (_findingsList.SelectedItems.Count == 0)
      {
        return;
      }

      RequestedResourceCode = ((TranslationQualityFinding)_findingsList.SelectedItems[0].Tag).ResourceCode;
      CorrectionRequested?.Invoke(this, EventArgs.Empty);
    }
  }
}
