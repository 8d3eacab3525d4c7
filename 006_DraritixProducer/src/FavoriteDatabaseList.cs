using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// The list of favourite (pinned or recently used) databases of this tenant.
///
/// </summary>
[Serializable]
[XmlRoot("FavoriteDatabases")]
public class FavoriteDatabaseList : List<FavoriteDatabase>
{
    /// <summary>
    /// The maximum number of pinned databases, which are always kept.
    /// </summary>
    public const int MAXIMUM_PINNED = 25;

    /// <summary>
    /// The maximum number of recently used (non-pinned) databases.
    /// </summary>
    public const int MAXIMUM_RECENTLY_USED = 10;

    /// <summary>
    /// Gets the favourite entry of the indicated database, or null.
    ///
    /// </summary>
    /// <param name="databaseFullName">The full database name.</param>
    /// <returns>The matching entry or null.</returns>
    public FavoriteDatabase FindByFullName(string databaseFullName)
    {
        // A null or empty name never matches. Without this check, a null name would match entries
        // that have a null FullName.
        if (string.IsNullOrEmpty(databaseFullName))
        {
            return null;
        }

        return this.FirstOrDefault(a => string.Equals(a.FullName, databaseFullName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Adds or gets the favourite entry of the indicated database.
    ///
    /// </summary>
    /// <param name="databaseFullName">The full database name.</param>
    /// <returns>The (possibly new) entry.</returns>
    public FavoriteDatabase GetOrAdd(string databaseFullName)
    {
        FavoriteDatabase result = FindByFullName(databaseFullName);

        // A new entry starts with no pin and no last use. If the caller sets neither, the next
        // Purge discards it.
        if (result == null)
        {
            result = new FavoriteDatabase(databaseFullName);
            this.Add(result);
        }

        return result;
    }

    /// <summary>
    /// Pins or unpins the indicated database as a favourite.
    ///
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The ExecutionOptions.</param>
    /// <param name="databaseFullName">The full database name.</param>
    /// <param name="databaseId">The technical database identifier or null.</param>
    /// <param name="pinned">True to pin, false to unpin.</param>
    public void SetPinned(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string databaseFullName,
        Guid? databaseId,
        bool pinned)
    {
        FavoriteDatabase entry = GetOrAdd(databaseFullName);

        entry.Pinned = pinned;

        // An absent or empty identifier never overwrites an identifier that is already stored.
        if (databaseId.HasValue && databaseId != Guid.Empty)
        {
            entry.DatabaseId = databaseId;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Database '{databaseFullName}' pinned as favorite: {pinned}.",
            "itgenfvd001",
            LoggingLevel.Debug);

        // The trim happens after every pin change, so pinning a 26th database unpins the entry
        // nearest the front of the list.
        Purge(owner, executionOptions);
    }

    /// <summary>
    /// Removes the indicated database from the favourites (pinned or recently used).
    ///
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The ExecutionOptions.</param>
    /// <param name="databaseFullName">The full database name.</param>
    /// <param name="databaseId">The technical database identifier or null.</param>
    /// <returns>True if any entry was removed.</returns>
    public bool Remove(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string databaseFullName,
        Guid? databaseId)
    {
        // An entry matches on its name (ignoring case) or on a non-empty identifier. This way a
        // renamed database whose identifier is known is removed too, and there can be more than
        // one hit.
        int removed = RemoveAll(a =>
            string.Equals(a.FullName, databaseFullName, StringComparison.OrdinalIgnoreCase) ||
            (databaseId.HasValue && databaseId != Guid.Empty && a.DatabaseId == databaseId));

        if (removed > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Removed {removed:N0} favourite or recently used entries of database '{databaseFullName}'.",
                "itgenfvd016",
                LoggingLevel.Debug,
                null,
                null,
                null,
                removed);
        }

        return removed > 0;
    }

    /// <summary>
    /// Registers the use of the indicated database (creating an entry when absent).
    ///
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The ExecutionOptions.</param>
    /// <param name="databaseFullName">The full database name.</param>
    /// <param name="databaseId">The technical database identifier or null.</param>
    /// <param name="nowUtc">The current moment in UTC.</param>
    public void RegisterUse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string databaseFullName,
        Guid? databaseId,
        DateTime nowUtc)
    {
        FavoriteDatabase entry = GetOrAdd(databaseFullName);

        entry.LastUsedUtc = nowUtc;
        // The count stops at Int32.MaxValue instead of wrapping around to a negative number.
        entry.UseCount = entry.UseCount < Int32.MaxValue
            ? entry.UseCount + 1
            : entry.UseCount;

        if (databaseId.HasValue && databaseId != Guid.Empty)
        {
            entry.DatabaseId = databaseId;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Registered use number {entry.UseCount:N0} of database '{databaseFullName}'.",
            "itgenfvd002",
            LoggingLevel.Debug);

        // This purge may drop the oldest recent entry, but never the one just used, because its
        // LastUsedUtc is now the newest.
        Purge(owner, executionOptions);
    }

    /// <summary>
    /// Removes invalid entries and drops the oldest recently used entries when above the limits.
    ///
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The ExecutionOptions.</param>
    public void Purge(GlobalState owner, ExecutionOptions executionOptions)
    {
        // An entry that is neither pinned nor used carries nothing worth keeping, and one without
        // a name can never be found again. Both kinds are dropped first, so they are never counted
        // against the limits below.
        int removed = RemoveAll(a => string.IsNullOrEmpty(a.FullName) || (!a.Pinned.HasValue && !a.LastUsedUtc.HasValue));

        List<FavoriteDatabase> pinnedEntries = this.Where(a => a.Pinned == true).ToList();

        if (pinnedEntries.Count > MAXIMUM_PINNED)
        {
            // List order decides which pins are lost: the entries nearest the front of the list
            // are unpinned first. With 27 pinned, the first 2 are set to null and the last 25 stay
            // pinned.
            foreach (FavoriteDatabase a in pinnedEntries.Take(pinnedEntries.Count - MAXIMUM_PINNED))
            {
                // Setting Pinned to null rather than false lets an unpinned entry that was never
                // used be dropped by the first filter on the next purge. An entry that was used
                // stays on and competes below as a recently used one.
                a.Pinned = null;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Unpinned favorite database '{a.FullName}', since at most {MAXIMUM_PINNED:N0} favorites are kept.",
                    "itgenfvd003",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    MAXIMUM_PINNED);
            }
        }

        // The pins are trimmed before this step, so entries that were just unpinned are ranked
        // here by their last use together with the other recent entries.
        List<FavoriteDatabase> recentEntries = this
            .Where(a => a.Pinned != true && a.LastUsedUtc.HasValue)
            .ToList();

        // This sorts newest first by comparing b with a. Skip then keeps the 10 most recent
        // entries and removes everything after them.
        recentEntries.Sort((a, b) => Comparer<DateTime?>.Default.Compare(b.LastUsedUtc, a.LastUsedUtc));

        // ToList takes a copy first, because Remove changes this list while the loop runs.
        foreach (FavoriteDatabase a in recentEntries.Skip(MAXIMUM_RECENTLY_USED).ToList())
        {
            Remove(a);
            // The count also includes the entries removed by the first filter, so the log shows a
            // single total.
            removed++;
        }

        if (removed > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Dropped {removed:N0} favorite database entries.",
                "itgenfvd004",
                LoggingLevel.Debug,
                null,
                null,
                null,
                removed);
        }
    }
}
