using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Draritix.Data;

/// <summary>
/// Audit trail of events.
/// </summary>
[Serializable]
[XmlRoot(ElementName = "AuditEvents")]
public class AuditEvents
{
    /// <summary>
    /// Creates an empty audit trail.
    /// </summary>
    public AuditEvents()
    {
        // Starts empty so RegisterEvent and Purge can assume a non-null list.
        Details = new List<AuditEvent>();
    }

    /// <summary>
    /// Registers an event.
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="messageCode">Message code of the event.</param>
    /// <param name="text">Text of the event.</param>
    /// <param name="failOnError">Whether to rethrow errors during registration.</param>
    /// <param name="user">User causing the event.</param>
    /// <param name="machine">Machine on which the event occurred.</param>
    /// <param name="momentOccurrenceUtc">Moment of occurrence.</param>
    public void RegisterEvent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string messageCode,
        string text,
        bool failOnError,
        string user = null,
        string machine = null,
        DateTime? momentOccurrenceUtc = default
    )
    {
        // Building the event can run user and machine lookups; with failOnError false any failure
        // there is swallowed and the event is silently not recorded.
        try
        {
            Details.Add(new AuditEvent(owner, executionOptions, messageCode, text, user, machine, momentOccurrenceUtc));
        }
        catch (Exception)
        {
            if (failOnError)
            {
                // Rethrows with the original stack trace intact.
                throw;
            }
        }
    }

    /// <summary>
    /// Removes old events, keeping only the most recent ones.
    /// </summary>
    /// <param name="minimumAgeDays">Number of days of events to keep.</param>
    /// <param name="maximumCount">Maximum number of events to keep.</param>
    public void Purge(int minimumAgeDays = 100, int maximumCount = 100)
    {
        var nowUtc = DateTime.UtcNow;
        // The cutoff is midnight of the current UTC day minus minimumAgeDays, so whole days are
        // kept; with the default 100, everything from midnight 100 days ago onward survives. A
        // negative value moves the cutoff into the future.
        var firstDateToKeepUtc = new DateTime(nowUtc.Year, nowUtc.Month, nowUtc.Day, 0, 0, 0, nowUtc.Kind).AddDays(-minimumAgeDays);

        // Ordering newest first before Take keeps the most recent maximumCount events; both limits
        // apply, so an event is dropped if it is too old or beyond the count. A maximumCount of
        // zero or less empties the list.
        Details = Details
                  .OrderByDescending(c => c.MomentOccurrenceUtc)
                  .Where(c => c.MomentOccurrenceUtc >= firstDateToKeepUtc)
                  .Take(maximumCount)
                  .ToList();
    }

    /// <summary>
    /// The registered events.
    /// </summary>
    [XmlArray(ElementName = "Details")]
    [XmlArrayItem(ElementName = "AuditEvent")]
    public List<AuditEvent> Details { get; private set; }
}
