using Draritix.Basics;

using System;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Rate limiter information in terms of usage and limits.
/// </summary>
public class RateLimiterInformation
{
  /// <summary>
  /// Constructs a rate limit information.
  /// </summary>
  /// <param name="owner">Database connection to user as 'owner'.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="name">Name of the rate limiter.</param>
  /// <param name="actionsLimit">Limit of total actions.</param>
  /// <param name="actionsExecuted">Executes actions.</param>
  /// <param name="lifetimeSecFromUtc">Remaining lifetime in seconds, since the basis of the measurement, ÙTC cut-off, for rate limiters non-quantitatively based on time only.</param>
  /// <param name="simulationRatio">Simulate the actual number of actions by this ratio of [0, 1[, the lower the stricter.</param>
  /// <param name="messageCode">Code for the text about the rate limiter.</param>
  /// <param name="messageTemplate">Template for the text about the rate limiter.</param>
  /// <param name="kindRequest">The type of the request.</param>
  public RateLimiterInformation(GlobalState owner, ExecutionOptions executionOptions, string name, long? actionsLimit, long? actionsExecuted, int lifetimeSecFromUtc, decimal? simulationRatio, string messageCode, string messageTemplate, string kindRequest)
  {
    Name = name;
    // A null limit or executed count makes RemainingActions null and both Exceeds checks false,
    // because lifted comparisons with null yield false. So an unset limit never reports as
    // exceeded.
    ActionsLimit = actionsLimit;
    ActionsExecuted = actionsExecuted;
    // A null ratio counts as 1, so executed actions are taken at face value. For example, 100
    // executed with a ratio of 0.5 counts as 50 against the limit.
    SimulationRatio = simulationRatio;
    // Kept as given. It is compared against seconds elapsed since UTC midnight, not against a
    // duration from now.
    LifetimeSecFromUtc = lifetimeSecFromUtc;
    MessageCode = messageCode;
    MessageTemplate = messageTemplate;
    KindRequest = kindRequest;
  }

  /// <summary>
  /// Name of the rate limiter.
  /// </summary>
  public string Name { get; private set; }

  /// <summary>
  /// Limit of total actions.
  /// </summary>
  public long? ActionsLimit { get; private set; }

  /// <summary>
  /// Executes actions.
  /// </summary>
  public long? ActionsExecuted { get; private set; }

  /// <summary>
  /// Remaining lifetime in seconds, since the basis of the measurement, ÙTC cut-off, for rate limiters non-quantitatively based on time only.
  /// </summary>
  public int LifetimeSecFromUtc { get; private set; }

  /// <summary>
  /// Code for the text about the rate limiter.
  /// </summary>
  public string MessageCode { get; private set; }

  /// <summary>
  /// Template for the text about the rate limiter.
  /// </summary>
  public string MessageTemplate { get; private set; }

  /// <summary>
  /// The type of the request.
  /// </summary>
  public string KindRequest { get; private set; }

  /// <summary>
  /// Simulate the actual number of actions by this ratio of [0, 1[, the lower the stricter.
  /// </summary>
  public decimal? SimulationRatio{ get; private set; }

  /// <summary>
  /// Indicates whether the rate limiter exceeds its target.
  /// </summary>
  public bool ExceedsLimitIncludingSimulation => ActionsExecuted * (SimulationRatio ?? decimal.One) > ActionsLimit;

  /// <summary>
  /// Indicates whether the rate limiter exceeds its physical execution number limit.
  /// </summary>
  public bool ExceedsLimitExcludingSimulation => RemainingActions <= 0;

  /// <summary>
  /// Number of remaining actions.
  /// </summary>
  public long? RemainingActions => ActionsExecuted > ActionsLimit ? 0 : ActionsLimit - ActionsExecuted;

  /// <summary>
  /// The number of remaining seconds in the session.
  /// </summary>
  public int RemainingDurationWindowSec
  {
    // Recomputed on each read from the current UTC clock, so two reads can differ.
    get
    {
      var now = DateTime.UtcNow;
      // Seconds since UTC midnight, rounded up so a partial second counts as used. At 10:00:00.4
      // UTC this is ceiling(36000.4) = 36001.
      var duration = Math.Ceiling((now - now.Date).TotalSeconds);
      // The cast stays within int, since a day has at most 86400 seconds. The result goes negative
      // once the lifetime is past. For example, a lifetime of 86400 at 10:00:00.4 gives 86400 -
      // 36001 = 50399.
      return LifetimeSecFromUtc - (int)duration;
    }
  }
}
