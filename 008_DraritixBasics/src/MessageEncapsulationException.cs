/*
 * Plain exception carrying only an optional message; it has no codes, owner or options.
 */
using System;
using Draritix.Basics;

namespace Draritix.Basics;

[Serializable]
public sealed class MessageEncapsulationException : Exception
{
    public MessageEncapsulationException() { }
    public MessageEncapsulationException(string message)
        : base(message)
    { }
}
