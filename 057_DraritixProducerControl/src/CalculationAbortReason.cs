/*
 * Names the reasons a calculation can stop early, with None as zero.
 */
namespace Draritix.Producer.Control
{
    public enum CalculationAbortReason
    {
        None = 0,
        EscapePressed = 1,
        StopRequested = 2,
        TimeBudgetExceeded = 3,
        SynchronizationCancelled = 4,
    }
}
