using System.Xml.Serialization;
using Draritix.Basics;

namespace Draritix.Web.Core.AccessControl;

/// <summary>
/// Measurement of the actions in a rate limit control slot.
/// </summary>
public class RateLimitControlSlotMeasurement
  {
  /// <summary>
  /// Created on the first call to GetLock and then kept for the lifetime of this measurement. All
  /// callers for this slot share the one lock.
  /// </summary>
  private SemaphoreSlimInstrumented? _semaphoreSlimInstrumented = null;


  /// <summary>
  /// New measurement for a name in UTC.
  /// </summary>
  /// <param name="name">Name for the measurement.</param>
  public RateLimitControlSlotMeasurement(string name)
    {
    // The counters are kept per name. Two measurements created with the same name count separately
    // but share the same lock label.
    Name = name;

    // DateTime.UtcNow is read once so that the second, minute and hour all come from the same
    // instant. Separate reads could straddle a boundary; for example, 10:59:59.999 followed by
    // 11:00:00.000 would yield second 59 with hour 11.
    DateTime utcNow = DateTime.UtcNow;

    // Only the component numbers are stored, not the full moment. Second 5 of one minute and
    // second 5 of the next therefore look alike unless the minute is compared as well.
    CurrentUtcSecondNumber = utcNow.Second;
    CurrentUtcMinuteNumber = utcNow.Minute;
    CurrentUtcHourNumber = utcNow.Hour;
    }

  /// <summary>
  /// A name of the slot.
  /// </summary>
  public string? Name { get; set; }

  /// <summary>
  /// Number of actions in the current second.
  /// </summary>
  [XmlElement(ElementName = "ActionsInCurrentSecondNumber", IsNullable = false)]
  public int ActionsInCurrentSecondNumber { get; set; } = 0;
  
  /// <summary>
  /// Number of actions in the current minute.
  /// </summary>
  [XmlElement(ElementName = "ActionsInCurrentMinuteNumber", IsNullable = false)]
  public int ActionsInCurrentMinuteNumber { get; set; } = 0;
  
  /// <summary>
  /// Number of actions in the current hour.
  /// </summary>
  [XmlElement(ElementName = "ActionsInCurrentHourNumber", IsNullable = false)]
  public int ActionsInCurrentHourNumber { get; set; } = 0;

  /// <summary>
  /// Current second number.
  /// </summary>
  [XmlElement(ElementName = "CurrentSecondNumber", IsNullable = false)]
  public int? CurrentUtcSecondNumber { get; set; } = null;
  
  /// <summary>
  /// Current minute number.
  /// </summary>
  [XmlElement(ElementName = "CurrentMinuteNumber", IsNullable = false)]
  public int? CurrentUtcMinuteNumber { get; set; } = null;
  
  /// <summary>
  /// Current hour number (UTC).
  /// </summary>
  [XmlElement(ElementName = "CurrentHourNumber", IsNullable = false)]
  public int? CurrentUtcHourNumber { get; set; } = null;

  /// <summary>
  /// Obtains the lock guard for this resource.
  /// </summary>
  /// <param name="owner">Owner of the request.</param>
  /// <param name="executionOptions">Options on execution.</param>
  /// <returns>Lock guard.</returns>
  public SemaphoreSlimInstrumented GetLock(GlobalState owner, ExecutionOptions executionOptions)
    {
    // The owner and execution options passed on the first call are the ones the lock keeps. They
    // are ignored on every later call. An initial and maximum count of 1 lets only one holder in
    // at a time. A null Name gives the label "CustomerService.RateLimit." with nothing after it.
    _semaphoreSlimInstrumented ??=
      new SemaphoreSlimInstrumented(
        owner,
        executionOptions,
        null,
        "Static",
        1,
        1,
        "CustomerService.RateLimit." + Name,
        "itgenrlt001");

    // Every call returns the same instance. Callers must not dispose it, because later calls would
    // then get a disposed lock.
    return _semaphoreSlimInstrumented;
    }
  }
