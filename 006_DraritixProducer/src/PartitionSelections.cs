/*
 * Keeps, per memory key, the array of PartitionSelection entries chosen for a database, and
 * records an audit event when a stored array is introduced or changed. The memory key is derived
 * from the database ID plus the container IDs and logon codes of the currently active data
 * providers, so one database under another provider set gets a separate entry. Set computes the
 * key, builds a new sorted array, compares it with the old one through two string forms, logs the
 * outcome and stores the array. Get only recomputes the key and looks it up. Merge hands out the
 * collected events, and PartitionSelectionArray flattens the dictionary for XML and regroups it by
 * MemoryKey on load.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draritix.Producer;

/// <summary>
/// Partition selection dictionary.
/// </summary>
public class PartitionSelections
{
    /// <summary>
    /// Events accumulate here from Set until Merge replaces the list.
    /// </summary>
    private List<AuditEvent> auditTrail = new();
    /// <summary>
    /// Null until Get, Set or the serialization setter creates it. A value can be a null array when
    /// Set received null partitions.
    /// </summary>
    private ConcurrentDictionary<Guid, PartitionSelection[]> internalDictionary;

    internal List<AuditEvent> GetAuditTrailToEmpty(GlobalState owner, ExecutionOptions executionOptions)
    {
        return auditTrail;
    }

    internal void ReinitializeAuditTrail(GlobalState owner, ExecutionOptions executionOptions)
    {
        auditTrail = new();
    }

    /// <summary>
    /// Takes the events built up since the last call, for the audit events of the settings, and
    /// starts a new list.
    /// </summary>
    internal List<AuditEvent> Merge(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The list must be taken before the field is replaced: the caller keeps this list object,
        // and later events go only to the fresh list.
        List<AuditEvent> events = GetAuditTrailToEmpty(owner, executionOptions);

        ReinitializeAuditTrail(owner, executionOptions);

        return events;
    }

    private void AddAuditTrailEvent(GlobalState owner, ExecutionOptions executionOptions, string eventCode, string eventText, string user = null, string machine = null, DateTime? instant = null)
    {
        auditTrail.Add(new(owner, executionOptions, eventCode, eventText
            , user, machine, instant));
    }

    /// <summary>
    /// Partition Selection Array for serialization.
    /// </summary>
    [System.Xml.Serialization.XmlArray("PartitionSelection")]
    [System.Xml.Serialization.XmlArrayItem("PartitionSelectionEntry")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PartitionSelection[] PartitionSelectionArray
    {
        // Returns null when the dictionary was never created. Null arrays are skipped, so a key
        // stored with null partitions does not survive a save and reload.
        get =>
            internalDictionary?
                .Where(b => b.Value != null)
                .SelectMany(b => b.Value)
                .OrderBy(b => b.InternalPrefix)
                .ToArray();

        set
        {
            var owner = GlobalState.ForProperty("PartitionSelectionArray");

            var currentExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "PartitionSelectionArray");

            // Entries are regrouped by their own MemoryKey, and each group is sorted by prefix to
            // match the order Set stores. An entry without a key makes the MemoryKey getter throw
            // here.
            internalDictionary =
                value != null
                    ? new ConcurrentDictionary<Guid, PartitionSelection[]>(value.GroupBy(b => b.MemoryKey)
                        .ToDictionarySafe(owner, currentExecutionOptions,
                            b => b.Key,
                            b => b.OrderBy(c => c.InternalPrefix).ToArray()))
                    : null;
        }
    }

    /// <summary>
    /// The short form uses only sorted prefixes, so it compares which containers are selected and
    /// ignores their partition codes. A null array gives null.
    /// </summary>
    private string ToStringInternal(GlobalState owner, ExecutionOptions executionOptions, PartitionSelection[] partitionSelectionArray)
    {
        if (partitionSelectionArray == null)
        {
            return null;
        }

        return StringifyFormat.JoinNull(", ",
            partitionSelectionArray
                .Select(d => d.InternalPrefix)
                .OrderBy(f => f));
    }

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("partitionSelectionArray")]
    private string ToStringExtendedInternal(GlobalState owner, ExecutionOptions executionOptions, PartitionSelection[] partitionSelectionArray)
    {
        if (partitionSelectionArray == null)
        {
            return null;
        }

        return StringifyFormat.JoinNull(", ",
            partitionSelectionArray
                .OrderBy(d => d.InternalPrefix)
                .Select(e => e.InternalKey));
    }

    /// <summary>
    /// Retrieves the active partitions for a database.
    /// </summary>
    /// <param name="owner">Owning object for state.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="database">Source database.</param>
    /// <remarks>Will return null if not yet set.</remarks>
    public PartitionSelection[] Get(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database)
    {
        // Creating the dictionary lazily lets a lookup before any Set return null instead of
        // failing.
        if (internalDictionary == null)
        {
            internalDictionary = new ConcurrentDictionary<Guid, PartitionSelection[]>();
        }

        // The key is recomputed from the providers active right now, so the same database can find
        // a different entry after the connections change.
        var memoryKey = Determine(owner, executionOptions, database);

        if (internalDictionary.TryGetValue(memoryKey, out PartitionSelection[] result))
        {
            return result;
        }

        return null;
    }

    /// <summary>
    /// Stores the active partitions for a database.
    /// </summary>
    /// <param name="owner">Owning object for state.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="activeDatabase">Source database.</param>
    /// <param name="partitions">Partition information.</param>
    public void Set(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase activeDatabase, PartitionInfo[] partitions)
    {
        // Starting at Guid.Empty lets the catch block record a key even when Determine fails.
        var memoryKey = Guid.Empty;

        try
        {
            if (internalDictionary == null)
            {
                internalDictionary = new ConcurrentDictionary<Guid, PartitionSelection[]>();
            }

            memoryKey = Determine(owner, executionOptions, activeDatabase);

            // Every entry gets the same memory key, sorted codes and a place in prefix order. A
            // null partitions argument stores a null array instead of an empty one.
            var newSet = partitions != null
                ? partitions
                    .Select(b =>
                        new PartitionSelection
                        {
                            MemoryKey = memoryKey,
                            DatabaseId = activeDatabase.Id,
                            DataContainerAlias = b.Provider.DataContainerAliasNotNull,
                            DataContainerId = b.Provider.DataContainerId,
                            Partitions = b.SelectedPartitionCodes?.OrderBy(f => f).ToArray()
                        })
                    .OrderBy(b => b.InternalPrefix)
                    .ToArray()
                : null;

            // There are three outcomes: a new key is logged as itgenpig028. A changed container
            // set is logged as itgenpig029. Only changed partition codes are logged as
            // itgenpig031.
            if (internalDictionary.ContainsKey(memoryKey))
            {
                var oldList = internalDictionary[memoryKey];
                var oldSet = ToStringInternal(owner, executionOptions, oldList);
                var newSetConverted = ToStringInternal(owner, executionOptions, newSet);

                // This branch runs when the set of container prefixes differs, so the event also
                // reports the old and new container counts.
                if (oldSet != newSetConverted)
                {
                    var oldListString = ToStringExtendedInternal(owner, executionOptions, oldList);
                    var newListString = ToStringExtendedInternal(owner, executionOptions, newSet);

                    // When the old array is null, the old string and the difference are null, and
                    // that part of the message is left blank.
                    var difference = oldListString?.Difference(owner, executionOptions, newListString);

                    AddAuditTrailEvent(owner, executionOptions,
                        "itgenpig029",
                        $"Change partition selection for memory key '{memoryKey}' from {oldList?.Length ?? 0:N0} to {newSet?.Length ?? 0:N0} data containers ({difference}: {oldListString?.CutOutWithEllipsis(256)} -> {newListString?.CutOutWithEllipsis(256)}).");
                }
                else
                {
                    var oldListString = ToStringExtendedInternal(owner, executionOptions, oldList);
                    var newListString = ToStringExtendedInternal(owner, executionOptions, newSet);

                    // When the extended strings are also equal, no event is written, but the array
                    // is still replaced below.
                    if (oldListString != newListString)
                    {
                        var difference = oldListString?.Difference(owner, executionOptions, newListString);

                        AddAuditTrailEvent(owner, executionOptions,
                            "itgenpig031",
                            $"Change partition selection for memory key '{memoryKey}' ({difference}: {oldListString?.CutOutWithEllipsis(256)} -> {newListString?.CutOutWithEllipsis(256)}).");
                    }
                }
            }
            else
            {
                // A key seen for the first time is always logged, even when newSet is null.
                var newSetConverted = ToStringExtendedInternal(owner, executionOptions, newSet);

                AddAuditTrailEvent(owner, executionOptions,
                    "itgenpig028",
                    $"Introduce new partition selection for memory key '{memoryKey}' with {(newSet != null ? newSet.Length : 0):N0} data containers ({newSetConverted}).");
            }

            // The store happens after the audit step in every branch. A failure while building or
            // logging leaves the previous array in place.
            internalDictionary[memoryKey] = newSet;
        }
        catch (Exception e)
        {
            // Context is attached to the exception, and the bare throw rethrows it with its
            // original stack trace.
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-pug-memory-key", memoryKey);
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-pug-partitions-cnt", partitions?.Length);
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-pug-database-label", activeDatabase?.Label);
            throw;
        }
    }

    /// <summary>
    /// Builds text such as "&lt;database id&gt;=-c1:u1-c2:u2" and reduces it through a checksum to
    /// a Guid. Sorting the providers by container ID, alias and logon code keeps their preference
    /// order from changing the key.
    /// </summary>
    private Guid Determine(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database)
    {
        var inputString = new StringBuilder(256);

        // May never be empty.

        inputString.Append(database.Id);
        inputString.Append("=");

        foreach (var dataProvider in Data.DataContext.Current.GetConnectionManager(owner, executionOptions)
                     .GetActiveDataProvidersSortedByPreference(owner, executionOptions)
                     .OrderBy(d => d.DataContainerId)
                     .ThenBy(h => h.DataContainerAlias)
                     .ThenBy(j => j.GetUserInformation(owner, executionOptions)?.LogOnCode))
        {
            inputString.Append("-");
            inputString.Append(dataProvider.DataContainerId);
            inputString.Append(":");
            // When a provider has no user information, Append of a null string adds nothing, and
            // the entry ends with ":".
            inputString.Append(dataProvider.GetUserInformation(owner, executionOptions)?.LogOnCode);
        }

        var id = inputString.ToString();
        // The checksum of the assembled text becomes the Guid used as the dictionary key.
        var checksum = Encryption.DetermineChecksum(owner, executionOptions, id);

        return Encryption.ChecksumToGuid(owner, executionOptions, checksum);
    }
}
