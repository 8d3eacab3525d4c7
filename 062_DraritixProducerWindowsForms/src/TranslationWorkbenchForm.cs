using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Hosts the translation workbench as a secondary, non-modal window that can be
  /// sized, maximized and moved freely.
  ///
  /// On closing, the layout is persisted first and then a pending change is asked about.
  /// </summary>
  public class TranslationWorkbenchForm : AdvancedForm
  {
    private readonly TranslationWorkbenchControl _workbench;

    public TranslationWorkbenchForm(
      GlobalState parentGlobalState,
      ExecutionOptions executionOptions,
      ITranslationWorkbenchRowSource source,
      TranslationWorkbenchFilter filter,
      bool isReadOnly = false)
      : base(parentGlobalState, executionOptions)
    {
      // Escape does not close the window, so unsaved edits are not lost by accident.
      DisableEscapeKey = true;

      // Uses a 1280 x 800 area when no primary screen is reported.
      Rectangle workingArea = Screen.PrimaryScreen?.WorkingArea ?? new Rectangle(0, 0, 1280, 800);

      // At most 1920 x 1080, centred on the working area of the primary screen.
      StartPosition = FormStartPosition.Manual;
      ClientSize = new Size(
        Math.Min(1920, workingArea.Width),
        Math.Min(1080, workingArea.Height));
      // Centres the window by its outer size. Max(0, ...) keeps it from starting left of or above
      // the working area. Example: a 2560 width with a 1920 client width puts it about 320 pixels
      // in, less half the border.
      Location = new Point(
        workingArea.Left + Math.Max(0, (workingArea.Width - Width) / 2),
        workingArea.Top + Math.Max(0, (workingArea.Height - Height) / 2));

      // Applied after the first size, so on a screen smaller than 1024 x 700 the window becomes
      // larger than the working area.
      MinimumSize = new Size(1024, 700);

      var translations = DataContext.Current.Translations;
      string caption = StringifyFormat.FormatSafe(
        translations.fenladex_tlw_title_par1,
        isReadOnly
          ? filter.ApplicationCode + " " + translations.fenladex_tlw_read_only
          : filter.ApplicationCode) + " - " + HostAppearance.GetProductName();

      Text = caption;
      AccessibleName = caption;

      HostAppearance.ApplyIcon(this, parentGlobalState);

      _workbench = new TranslationWorkbenchControl(source, filter, isReadOnly);
      Controls.Add(_workbench);
    }

    /// <summary>
    /// The menu caption; routed through the translations, so the application
    /// language applies.
    /// </summary>
    public static string MenuCaption(GlobalState owner, ExecutionOptions executionOptions)
    {
      string translated = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_translation_workbench}");

      // If the resource is not resolved, the raw "{res:" placeholder is shown as an English
      // caption instead.
      return (translated.Contains("{res:") ? "Translation Workbench" : translated) + "...";
    }

    /// <summary>
    /// Opens the secondary workbench of the Studio this menu lives in.
    /// </summary>
    public static void OpenFor(
      Control from,
      GlobalState owner,
      ExecutionOptions executionOptions,
      string applicationCode)
    {
      // Searches upward from the parent for the hosting Studio. If none is found, nothing opens.
      for (Control current = from.Parent; current != null; current = current.Parent)
      {
        if (current is Studio studio)
        {
          studio.ApplicationDevelopTranslationWorkbench(owner, executionOptions, applicationCode);
          return;
        }
      }
    }

    public TranslationWorkbenchControl Workbench => _workbench;

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Loads the data only after the window is visible, not in the constructor.
      _workbench.Open();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // The layout is saved even when closing is cancelled later.
      _workbench.SaveLayout();

      // The pending-change prompt is skipped when an earlier handler has already cancelled, so the
      // user is not asked for nothing.
      if (!e.Cancel && !_workbench.CanClose(e.CloseReason))
      {
        e.Cancel = true;
      }

      base.OnFormClosing(e);
    }
  }
}
