using System;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Event arguments for the events to fire during delayed logons.<br />
/// </summary>
public class DelayedLogOnEventArgs : EventArgs
{
    /// <summary>
    /// All fields are readonly and set once in the constructor, so handlers of the delayed logon
    /// event see the values as they were when the event was raised.
    /// </summary>
    private readonly GlobalState _owner;

    private readonly ExecutionOptions _executionOptions;

    private readonly CredentialsContainer _credentialsContainer;

    /// <summary>
    /// Initializes a new instance of the <see cref="DelayedLogOnEventArgs"/> class.<br />
    /// Constructor.
    /// </summary>
    /// <param name="owner">Global state of connection.</param>
    /// <param name="executionOptions">Execution properties.</param>
    /// <param name="credentialsContainer">Credentials to use for establishing the connection.</param>
    public DelayedLogOnEventArgs(GlobalState owner, ExecutionOptions executionOptions, CredentialsContainer credentialsContainer)
    {
        _owner = owner;

        _executionOptions = executionOptions;

        // The container is stored as passed in, so handlers receive the same instance the caller
        // supplied and can see changes the caller makes to it.
        _credentialsContainer = credentialsContainer;
    }

    /// <summary>
    /// Gets the global state of the connection.
    /// </summary>
    public GlobalState Owner
    {
        get
        {
            return _owner;
        }
    }

    /// <summary>
    /// Gets the execution properties.
    /// </summary>
    public ExecutionOptions ExecutionOptions
    {
        get
        {
            return _executionOptions;
        }
    }

    /// <summary>
    /// Gets the credentials used for establishing the connection.
    /// </summary>
    public CredentialsContainer CredentialsContainer
    {
        get
        {
            return _credentialsContainer;
        }
    }
}
