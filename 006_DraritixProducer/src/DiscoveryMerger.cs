using System;
using System.Collections.Generic;
using System.Linq;


using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer;

/// <summary>
/// Merges, in memory, the database groups of the providers a wizard discovers.
/// </summary>
/// <remarks>
/// <para>The wizard discovers the databases per provider, in the background. Hence the merge happens in memory, and the
/// file is written once at the end.</para>
/// <para>A database already present in a group by name is not added again, so the groups do not fill up with duplicates.</para>
/// </remarks>
public sealed class DiscoveryMerger(GlobalState owner, ExecutionOptions executionOptions)
{
    /// <summary>
    /// Used only when neither the group nor its provider names a 16 pixels icon, so a group always
    /// has one.
    /// </summary>
    private const string DEFAULT_GROUP_ICON_16 = "database_group_16.png";
    private const string DEFAULT_GROUP_ICON_32 = "database_group_32.png";

    private const string DEFAULT_DATABASE_ICON_16 = "database_16.png";

    /// <summary>
    /// One lock for the merger and every group it creates: each group is handed this same object,
    /// so a group's database list and the merger's own lists are guarded together.
    /// </summary>
    private readonly object _mergeLocker = new();

    /// <summary>
    /// Looks a group up by its ID across providers, so a superglobal group that several providers
    /// report is merged into one instance.
    /// </summary>
    private readonly Dictionary<Guid, DiscoveredGroup> _groupsById = new();

    /// <summary>
    /// Keeps the order in which groups were first merged; the dictionary alone gives no order.
    /// </summary>
    private readonly List<DiscoveredGroup> _groups = new();

    /// <summary>
    /// All groups merged so far, combining superglobal ones. Order preserved by first merge.
    /// </summary>
    public IReadOnlyList<DiscoveredGroup> Groups
    {
        get
        {
            lock (_mergeLocker)
            {
                // A copy under the lock, so a caller can enumerate while a provider is still
                // merging in the background.
                return _groups.ToArray();
            }
        }
    }

    /// <summary>
    /// Magic solution to determine the icon for a group.
    /// </summary>
    public static string? GetGroupIcon16(SerializableDatabaseGroup databaseGroup, IConnectionDataProvider? provider)
    {
        // The group's own icon wins, then the provider's, then the default; an empty name counts
        // as none.
        if (!string.IsNullOrEmpty(databaseGroup.IconResourceName16))
            return databaseGroup.IconResourceName16;

        if (!string.IsNullOrEmpty(provider?.IconResourceName16))
            return provider.IconResourceName16;

        return DEFAULT_GROUP_ICON_16;
    }

    /// <summary>
    /// Magic solution to determine the icon for a group.
    /// </summary>
    public static string? GetGroupIcon32(SerializableDatabaseGroup databaseGroup, IConnectionDataProvider? provider)
    {
        if (!string.IsNullOrEmpty(databaseGroup.IconResourceName32))
            return databaseGroup.IconResourceName32;

        if (!string.IsNullOrEmpty(provider?.IconResourceName32))
            return provider.IconResourceName32;

        return DEFAULT_GROUP_ICON_32;
    }

    /// <summary>
    /// Magic solution to determine the icon for a database.
    /// </summary>
    public static string GetDatabaseIcon16(SerializableDatabase database, IConnectionDataProvider? provider)
    {
        // Same order as for groups: the database's own icon, then the provider's, then the
        // default.
        if (!string.IsNullOrEmpty(database.IconResourceName16))
            return database.IconResourceName16;

        if (!string.IsNullOrEmpty(provider?.IconResourceName16))
            return provider.IconResourceName16;

        return DEFAULT_DATABASE_ICON_16;
    }

