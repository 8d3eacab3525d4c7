using System.Threading;
using Draritix.Basics;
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
  }
}
