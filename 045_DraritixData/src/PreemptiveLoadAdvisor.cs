namespace Draritix.Data;


/// <summary>
///   Who estimated a <see cref="PreemptiveLoadCandidate"/>, and with what authority.
/// </summary>
public enum PreemptiveLoadAdvisor
{
  /// <summary>
  ///   A heuristic computed by the driver from its own knowledge, such as the cost of
  ///   a readable metadata document.
  /// </summary>
  DriverDefault,

  /// <summary>
  ///   Figures supplied by an administrator, as may arrive with a VIR improvement batch.
  ///   Weak and advisory: a hint may only bias the driver's own choice of the scope level,
  ///   partition grain or condition, and never raise access to data the principal is not
  ///   already entitled to. When several uncorrelated hints could each be right, the one
  ///   stating the lower estimate is the safer choice.
  /// </summary>
  Hint,

  /// <summary>
  ///   Figures observed by the PSQL runtime itself from completed loads, agreed by
  ///   several executions: how often the same result is asked for and how long
  ///   rebuilding it takes. Strongest — the driver's heuristic is overruled when
  ///   measurement agrees.
  /// </summary>
  Journal
}
