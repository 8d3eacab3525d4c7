using System.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// The ribbon's members that its handlers and start name and no file of the add-in declares, written from them: the
  /// owner and options its handlers trace and report with, and the token that cancels the ribbon's start when the add-in
  /// shuts down.
  /// </summary>
  public partial class ActionsRibbon
  {
    private static readonly GlobalState owner = GlobalState.ForAuto("ActionsRibbon", "owner");
    private static readonly ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "executionOptions");

    /// <summary>
    /// Cancelled when the add-in shuts down, so that the ribbon's start in the background stops.
    /// </summary>
    public static CancellationTokenSource StartupCancellationToken { get; } = new CancellationTokenSource();

    /// <summary>
    /// Hooks the ribbon's handlers of the host's events (the workbooks' activation, saving and closing, the sheets'
    /// activation, changes, selection and double clicks) to the host application, as the ribbon's start asks it on
    /// the host's UI thread.
    /// </summary>
    private void HookupEvents()
    {
      var application = Globals.ThisAddIn.Application;

      application.WorkbookActivate += Application_WorkbookActivate;
      application.WorkbookDeactivate += Application_WorkbookDeactivate;
      application.WorkbookBeforeSave += Application_WorkbookBeforeSave;
      application.WorkbookBeforeClose += Application_WorkbookBeforeClose;
      application.SheetActivate += Application_SheetActivate;
      application.SheetChange += Application_SheetChange;
      application.SheetSelectionChange += Application_SheetSelectionChange;
      application.SheetBeforeDoubleClick += Application_SheetBeforeDoubleClick;
    }
  }
}

namespace Draritix.Producer.Control
{
  /// <summary>
  /// The message codes that the ribbon's start traces with, named as the codes themselves (declared in no file of the
  /// add-in).
  /// </summary>
  internal static class CbsIdDraritix
  {
    public const string itgenacm008 = "itgenacm008";
    public const string itgenacm051 = "itgenacm051";
    public const string itgencrn001 = "itgencrn001";
    public const string itgencrn002 = "itgencrn002";
    public const string itgencrn003 = "itgencrn003";
    public const string itgencrn004 = "itgencrn004";
  }
}

namespace Draritix.Producer.Control
{
  /// <summary>
  /// FormulaMenuItem's members that the ribbon calls and that no file of the add-in declares, written from their caller.
  /// </summary>
  internal static class FormulaMenuItemWritten
  {
    /// <summary>
    /// What the ribbon asks of each array formula item without a label when it builds the formulas' menu, in parallel;
    /// no file says what it writes to the sheet, so nothing is written and the trace says so.
    /// </summary>
    public static void WriteGoldExcelFormulasToSheetBlocking(this FormulaMenuItem formulaMenuItem, Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "The formulas of a menu item are not written to the sheet: no file of the add-in says what they are.", "itgencrn100", loggingLevel: Draritix.Basics.LoggingLevel.Warning);
    }
  }
}
