namespace Draritix.Basics;

/// <summary>
/// What a wall clock interval of a SQL execution step stands for; <see cref="Descendant"/> is
/// combined with the others for intervals registered by the steps below a step.
/// </summary>
[Flags]
public enum WallClockIntervalKinds
{
    /// <summary>
    /// Nothing; as an exclusion it leaves nothing out.
    /// </summary>
    None = 0,

    /// <summary>
    /// Waiting for input or output, such as a call to a data container.
    /// </summary>
    Io = 1,

    /// <summary>
    /// A sleep, such as a pause by a limiter or the user.
    /// </summary>
    Sleep = 2,

    /// <summary>
    /// The run of a child step.
    /// </summary>
    ChildStep = 4,

    /// <summary>
    /// Registered by a step below the step, not by the step itself.
    /// </summary>
    Descendant = 8
}
