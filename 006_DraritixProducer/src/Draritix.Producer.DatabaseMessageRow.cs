/*
 * Immutable record of one database message, with type, payload, source, channel and registration
 * time all set once by the constructor.
 */
using System;

namespace Draritix.Producer;

public sealed class DatabaseMessageRow
{
    public DatabaseMessageRow(string type, string payload, string sourceName, string channelName, DateTime registrationUtc)
    {
        Type = type;
        Payload = payload;
        SourceName = sourceName;
        ChannelName = channelName;
        RegistrationUtc = registrationUtc;
    }

    public string Type { get; }

    public string Payload { get; }

    public string SourceName { get; }

    public string ChannelName { get; }

    /// <summary>
    /// Stored exactly as passed; its DateTime.Kind is neither checked nor converted.
    /// </summary>
    public DateTime RegistrationUtc { get; }
}
