/*
 * Keeps a per-session list of logging messages, reduced for audit use. GetCurrentHistory fetches
 * the instance held in the manager's session variables under a fixed key.
 * RegisterCustomerServiceLoggingMessage stores a stripped copy of each message, and
 * GetAuditEntries returns a snapshot of the Audit-level copies. Both lock the same list, so
 * registering and reading can run on different threads.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;


namespace Draritix.Basics;

/// <summary>
/// Logging messages being tracked.
/// </summary>
public sealed class CustomerServiceLoggingMessagesHistory
{    
    /// <summary>
    /// Gets or sets the history.
    /// </summary>
    /// <value>
    /// The history.
    /// </value>
    private List<CustomerServiceLoggingMessage> history 
    {        
        // Assigned only in the constructor; this list instance is also the lock object for
        // registering and reading.
        get;
        set;
    } 
 
    /// <summary>Gets the logging messages history of the session.</summary>
    public static CustomerServiceLoggingMessagesHistory GetCurrentHistory(
        GlobalState                              owner,    
        ExecutionOptions                         executionOptions,        
        IBasicProviderManager                    manager
        )
    {
        // A null manager is reported as a DraritixSystemException with code itgencsy034 rather
        // than failing on the SessionVariables access below.
        if (manager == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy034",
                "Connection manager is missing.");
        }

        // The string is the session variable key; the lambda gives GetOrSet a way to build an
        // empty history.
        return
            manager.SessionVariables.GetOrSet<CustomerServiceLoggingMessagesHistory>(
                owner,
                executionOptions,
                null ,
                "Draritix.Data.Interfaces.CustomerServiceLoggingMessages",
                null,
                null,
                null,
                null,
                null,
                null,
                () => new CustomerServiceLoggingMessagesHistory ());        
    }

    /// <summary>Initializes a new instance.</summary>
    public CustomerServiceLoggingMessagesHistory ()
    {        
        // Starting with an empty list matters because lock on a null reference throws
        // ArgumentNullException.
        history = [];        
    }
     
    /// <summary>
    /// Registers a logging message.
    /// </summary>
    public void RegisterCustomerServiceLoggingMessage (
        GlobalState                                 owner,        
        ExecutionOptions                            executionOptions,
        CustomerServiceLoggingMessage               msg
        )
    {
        // GetAuditEntries collapses entries by MessageUid, so an empty UID is refused here and
        // stored entries always carry a non-empty one.
        if (msg.MessageUid == Guid.Empty)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy045",
                "Missing message UID.");
        }

        // All stripping below assigns to auditEntry, the value Clone returns, and never to msg.
        var auditEntry = msg.Clone ();

        // Keeps only keys found in auditDataNamesToKeep, which uses the default case-sensitive
        // ordinal string comparison: Data holding draritix-metric-name and a key named user ends
        // up with draritix-metric-name only. A null Data stays null.
        if (auditEntry.Data != null)
        {
            // Filter to audit value.
            auditEntry.Data =
                auditEntry.Data
                          .Where (x => auditDataNamesToKeep.Contains (x.Key))
                          .ToDictionary (x => x.Key, x => x.Value);
        }

        // Remove secrets.
        auditEntry.ExceptionRaised   = null;
        auditEntry.StackTrace        = null;
        auditEntry.WindowTitle       = null;
        auditEntry.IpV6AddressExternalSender     = null;
        auditEntry.IpV6PortExternalSender        = null;

        // Store in history.
        lock (history)
        {
            history.Add (auditEntry);
        }
    } 

    /// <summary>
    /// Gets the audit entries.
    /// </summary>
    public IEnumerable<CustomerServiceLoggingMessage> GetAuditEntries ()
    {
        CustomerServiceLoggingMessage[] historyToReturn;

        // Filtering, de-duplication and ToArray all run inside the lock, so later registrations do
        // not change the returned array.
        lock (history)
        {
            // DistinctBy keeps the first entry per MessageUid: Audit entries A then B sharing a
            // UID, plus a non-Audit entry C, yield only A.
            historyToReturn =
                history
                    .Where  (x => x.Level == LoggingLevel.Audit)
                    .DistinctBy (x => x.MessageUid)
                    .ToArray();
        }

        return historyToReturn;
    }

    /// <summary>
    /// Holds 46 names: six service and metric keys plus a name key and a value key for each of
    /// dimensions 1 to 20.
    /// </summary>
    [Localizable (false)] private static readonly HashSet<string> auditDataNamesToKeep = new HashSet<string> {            
        "draritix-service-name",
        "draritix-metric-name",
        "draritix-metric-value",
        "draritix-unit-of-measure",
        "draritix-is-monitoring",
        "draritix-service-state",
        "draritix-dimension1-name",
        "draritix-dimension1-value",
        "draritix-dimension2-name",
        "draritix-dimension2-value",
        "draritix-dimension3-name",
        "draritix-dimension3-value",
        "draritix-dimension4-name",
        "draritix-dimension4-value",
        "draritix-dimension5-name",
        "draritix-dimension5-value",
        "draritix-dimension6-name",
        "draritix-dimension6-value",
        "draritix-dimension7-name",
        "draritix-dimension7-value",
        "draritix-dimension8-name",
        "draritix-dimension8-value",
        "draritix-dimension9-name",
        "draritix-dimension9-value",
        "draritix-dimension10-name",
        "draritix-dimension10-value",
        "draritix-dimension11-name",
        "draritix-dimension11-value",
        "draritix-dimension12-name",
        "draritix-dimension12-value",
        "draritix-dimension13-name",
        "draritix-dimension13-value",
        "draritix-dimension14-name",
        "draritix-dimension14-value",
        "draritix-dimension15-name",
        "draritix-dimension15-value",
        "draritix-dimension16-name",
        "draritix-dimension16-value",
        "draritix-dimension17-name",
        "draritix-dimension17-value",
        "draritix-dimension18-name",
        "draritix-dimension18-value",
        "draritix-dimension19-name",
        "draritix-dimension19-value",
        "draritix-dimension20-name",
        "draritix-dimension20-value"        
        
    };    
}
