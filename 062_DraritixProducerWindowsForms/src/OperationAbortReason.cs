/*
 * Why an operation stopped. None is 0, which means no abort, and it is the default.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum OperationAbortReason
  {
    None = 0,
    EscapePressed = 1,
    StopRequested = 2,
    CallerRequested = 3
  }
}
