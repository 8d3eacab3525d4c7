using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Dictionary of information to provide with each query result.
/// </summary>
public class AdditionalResultInformation : Dictionary<string, object>
{
    /// <summary>
    /// Set only by the procedure constructor; null for the other constructors.
    /// </summary>
    private ParameterList parameters;

    /// <summary>
    /// Constructor for a dictionary of information to provide with each query result.
    /// </summary>
    public AdditionalResultInformation()
        : base()
    {
    }

    /// <summary>
    /// Constructor for a dictionary of information to provide with each query result.
    /// </summary>
    /// <param name="capacity">Nr initial slots.</param>
    public AdditionalResultInformation
    (
        int capacity
    )
    : base(capacity)
    {
    }

    /// <summary>
    /// Constructor for a dictionary of information to provide with each query result of a procedure.
    /// </summary>
    /// <param name="parameters">Parameters of the procedure.</param>
    public AdditionalResultInformation
    (
        ParameterList
        parameters
    )
    {
        // The procedure constructor takes the default dictionary capacity, and the parameter list
        // may be null.
        Parameters = parameters;
    }

    /// <summary>
    /// Parameters of the procedure, if any.
    /// </summary>
    public ParameterList Parameters
    {
        get => parameters;
        private set => parameters = value;
    }

    /// <summary>
    /// Adds all entries of a range.
    /// </summary>
    /// <param name="owner">The owning context for this invocation.</param>
    /// <param name="executionOptions">The execution options to apply.</param>
    /// <param name="range">Entries to add.</param>
    public void AddRange
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, object> range
    )
    {
        // A null range is accepted and adds nothing.
        if (range != null)
        {
            foreach (KeyValuePair<string, object> entry in range)
            {
                // Each entry goes through AddSafe with the owner context, so a duplicate key is
                // handled the way that helper decides instead of by the dictionary's own Add.
                Draritix.Basics.ExtensionMethods.AddSafe<string, object>(this, owner, executionOptions, entry.Key, entry.Value);
            }
        }
    }
}
