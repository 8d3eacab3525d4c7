using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// The favorite databases known for the current user: the databases he pinned explicitly and the databases he used most recently.
/// 
/// <para>
/// Both sets are persisted in the <see cref="GlobalUserSettings" />. The database ID of a favorite is kept in case a database is renamed between two sessions: databases are identified by their full name, hence an unseen rename leaves a stale pin otherwise.
/// </para>
/// </summary>
public static class FavoriteDatabases
{
    /// <summary>
    /// Returns the cache of favorite databases as stored in the <see cref="GlobalUserSettings" />.
    /// 
    /// <para>
    /// The returned list is the cache itself, not a copy. Use <see cref="Resolve" /> to obtain the entries which apply to the currently defined databases.
    /// </para>
    /// </summary>
    /// <param name="owner">       The owner of the <see cref="GlobalState" />.         </param>
    /// <param name="executionOptions">    The <see cref="ExecutionOptions" /> in use.                      </param>
    /// <returns>The cache of favorite databases.</returns>
    public static FavoriteDatabaseList GetCurrent(
        GlobalState      owner,
        ExecutionOptions executionOptions
        )
    {
        // When no cache is stored yet, a fresh empty list is returned that is not attached to the
        // settings. Changes made to it persist only through SaveCache.
        return
            GlobalUserSettings
                .GetCurrent(owner, executionOptions)
                .FavoriteDatabaseCache ?? new FavoriteDatabaseList();
    }