    /// <summary>
    /// Merges one provider's discovered groups. Returns, per group, any newly appearing database for the log.
    /// </summary>
    public IReadOnlyList<DiscoveryMergeChange> Merge(IConnectionDataProvider provider, SerializableDatabaseGroup[]? found, bool existing)
    {
        var changes = new List<DiscoveryMergeChange>();

        // A provider that found nothing leaves the merge untouched and reports no change.
        if (found == null)
            return changes;

        foreach (var databaseGroup in found)
        {
            // The name is the key to translate, so a nameless group cannot get a display name;
            // this stops the whole merge, and groups earlier in the array stay merged.
            if (string.IsNullOrEmpty(databaseGroup.Name))
                throw new DraritixSystemException(owner, executionOptions, "itgenadl003", $"The database group '{databaseGroup.Label}' has no name.");

            // Falls back to the untranslated name when there is no translation.
            var groupName = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, databaseGroup.Name) ?? databaseGroup.Name;

            lock (_mergeLocker)
            {
                // Taken before the lock is released, so only the first merge of an ID reports the
                // group as new, whichever provider runs first.
                var newGroup = !_groupsById.TryGetValue(databaseGroup.Id, out var group);

                if (group == null)
                {
                    // Icons and documentation address come from this first provider only; later
                    // merges never replace them.
                    group = new(_mergeLocker, databaseGroup.Id, groupName, databaseGroup.SortingOrder, GetGroupIcon16(databaseGroup, provider), GetGroupIcon32(databaseGroup, provider), provider?.DocumentationURL);

                    _groupsById[databaseGroup.Id] = group;
                    _groups.Add(group);
                }
                else
                {
                    // Only a newly discovered group takes over name and sorting order; merging
                    // already known groups keeps what the group has, so the file's own values are
                    // not overwritten.
                    if (!existing)
                    {
                        group.Name = groupName;
                        group.SortingOrder = databaseGroup.SortingOrder;
                    }
                }

                var added = new List<DiscoveredDatabase>();

                // Still under the lock: the group's list is changed in place while readers of
                // Databases copy it under the same lock.
                foreach (var database in databaseGroup.Databases)
                {
                    var databaseName = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, database.Name);
                    // A database without a translatable name is shown and compared under its ID.
                    if (string.IsNullOrEmpty(databaseName))
                        databaseName = $"{database.Id}";

                    // Duplicates are judged by display name, ignoring case; the first one merged
                    // stays, even if a later provider finds it as newly discovered.
                    if (group.DatabaseList.Any(x => string.Equals(x.Name, databaseName, StringComparison.OrdinalIgnoreCase)))
                        continue;

                    var discoveredDatabase = new DiscoveredDatabase(database, databaseName, GetDatabaseIcon16(database, provider), existing);
                    group.DatabaseList.Add(discoveredDatabase);
                    added.Add(discoveredDatabase);
                }

                // Added for every group in the input, even when no database was added, so the
                // caller sees each group it merged.
                changes.Add(new(group, newGroup, added));
            }
        }

        return changes;
    }

    /// <summary>
    /// Writes the merged groups to the file. An optional filter keeps the found-but-rejected servers out of the file.
    /// </summary>
    public int Write(string fileNamePath, Func<DiscoveredDatabase, bool>? include = null)
    {
        var groupsToWrite = new List<DiscoveryGroupToWrite>();

        // Groups and each group's databases are snapshots, so the write is not disturbed by a
        // merge still running.
        foreach (var group in Groups)
        {
            groupsToWrite.Add(new(
                group.Id,
                group.Name,
                group.SortingOrder,
                group.IconResourceName16,
                group.IconResourceName32,
                group.Databases
                    .Where(x => include == null || include(x))
                    .Select(x => x.Database)));
        }

        return WriteGroups(owner, executionOptions, fileNamePath, groupsToWrite);
    }

    /// <summary>
    /// Writes the given groups, IDs and found databases, to the file.
    /// </summary>
    /// <remarks>
    /// <para>Static, so that a wizard which kept its own grouping, apart from one provider, writes it without giving up the
    /// file format.</para>
    /// <para>A group without databases is left out, not written.</para>
    /// </remarks>
    public static int WriteGroups(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath, IEnumerable<DiscoveryGroupToWrite> groups, bool markDiscovered = false)
    {
        // Starts from an empty set, so the file holds only the groups given here and replaces what
        // it held before.
        var defined = new SerializableDefinedDatabases();

        var written = 0;

        foreach (var group in groups)
        {
            // Empty groups are left out, not written.

            if (group.Databases.Count == 0)
            {
                // Traced, not thrown, so one empty group does not stop the others from being
                // written.
                DraritixTrace.WriteLine(owner, executionOptions, $"Group '{group.Name}' has no database to write to '{fileNamePath}'.", "itgenadl027");

                continue;
            }

            var databaseGroup = new SerializableDatabaseGroup(owner, executionOptions, group.Id, group.Name, group.SortingOrder, null, null, null, group.IconResourceName16, group.IconResourceName32);

            foreach (var database in group.Databases)
            {
                databaseGroup.Databases.Add(database);

                // Counts databases, not groups: two groups with 3 and 2 databases return 5.
                written++;
            }

            defined.DatabaseGroups.Add(databaseGroup);
        }

        // Mark discovered databases for DDE.

        if (markDiscovered)
            defined.MarkDiscovered(owner, executionOptions, UtilityBaseCore.Current.DiscoveryVersion);

        // The file is written even when every group was skipped, which leaves it without any
        // group.
        defined.Save(owner, executionOptions, fileNamePath, null);

        return written;
    }
}
