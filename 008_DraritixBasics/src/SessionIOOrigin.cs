using System.ComponentModel;using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// What caused a connection to a system outside the one the SQL statement was sent to.
/// </summary>
public enum SessionIOOrigin
{
    /// <summary>
    /// Explicit values are what gets stored and exchanged; AvailableSince marks when each became
    /// part of the documented output.
    /// </summary>
    [JsonDocumentation("For the user: a statement, action or request of the user needed the call.",
        AvailableSince = "27.0")]
    User = 0,

    [JsonDocumentation("For the metadata: the platform needed to know what the other side holds.", 
        AvailableSince = "27.0")]
    Metadata = 1,


    [JsonDocumentation("Ahead of a question expected shortly: pre-emptive loading, while the session was idle.", AvailableSince = "27.0")]
    Preemptive = 2,

    [JsonDocumentation("For a load started from the command line by the loader, which shows no errors to a user.", AvailableSince = "27.1")]
    LoaderOverConsole = 3,

    [JsonDocumentation("For a migration of data between data containers by the migrator.", AvailableSince = "27.1")]
    Migrator = 4
}