    /// <summary>
    /// Resolves the entries to be offered from the favorite databases within the provided list of databases.
    /// 
    /// <para>
    /// The pinned favorites come first, sorted by full name; pinned favorites no longer found are included with a detail explaining why. Starred defined databases are added to them unless explicitly unpinned. Databases the current user used recently are added after these, up to a maximum of ten; one already offered is never added twice, nor are databases not in <paramref name="offerableDatabaseFullNames"/>.
    /// </para>
    /// </summary>
    /// <param name="owner">                        The owner of the <see cref="GlobalState" />.          </param>
    /// <param name="executionOptions">                     The <see cref="ExecutionOptions" /> in use.                       </param>
    /// <param name="definedDatabases">             The defined databases to look the favorites up in; <c>null</c> yields no entries.</param>
    /// <param name="offerableDatabaseFullNames">   The full names of the databases to be offered; <c>null</c> allows all.   </param>
    /// <returns>The applicable entries, in offering order.</returns>
    public static IReadOnlyList<FavoriteDatabaseEntry> Resolve(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SerializableDefinedDatabases  definedDatabases,
        IEnumerable<string>           offerableDatabaseFullNames
        )
    {
        var result = new List<FavoriteDatabaseEntry>();

        try
        {
            if (definedDatabases == null)
            {
                // No defined databases means nothing can be resolved, so even pinned favorites are
                // not offered.
                return result;
            }

            var definedDatabaseByFullName = CreateDatabaseIndex(definedDatabases);

            // A null offerable set means no restriction, which is different from an empty set. An
            // empty set lets nothing through.
            var offerable =
                offerableDatabaseFullNames != null
                    ? new HashSet<string>(offerableDatabaseFullNames, StringComparer.OrdinalIgnoreCase)
                    : null;

            var favoriteDatabaseList = GetCurrent(owner, executionOptions);
            // Keys are compared ignoring case, and the dictionary keeps them sorted. The pinned
            // block is therefore alphabetical by full name, whatever order the favorites are
            // stored in. Writing an existing key replaces the earlier entry, so one database
            // yields one pinned entry.
            var pinnedEntryByFullName = new SortedDictionary<string, FavoriteDatabaseEntry>(StringComparer.OrdinalIgnoreCase);

            // The explicit favorites first, in the order of their (alphabetical) storage.

            foreach (var pinnedFavoriteDatabase in favoriteDatabaseList.Where(a => (a.Pinned ?? false) && !String.IsNullOrEmpty(a.FullName)))
            {
                string detail;

                var pinnedDefinedDatabase = ResolveDatabase(owner, executionOptions, definedDatabaseByFullName, pinnedFavoriteDatabase, out detail, out var idAmbiguousDefinedDatabases);

                if (pinnedDefinedDatabase == null)
                {
                    // An unresolved pin is keyed by its stored name and still offered, with a
                    // detail saying why it could not be resolved. The offerable filter is not
                    // applied to it, since there is no defined database to check.
                    pinnedEntryByFullName[pinnedFavoriteDatabase.FullName ?? String.Empty] =
                        new FavoriteDatabaseEntry(pinnedFavoriteDatabase.FullName ?? String.Empty, pinnedFavoriteDatabase.LastUsedUtc, detail, idAmbiguousDefinedDatabases);

                    continue;
                }

                if (offerable != null)
                {
                    // The offerable check uses the resolved full name. A favorite found by ID is
                    // judged by the name it has now.
                    if (!offerable.Contains(pinnedDefinedDatabase.FullName ?? String.Empty))
                    {
                        continue;
                    }
                }

                // The key is the defined full name, not the stored one. A pin that was resolved by
                // ID is therefore listed under the database's current name.
                pinnedEntryByFullName[pinnedDefinedDatabase.FullName ?? String.Empty] =
                    new FavoriteDatabaseEntry(FavoriteDatabaseKind.Pinned, pinnedDefinedDatabase, pinnedFavoriteDatabase.LastUsedUtc, IsStarred(pinnedDefinedDatabase));
            }

            // Then the smart star: the starred defined databases, unless explicitly unpinned.

            foreach (var definedDatabase in definedDatabaseByFullName.Values.Where(IsStarred))
            {
                var fullName = definedDatabase.FullName ?? String.Empty;

                // A database resolved from an explicit pin keeps that entry. The smart star never
                // replaces it.
                if (pinnedEntryByFullName.ContainsKey(fullName))
                {
                    continue;
                }

                if (offerable != null)
                {
                    if (!offerable.Contains(fullName))
                    {
                        continue;
                    }
                }

                var favoriteDatabase = favoriteDatabaseList.FindByFullName(fullName);

                // Only an explicit Pinned == false suppresses the smart star. A stored entry with
                // Pinned null, such as one known only from recent use, still lets the starred
                // database through.
                if (favoriteDatabase != null
                    && favoriteDatabase.Pinned == false)
                {
                    continue;
                }

                pinnedEntryByFullName[fullName] =
                    new FavoriteDatabaseEntry(FavoriteDatabaseKind.Pinned, definedDatabase, favoriteDatabase?.LastUsedUtc, true);
            }

            result.AddRange(
                pinnedEntryByFullName.Values);

            var recentFavoriteDatabases =
                favoriteDatabaseList
                    .Where(a => !(a.Pinned ?? false)
                                && a.LastUsedUtc != null
                                && !String.IsNullOrEmpty(a.FullName))
                    .ToList();

            // b is compared to a, so the order is newest first. Entries without LastUsedUtc are
            // already filtered out, so no null takes part in the comparison.
            recentFavoriteDatabases.Sort((a, b) => Comparer<DateTime?>.Default.Compare(b.LastUsedUtc, a.LastUsedUtc));

            var pinnedFullNames = new HashSet<string>(pinnedEntryByFullName.Keys, StringComparer.OrdinalIgnoreCase);

            foreach (var recentFavoriteDatabase in recentFavoriteDatabases)
            {
                // Only RecentlyUsed entries count toward the limit of ten, so pinned entries never
                // reduce it. With 3 pinned entries and 15 usable recent ones, the result holds 13
                // entries.
                if (result.Count(a => a.Kind == FavoriteDatabaseKind.RecentlyUsed) >= 10)
                {
                    break;
                }

                var recentDefinedDatabase =
                    ResolveDatabase(owner, executionOptions, definedDatabaseByFullName, recentFavoriteDatabase, offerable);

                if (recentDefinedDatabase == null)
                {
                    continue;
                }

                // A recent entry may resolve by ID to a database that is already offered, either
                // pinned or added by an earlier recent entry. HashSet.Add returns false then, so
                // each database appears at most once. Comparison ignores case, matching the index.
                if (!pinnedFullNames.Add(recentDefinedDatabase.FullName ?? String.Empty))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Entry '{recentFavoriteDatabase.FullName}' of the recently used databases is left out, since database '{recentDefinedDatabase.FullName}' is already offered.",
                        "itgenfvd010");

                    continue;
                }

                result.Add(
                    new FavoriteDatabaseEntry(FavoriteDatabaseKind.RecentlyUsed, recentDefinedDatabase, recentFavoriteDatabase.LastUsedUtc, IsStarred(recentDefinedDatabase)));
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Resolved {result.Count(a => a.Kind == FavoriteDatabaseKind.Pinned):N0} favorite and {result.Count(a => a.Kind == FavoriteDatabaseKind.RecentlyUsed):N0} recently used databases.",
                "itgenfvd005");
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Composing the favorite databases failed and is skipped. {e}",
                "itgenfvd006",
                loggingLevel: LoggingLevel.Warning);

            // Anything added before the failure is dropped. The caller gets either a complete list
            // or an empty one, never a partial list.
            result.Clear();
        }

        return result;
    }

    /// <summary>
    /// Returns whether the provided database is a favorite of the current user.
    /// 
    /// <para>
    /// The explicit pin of the <see cref="FavoriteDatabaseList">stored set of favorites</see> prevails when present. Otherwise the smart star of the database applies.
    /// </para>
    /// </summary>
    /// <param name="owner">       The owner of the <see cref="GlobalState" />.         </param>
    /// <param name="executionOptions">    The <see cref="ExecutionOptions" /> in use.                      </param>
    /// <param name="database">        The database in question.</param>
    /// <returns><c>true</c> if the database is a favorite, <c>false</c> otherwise.</returns>
    public static bool IsPinned(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        SerializableDatabase database
        )
    {
        if (database == null
            || String.IsNullOrEmpty(database.FullName))
        {
            // A database without a full name cannot be looked up among the favorites, so it never
            // counts as pinned.
            return false;
        }

        try
        {
            // An explicit pin value prevails, including false. Only an entry with Pinned null, or
            // no entry at all, falls back to the smart star.
            return
                GetCurrent(owner, executionOptions)
                    .FindByFullName(database.FullName)?.Pinned
                    ?? IsStarred(database);
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Determining whether database '{database.FullName}' is a favorite failed and is answered with no. {e}",
                "itgenfvd007",
                loggingLevel: LoggingLevel.Warning);

            return false;
        }
    }

    /// <summary>
    /// Removes the favorite being the provided database.
    /// 
    /// <para>
    /// The entry is removed from the stored set of favorites, which is then saved.
    /// </para>
    /// </summary>
    /// <param name="owner">               The owner of the <see cref="GlobalState" />.         </param>
    /// <param name="executionOptions">            The <see cref="ExecutionOptions" /> in use.                      </param>
    /// <param name="databaseFullName">    The full name of the database to remove the favorite of.</param>
    /// <param name="databaseId">          The ID of the database as it was last known.            </param>
    /// <returns><c>true</c> if the cache changed, <c>false</c> otherwise.</returns>
    public static bool Remove(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           databaseFullName,
        Guid             databaseId
        )
    {
        if (databaseFullName == null
            || databaseFullName.Length == 0)
        {
            return false;
        }

        try
        {
            var favoriteDatabaseList = GetCurrent(owner, executionOptions);

            // The list decides whether anything matched, using the name and the ID. Nothing is
            // saved when nothing was removed.
            if (!favoriteDatabaseList.Remove(owner, executionOptions, databaseFullName, databaseId))
            {
                return false;
            }

            SaveCache(owner, executionOptions, favoriteDatabaseList);

            return true;
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Removing the favourite of database '{databaseFullName}' failed and is skipped. {e}",
                "itgenfvd008",
                loggingLevel: LoggingLevel.Warning);

            return false;
        }
    }

    /// <summary>
    /// Points the favorite of the provided previous full name at the provided current full name.
    /// 
    /// <para>
    /// Nothing changes when no favorite with the previous full name is stored. The database ID is replaced when a non-empty one is provided.
    /// </para>
    /// </summary>
    /// <param name="owner">               The owner of the <see cref="GlobalState" />.         </param>
    /// <param name="executionOptions">            The <see cref="ExecutionOptions" /> in use.                      </param>
    /// <param name="previousFullName">    The full name of the database as it was last known.</param>
    /// <param name="currentFullName">     The current full name of the database.             </param>
    /// <param name="databaseId">          The ID of the database.                            </param>
    /// <returns><c>true</c> if a favorite was moved, <c>false</c> otherwise.</returns>
    public static bool Rename(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           previousFullName,
        string           currentFullName,
        Guid?            databaseId
        )
    {
        if (previousFullName == null
            || previousFullName.Length == 0
            || currentFullName == null
            || currentFullName.Length == 0)
        {
            return false;
        }

        try
        {
            var favoriteDatabaseList = GetCurrent(owner, executionOptions);
            // The lookup is by name only. The entry keeps its other values, such as Pinned and
            // LastUsedUtc, and only its name changes.
            var favoriteDatabase     = favoriteDatabaseList.FindByFullName(previousFullName);

            if (favoriteDatabase == null)
            {
                return false;
            }

            favoriteDatabase.FullName = currentFullName;

            // A null or empty ID keeps the stored one, so the ID fallback used by Resolve is not
            // lost.
            if (databaseId != null
                && databaseId != Guid.Empty)
            {
                favoriteDatabase.DatabaseId = databaseId;
            }

            SaveCache(owner, executionOptions, favoriteDatabaseList);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The favorite of database '{previousFullName}' now points at '{currentFullName}'.",
                "itgenfvd013");

            return true;
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Moving the favorite of database '{previousFullName}' to '{currentFullName}' failed and is skipped. {e}",
                "itgenfvd018",
                loggingLevel: LoggingLevel.Warning);

            return false;
        }
    }

    /// <summary>
    /// Pins or unpins the provided database.
    /// 
    /// <para>
    /// The stored set of favorites is saved afterwards.
    /// </para>
    /// </summary>
    /// <param name="owner">               The owner of the <see cref="GlobalState" />.         </param>
    /// <param name="executionOptions">            The <see cref="ExecutionOptions" /> in use.                      </param>
    /// <param name="database">            The database in question.                          </param>
    /// <param name="pinned">              <c>true</c> to pin the database, <c>false</c> to unpin it.</param>
    /// <returns><c>true</c> if the cache changed, <c>false</c> otherwise.</returns>
    public static bool SetPinned(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        SerializableDatabase database,
        bool                 pinned
        )
    {
        if (database == null
            || String.IsNullOrEmpty(database.FullName))
        {
            return false;
        }

        try
        {
            var favoriteDatabaseList = GetCurrent(owner, executionOptions);

            // The list is saved even if the pin state was already the requested one. In that case
            // the method returns true although nothing changed.
            favoriteDatabaseList.SetPinned(owner, executionOptions, database.FullName, database.Id, pinned);

            SaveCache(owner, executionOptions, favoriteDatabaseList);

            return true;
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Changing the favorite state of database '{database.FullName}' failed and is skipped. {e}",
                "itgenfvd019",
                loggingLevel: LoggingLevel.Warning);

            return false;
        }
    }

    /// <summary>
    /// Remembers that the provided database was successfully connected to.
    /// 
    /// <para>
    /// The ID of the database is taken from the defined databases when found there. A failing registration is traced and skipped.
    /// </para>
    /// </summary>
    /// <param name="owner">               The owner of the <see cref="GlobalState" />.         </param>
    /// <param name="executionOptions">            The <see cref="ExecutionOptions" /> in use.                      </param>
    /// <param name="databaseFullName">    The full name of the successfully connected to database.</param>
    public static void RegisterUse(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           databaseFullName
        )
    {
        if (String.IsNullOrEmpty(databaseFullName))
        {
            return;
        }

        try
        {
            // The database may be absent from the defined databases. The use is then recorded with
            // a null ID, and that entry can be resolved by name only.
            var definedDatabase =
                DataContext
                    .Current
                    .GetConnectionManager(owner, executionOptions)
                    .GetDatabaseByName(owner, executionOptions, databaseFullName);

            var favoriteDatabaseList = GetCurrent(owner, executionOptions);

            // The time is taken in UTC so that the newest-first ordering in Resolve compares like
            // with like.
            favoriteDatabaseList.RegisterUse(owner, executionOptions, databaseFullName, definedDatabase?.Id, DateTime.UtcNow);

            SaveCache(owner, executionOptions, favoriteDatabaseList);
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Registering the use of database '{databaseFullName}' failed and is skipped. {e}",
                "itgenfvd009",
                loggingLevel: LoggingLevel.Warning);
        }
    }
    
    /// <summary>
    /// Returns the full name of the database to be used as default.
    /// 
    /// <para>
    /// The single favorite database is the default. When defined databases are present, the favorites are resolved against them and limited to the offerable ones; otherwise the stored pinned favorites apply.
    /// </para>
    /// </summary>
    /// <param name="owner">                        The owner of the <see cref="GlobalState" />.          </param>
    /// <param name="executionOptions">                     The <see cref="ExecutionOptions" /> in use.                       </param>
    /// <param name="definedDatabases">             The defined databases to look the favorites up in; may be <c>null</c>.</param>
    /// <param name="offerableDatabaseFullNames">   The full names of the databases to be offered; <c>null</c> allows all.</param>
    /// <returns>
    /// The full name of the default database; <c>null</c> when there is not exactly one favorite.
    /// </returns>
    public static string GetDefaultDatabaseFullName(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SerializableDefinedDatabases  definedDatabases,
        IEnumerable<string>           offerableDatabaseFullNames
        )
    {
        try
        {
            string defaultFullName;

            // With defined databases present, the smart star, the ID fallback and the offerable
            // filter all apply. Without them, only the stored pins count, unfiltered.
            if (definedDatabases != null
                && definedDatabases.NumberOfDefinedDatabases > 0)
            {
                var favoriteFullNames =
                    Resolve(
                        owner,
                        executionOptions,
                        definedDatabases,
                        offerableDatabaseFullNames)
                        .Where(a => a.Kind == FavoriteDatabaseKind.Pinned)
                        .ToList();

                // A default is proposed only for exactly one favorite. With zero or with two or
                // more, the result is null and no database is preselected.
                defaultFullName =
                    favoriteFullNames.Count == 1
                        ? favoriteFullNames[0].FullName
                        : null;
            }
            else
            {
                var pinnedFavoriteDatabases =
                    GetCurrent(owner, executionOptions)
                        .Where(a => (a.Pinned ?? false) && !String.IsNullOrEmpty(a.FullName))
                        .ToList();

                defaultFullName =
                    pinnedFavoriteDatabases.Count == 1
                        ? pinnedFavoriteDatabases[0].FullName
                        : null;
            }

            if (!String.IsNullOrEmpty(defaultFullName))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Database '{defaultFullName}' is the only favorite and is used as default.",
                    "itgenfvd012");
            }

            return defaultFullName;
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Determining the default database from the favorites failed and is skipped. {e}",
                "itgenfvd017",
                loggingLevel: LoggingLevel.Warning);

            return null;
        }
    }

    /// <summary>
    /// Returns whether the provided defined database carries the smart star.
    /// </summary>
    /// <param name="definedDatabase">             The defined database in question.</param>
    private static bool IsStarred(SerializableDatabase definedDatabase) =>

        definedDatabase.Starred;

    private static Dictionary<string, SerializableDatabase> CreateDatabaseIndex(SerializableDefinedDatabases definedDatabases)
    {
        var result = new Dictionary<string, SerializableDatabase>(StringComparer.OrdinalIgnoreCase);

        foreach (var databaseGroup in definedDatabases.DatabaseGroups)
        {
            foreach (var database in databaseGroup.Databases)
            {
                var fullName = database.FullName;

                if (!String.IsNullOrEmpty(fullName)
                    && !result.ContainsKey(fullName))
                {
                    // When the same full name appears in several groups, or differs only by case,
                    // the first occurrence wins. Entries with a null or empty full name cannot be
                    // found by name and are left out.
                    result[fullName] = database;
                }
            }
        }

        return result;
    }

    private static SerializableDatabase ResolveDatabase(
        GlobalState                            owner,
        ExecutionOptions                       executionOptions,
        Dictionary<string, SerializableDatabase> definedDatabaseByFullName,
        FavoriteDatabase                       favoriteDatabase,
        HashSet<string>                        offerable)
    {
        var result = ResolveDatabase(owner, executionOptions, definedDatabaseByFullName, favoriteDatabase, out _, out _);

        if (result == null)
        {
            return null;
        }

        // The offerable filter is applied after resolution, on the defined full name. A null set
        // of offerable names lets every resolved database through.
        return offerable != null && !offerable.Contains(result.FullName ?? String.Empty) ? null : result;
    }

    private static SerializableDatabase ResolveDatabase(
        GlobalState                              owner,
        ExecutionOptions                         executionOptions,
        Dictionary<string, SerializableDatabase> definedDatabaseByFullName,
        FavoriteDatabase                         favoriteDatabase,
        out string                               detail,
        out IReadOnlyList<SerializableDatabase>  idAmbiguousDefinedDatabases
        )
    {
        detail                        = String.Empty;
        idAmbiguousDefinedDatabases   = Array.Empty<SerializableDatabase>();

        // The stored full name is tried first. The database ID is only a fallback, for a database
        // renamed while no session saw the rename.
        if (definedDatabaseByFullName.TryGetValue(favoriteDatabase.FullName ?? String.Empty, out var definedDatabase))
        {
            return definedDatabase;
        }

        // Without a usable ID there is nothing to fall back on, so the favorite is reported as
        // gone.
        if (favoriteDatabase.DatabaseId is null
            || favoriteDatabase.DatabaseId == Guid.Empty)
        {
            detail = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_favorite_gone_par1, favoriteDatabase.FullName);

            return null;
        }

        var idMatchingDefinedDatabases =
            definedDatabaseByFullName
                .Values
                .Where(a => a.Id == favoriteDatabase.DatabaseId!.Value)
                .ToList();

        // Only a single ID match counts as a rename. Several databases carrying the same ID give
        // no answer, because picking one of them would be a guess. No match at all is reported as
        // gone.
        if (idMatchingDefinedDatabases.Count == 1)
        {
            return idMatchingDefinedDatabases[0];
        }

        if (idMatchingDefinedDatabases.Count > 1)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Entry '{favoriteDatabase.FullName}' of the favorite databases points at no database, since its database ID is carried by {idMatchingDefinedDatabases.Count:N0} databases: {String.Join(", ", idMatchingDefinedDatabases.Select(definedDatabase => $"'{definedDatabase.FullName}'"))}.",
                "itgenfvd011",
                LoggingLevel.Debug,
                null,
                null,
                null,
                idMatchingDefinedDatabases.Count);

            // The ambiguous candidates are handed back so the caller can show them with the
            // unresolved pin.
            idAmbiguousDefinedDatabases = idMatchingDefinedDatabases;
            detail = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_favorite_ambiguous_par2, favoriteDatabase.FullName, idMatchingDefinedDatabases.Count);
        }
        else
        {
            detail = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_favorite_gone_par1, favoriteDatabase.FullName);
        }

        return null;
    }

    private static void SaveCache(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        FavoriteDatabaseList cache,
        bool              save = true
        )
    {
        var globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

        // The settings receive a new list holding the same entries. This also attaches a list that
        // GetCurrent created fresh, which was never part of the settings.
        var cacheCopy = new FavoriteDatabaseList();
        cacheCopy.AddRange(cache);

        globalUserSettings.FavoriteDatabaseCache = cacheCopy;

        // save defaults to true. When it is false, only the in-memory settings are updated.
        if (save)
        {
            UserSettings.Save(owner, executionOptions);
        }
    }
}
