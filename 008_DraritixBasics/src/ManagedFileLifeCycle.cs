using System;

namespace Draritix.Basics;

/// <summary>
/// Lifetime of a file.
/// </summary>
public class ManagedFileLifeCycle
{
  /// <summary>
  /// Name of the lifecycle action - for logging purposes.
  /// </summary>
  public string Name { get;  }

  /// <summary>
  /// Type of the lifecycle.
  /// </summary>
  public ManagedFileLifeCycleTypes Type { get; }

  /// <summary>
  /// UTC date before which the file must not be removed.
  /// </summary>
  public DateTime? DateDoNotRemoveBeforeUtc { get; }

  /// <summary>
  /// Definition of a temporary life cycle - to be automatically removed when it is not used any longer. 
  /// </summary>
  /// <param name="owner">Container of global information.</param>
  /// <param name="executionOptions">Execution identification and preferences.</param>
  /// <returns>Definition of a temporary life cycle.</returns>
  public static ManagedFileLifeCycle Temporary(GlobalState owner, ExecutionOptions executionOptions) => new ManagedFileLifeCycle(owner, executionOptions, "temporary", ManagedFileLifeCycleTypes.Temporary, null);

  /// <summary>
  /// Definition of a permanent life cycle - to be kept until the given date.
  /// </summary>
  /// <param name="owner">Container of global information.</param>
  /// <param name="executionOptions">Execution identification and preferences.</param>
  /// <param name="name">Name of the lifecycle action - for logging purposes.</param>
  /// <param name="dateDoNotRemoveBeforeUtc">Date up to when the file may be kept - UTC!</param>
  /// <returns>Definition of a permanent life cycle.</returns>
  public static ManagedFileLifeCycle Permanent(GlobalState owner, ExecutionOptions executionOptions, string name, DateTime dateDoNotRemoveBeforeUtc) => new ManagedFileLifeCycle(owner, executionOptions, name, ManagedFileLifeCycleTypes.Permanent, dateDoNotRemoveBeforeUtc);

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="owner">Container of global information.</param>
  /// <param name="executionOptions">Execution identification and preferences.</param>
  /// <param name="name">Name of the lifecycle action - for logging purposes.</param>
  /// <param name="type">Type of the lifecycle.</param>
  /// <param name="dateDoNotRemoveBeforeUtc">Date type or <i>null</i> for non-permanents.</param>
  public ManagedFileLifeCycle(GlobalState owner, ExecutionOptions executionOptions, string name, ManagedFileLifeCycleTypes type, DateTime? dateDoNotRemoveBeforeUtc = null)
  {
    // Type and date are stored as given without checks, so a Permanent type with a null date or a
    // Temporary type with a date can be built directly; only the factory methods keep the two
    // consistent.
    Name                    = name;
    Type                    = type;
    // Temporary passes null here and Permanent always passes a value; callers using the
    // constructor must keep that pairing themselves, as cleanup may rely on it.
    DateDoNotRemoveBeforeUtc              = dateDoNotRemoveBeforeUtc;
  }
}
