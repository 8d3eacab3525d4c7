using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Database messages reported for one connection or command, waiting to be raised after the next
/// command that they apply to.
/// </summary>
internal sealed class ObjectState
{
    /// <summary>
    /// New state with the message code of the first reported message.
    /// </summary>
    public ObjectState(string asCommandValidationHintCode)
    {
        AsCommandValidationHintCode = asCommandValidationHintCode;
    }

    /// <summary>
    /// Message code of the validation error raised for the messages.
    /// </summary>
    public string AsCommandValidationHintCode { get; }

    /// <summary>
    /// The messages, each with an optional filter on the command text to which it applies.
    /// </summary>
    public List<(string, Func<string, bool>)> MessagesForCommandPredicates { get; } = new();
}
