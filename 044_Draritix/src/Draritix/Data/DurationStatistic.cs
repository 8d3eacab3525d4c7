using Draritix.Basics;

using System;
using System.Text;


namespace Draritix.Data;


/// <summary>
/// As a struct this is copied on assignment; the private setters are only used in the constructor,
/// so a copy never changes afterwards.
/// </summary>
public struct DurationStatistic
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Global state of the connection.</param>
    /// <param name="executionOptions">Execution properties.</param>
    /// <param name="duration">Duration in milliseconds.</param>
    /// <param name="timeUtc">Time at start.</param>
    /// <param name="action">Action to perform leading to this statistic item.</param>
    /// <param name="recursionLevel">Recursion level.</param>
    /// <param name="handlingPath">Handling path.</param>
    /// <param name="actionCode">Identifier for an action for identification.</param>
    /// <param name="originCode">Origin of the action code identifier for identification.</param>
    public DurationStatistic(GlobalState owner, ExecutionOptions executionOptions, double duration, DateTime timeUtc, string action, int recursionLevel, string handlingPath, string actionCode = null, string originCode = null)
    {
        Duration = duration;

        TimeUtc = timeUtc;

        // The strings are interned through MemoryUtility because many statistics repeat the same
        // action names and paths.
        Action = MemoryUtility.StringInternOptional(action, true);

        RecursionLevel = recursionLevel;

        HandlingPath = MemoryUtility.StringInternOptional(handlingPath, true);

        ActionCode = MemoryUtility.StringInternOptional(actionCode, true);

        OriginCode = MemoryUtility.StringInternOptional(originCode, true);
    }

    /// <summary>
    /// Gets the specific code for the action.
    /// </summary>
    /// <remarks>E.g. the QueryId for a PostgreSQL query.</remarks>
    public string ActionCode { readonly get; private set; }

    /// <summary>
    /// Gets the specific code for the origin where the action was defined.
    /// </summary>
    /// <remarks>E.g. the ApplicationName stored as part of the connection string for a PostgreSQL query.</remarks>
    public string OriginCode { readonly get; private set; }

    /// <summary>
    /// Gets the duration.
    /// </summary>
    public double Duration { readonly get; private set; }

    /// <summary>
    /// Gets the handling path.
    /// </summary>
    public string HandlingPath { readonly get; private set; }

    /// <summary>
    /// Gets the recursion level.
    /// </summary>
    public int RecursionLevel { readonly get; private set; }

    /// <summary>
    /// Gets the time in UTC.
    /// </summary>
    public DateTime TimeUtc { readonly get; private set; }

    /// <summary>
    /// Gets the action.
    /// </summary>
    public string Action { readonly get; private set; }

    /// <summary>
    /// The indent argument is not read; indentation always follows RecursionLevel, two spaces per
    /// level.
    /// </summary>
    public string ToString(bool indent)
    {
        StringBuilder sb = new StringBuilder(256);

        for (int level = 0; level < RecursionLevel; level++)
        {
            sb.Append("  ");
        }

        // Duration is in milliseconds: above 2500 is labelled very slow, above 500 slow. For
        // example 600 gives "Slow action" and 2500 exactly still counts only as slow.
        if (Duration > 2500)
        {
            sb.Append("Very slow action");
        }
        else if (Duration > 500)
        {
            sb.Append("Slow action");
        }
        else
        {
            sb.Append("Action");
        }

        sb.Append(" '");
        sb.Append(Action);
        sb.Append("' at level ");
        sb.Append(RecursionLevel);
        sb.Append(" on ");
        // TimeUtc is formatted with the current culture, so the text differs between machines.
        sb.Append(TimeUtc.ToString());
        sb.Append(" (UTC) took ");
        // "N0" rounds to whole milliseconds with group separators, for example 12345.6 becomes
        // "12,346" in an English culture.
        sb.Append(Duration.ToString("N0"));
        sb.Append(" ms (");
        sb.Append(HandlingPath);
        sb.Append(").");

        return sb.ToString();
    }

    public override string ToString()
    {
        return ToString(true);
    }
}
