namespace Draritix.Data;


/// <summary>
/// The life cycle of a preemptive load, from being offered to an end state.
/// </summary>
public enum PreemptiveLoadState
{
  Offered,

  Scheduled,

  Running,

  Paused,

  /// <summary>
  ///   Waiting because a protected common query needs the account capacity the load consumes.
  ///   It reschedules itself on its own when the throttle clears; there is no resume moment, and
  ///   the reason is the advisory <c>WhyWaiting</c>, not a decision record.
  /// </summary>
  Deferred,

  Done,

  /// <summary>Dropped by the serving side itself.</summary>
  Dropped,

  /// <summary>
  /// The end state when the load is given up, unlike Dropped, where the serving side gives it up.
  /// </summary>
  Abandoned
}
