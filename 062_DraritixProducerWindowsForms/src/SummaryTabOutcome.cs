/*
 * Outcome of checking whether a summary tab may show. Granted is the first member, so a default
 * value reads as granted.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum SummaryTabOutcome
  {
    Granted,
    NoFunction,
    EditControlNotGranted,
    NotGranted,
    Condition,
    KeyFieldEmpty,
    NoRow,
    Error
  }
}
