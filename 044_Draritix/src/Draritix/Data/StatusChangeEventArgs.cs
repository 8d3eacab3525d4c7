using System;

namespace Draritix.Data;

/// <summary>
/// A status change of a connection manager.
/// </summary>
public class StatusChangeEventArgs : EventArgs
{
    public StatusChangeEventArgs(EventType eventType, object data)
    {
        EventType = eventType;
        Data = data;
    }

    /// <summary>
    /// A status change as a connection manager fires it, with the context it was fired in.
    /// </summary>
    public StatusChangeEventArgs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string messageCode, EventType eventType, EventContext eventContext, object data)
        : this(eventType, data)
    {
        Owner = owner;
        ExecutionOptions = executionOptions;
        MessageCode = messageCode;
        EventContext = eventContext;
    }

    public EventType EventType { get; private set; }

    public object Data { get; private set; }

    public Draritix.Basics.GlobalState Owner { get; private set; }

    public Draritix.Basics.ExecutionOptions ExecutionOptions { get; private set; }

    public string MessageCode { get; private set; }

    public EventContext EventContext { get; private set; }
}
