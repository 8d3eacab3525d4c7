/*
 * Defines three summary states numbered 0 to 2; All is the zero default.
 */
namespace Draritix.Producer.Data
{
    public enum DiscretionSummaryState
    {
        All=0,
        Some,
        Lock
    }
}
