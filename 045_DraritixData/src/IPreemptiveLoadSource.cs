namespace Draritix.Data;


/// <summary>
///   Driver capability: providing preemptive-load candidates.
/// </summary>
public interface IPreemptiveLoadSource
{
  /// <summary>
  ///   Gets the preemptive-load candidates owned by this driver. In very rare cases
  ///   listing candidates makes a bounded, non-source network call; this method
  ///   must never fetch arbitrary source data.
  /// </summary>
  IEnumerable<PreemptiveLoadCandidate>
    GetPreemptiveLoadCandidates(GlobalState        owner,
                                ExecutionOptions   executionOptions,
                                SqlExecutionStep   sqlExecutionStep);
}
