using System.Linq;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// A single previously searched term in the Query Tool search history, with its search frequency broken
/// down by UTC day and whether it is marked a favourite.
/// </summary>
[Draritix.Basics.JsonDocumentation(
    Title = "Search History Entry",
    AvailableSince = "27.0")]
public class SearchHistoryEntry
{
    /// <summary>
    /// Full query, exactly as searched, including filter syntax.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonPropertyName("Term")]
    public string? Term { get; set; }

    /// <summary>
    /// Date and time this term was last searched, respective to UTC.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        Example = "2022-11-21T15:32:47Z",
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonPropertyName("LastSearchedUtc")]
    public System.DateTime LastSearchedUtc { get; set; }

    /// <summary>
    /// Search frequency for this term, broken down by UTC day.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonPropertyName("DailyCounts")]
    public System.Collections.Generic.List<SearchHistoryDailyCount> DailyCounts { get; set; } = new();

    /// <summary>
    /// Whether this term is marked a favourite: exempt from the 60-day prune and weighted far above what
    /// recency and results alone would give it.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonPropertyName("IsFavorite")]
    public bool IsFavorite { get; set; }

    /// <summary>
    /// Not part of the JSON contract; kept for the application’s own use as the total number of
    /// times this term was searched across all remembered days.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonIgnore]
    public int TotalCount =>
        System.Linq.Enumerable.Sum(
            DailyCounts,
            c => c.Count);

    /// <summary>
    /// Parameterless constructor for JSON deserialization.
    /// </summary>
    public SearchHistoryEntry()
    {
    }

    public SearchHistoryEntry(
        string? term,
        System.DateTime lastSearchedUtc)
    {
        Term = term;

        LastSearchedUtc = lastSearchedUtc;
    }
}

/// <summary>
/// Number of times a search term was searched on a single UTC day, and whether that day’s search(es)
/// for the term returned any rows.
/// </summary>
[Draritix.Basics.JsonDocumentation(
    Title = "Search History Daily Count",
    AvailableSince = "27.0")]
public class SearchHistoryDailyCount
{
    private System.DateTime dateUtc;
    private int count;
    private bool hadResults;

    /// <summary>
    /// UTC day the term was searched on; the time component is always midnight.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        Example = "2022-11-21T00:00:00Z",
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonPropertyName("DateUtc")]
    public System.DateTime DateUtc
    {
        get => dateUtc;
        set => dateUtc = value;
    }

    /// <summary>
    /// Number of times the term was searched on that day.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonPropertyName("Count")]
    public int Count
    {
        get => count;
        set => count = value;
    }

    /// <summary>
    /// Whether the search(es) for the term on that day returned any rows; overwritten by the most recent
    /// search of the day when the term is searched more than once.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        AvailableSince = "27.0")]
    [System.Text.Json.Serialization.JsonPropertyName("HadResults")]
    public bool HadResults
    {
        get => hadResults;
        set => hadResults = value;
    }

    public SearchHistoryDailyCount()
    {
    }

    public SearchHistoryDailyCount(
        System.DateTime dateUtc,
        int count,
        bool hadResults)
    {
        DateUtc = dateUtc;

        Count = count;
        HadResults = hadResults;
    }
}

/// <summary>
/// List of Query Tool search history entries, as loaded from and saved to the history file.
/// </summary>
public class SearchHistoryEntryList : System.Collections.Generic.List<SearchHistoryEntry>,
    Draritix.Data.ISerializableQueryable
{
    private bool loaded;

    public bool IsLoaded()
    {
        return loaded;
    }

    public void SetLoaded(
        bool loaded)
    {
        this.loaded = loaded;
    }
}

/// <summary>
/// Search history in the Query Tool.
/// Remembers every successful search along with how often each term was searched on which day, so
/// that suggestions can favour recent and frequently searched terms.
/// One instance per category of history, loaded from and saved to its own file; a category is an
/// opaque grouping key supplied by the caller.
/// </summary>
public class SearchHistoryStore
{
    private readonly string category;
    private readonly System.Collections.Generic.List<SearchHistoryEntry> items;

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<
        string,
        SearchHistoryStore> stores = new();
    private static readonly object storesLock = new();

    /// <summary>
    /// The shared store for the <paramref name="category"/>, creating it and adding it to the shared
    /// collection when missing. The returned store must not be created directly.
    /// </summary>
    public static SearchHistoryStore GetOrCreate(
        string category)
    {
        // The read outside the lock keeps the common hit cheap, and the concurrent dictionary keeps
        // it safe beside an add; the second lookup under the lock stops two threads from both
        // creating a store for the same category.
        if (!stores.TryGetValue(
                category,
                out var store))
        {
            lock (storesLock)
            {
                if (!stores.TryGetValue(
                        category,
                        out store))
                {
                    store = new SearchHistoryStore(
                        category);

                    stores.TryAdd(
                        category,
                        store);
                }
            }
        }

        return store;
    }
    private string? filename;
    /// <summary>
    /// Days kept which the search was not repeated on.
    /// </summary>
    private const int DaysKept = 60;
    /// <summary>
    /// Suggestion ranking weights: a count from the last RecentDays days is multiplied by 3, one
    /// that had results by another 3, and a favourite's score by 50.
    /// </summary>
    private const int MaxItems = 25;
    private const int RecentDays = 7;
    private const int RecentWeight = 3;
    private const int ResultsWeight = 3;
    private const int FavoriteSkipRecords = 50;

    private SearchHistoryStore(string category)
    {
        this.category = category;

        items = new System.Collections.Generic.List<SearchHistoryEntry>();
    }

    public string Category => category;

    public System.Collections.Generic.List<SearchHistoryEntry> Items => items;

    public void LoadHistory(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions)
    {
        try
        {
            filename = FileLocations.GetSearchHistoryFile(
                owner,
                executionOptions,
                Category);

            if (!Draritix.Basics.FileBasicUtility.CheckFileExists(
                    owner,
                    executionOptions,
                    filename,
                    false))
            {
                Draritix.Basics.DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    Draritix.Basics.StringifyFormat.FormatSafe(
                        "Search history file '{0}' not found.",
                        filename),
                    "itgenshs003",
                    Draritix.Basics.LoggingLevel.Failure);

                return;
            }

            Draritix.Basics.DraritixTrace.WriteLine(
                owner,
                executionOptions,
                Draritix.Basics.StringifyFormat.FormatSafe(
                    "Loading search history from '{0}'.",
                    filename),
                "itgenshs001",
                Draritix.Basics.LoggingLevel.Failure);

            var loaded = Draritix.Basics.FileBasicUtility.ReadAllTextFromFile(
                    owner,
                    executionOptions,
                    filename,
                    System.IO.FileShare.Read)
                .FromJson<SearchHistoryEntryList>(
                    owner,
                    executionOptions);

            // Items is also the lock object for Memorize, SetFavorite and GetSuggestions, so a
            // reload never interleaves with them.
            lock (Items)
            {
                Items.Clear();

                Items.AddRange(loaded);

                // Pruning on load drops days that expired while the application was not running.
                Prune(System.DateTime.UtcNow.Date);
            }

            Draritix.Basics.DraritixTrace.WriteLine(
                owner,
                executionOptions,
                Draritix.Basics.StringifyFormat.FormatSafe(
                    "Loaded {0} search history entries.",
                    Items.Count),
                "itgenshs002",
                Draritix.Basics.LoggingLevel.Failure);
        }
        catch (System.Exception ex)
        {
            // Adds the category to the exception data so the error report shows which history file
            // failed.
            Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(
                ex.Data,
                owner,
                executionOptions,
                "draritix-search-history-store-category",
                Category);

            // Load failures are reported rather than thrown, so a damaged history file never stops
            // the caller.
            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                ex);
        }
    }

    /// <summary>
    /// Saves the history of searches to their relative file name, retrying for a maximum of 10 times with
    /// an interval of 100ms. When the history file cannot be saved, an exception is shown to the user.
    /// </summary>
    public void SaveHistory(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions)
    {
        try
        {
            if (string.IsNullOrEmpty(filename))
            {
                filename = FileLocations.GetSearchHistoryFile(
                    owner,
                    executionOptions,
                    Category);
            }

            // This is the live list rather than a copy; callers within this class hold the Items
            // lock while saving.
            var localList =
                Items;

            Draritix.Basics.DraritixTrace.WriteLine(
                owner,
                executionOptions,
                Draritix.Basics.StringifyFormat.FormatSafe(
                    "Saving {0:N0} search history entries to '{1}'.",
                    localList.Count,
                    filename),
                "itgenshs004",
                Draritix.Basics.LoggingLevel.Failure);

            System.Exception? lastException = null;
            bool retry;
            var numberOfAttempts = 0;

            do
            {
                try
                {
                    Draritix.Basics.FileBasicUtility.WriteAllTextToFile(
                        owner,
                        executionOptions,
                        filename,
                        localList.ToJson(
                            owner,
                            executionOptions));

                    retry = false;
                }
                catch (System.IO.IOException ex)
                {
                    retry = true;
                    numberOfAttempts++;

                    lastException = ex;

                    // Only IOException is retried, for example a file briefly locked by another
                    // process; any other exception goes straight to the outer handler.
                    System.Threading.Thread.Sleep(100);
                }
            } while (retry && 10 >= numberOfAttempts);

            if (retry && lastException != null)
            {
                // Rethrows the last IOException with its original stack trace so the outer handler
                // reports it.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(lastException).Throw();
            }
        }
        catch (System.Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                ex);
        }
    }

    /// <summary>
    /// A successful search of the term, whether it returned any rows or not, on the current UTC day.
    /// Adjusts the existing entry for the term or adds one, and prunes anything older than is kept.
    /// Also saves the history to its file unless told otherwise, so that a series of searches may be
    /// memorized silently and saved once at the end.
    /// </summary>
    public void Memorize(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string term,
        bool hadResults,
        bool saveHistory = true)
    {
        // Keyed by UTC date only, so all searches on one UTC day fall into a single daily count.
        var today = System.DateTime.UtcNow.Date;

        lock (Items)
        {
            // Terms match by ordinal, case-sensitive equality, so differently cased terms are
            // separate entries.
            var entry = Items.FirstOrDefault(
                c => c.Term == term);

            if (entry == null)
            {
                entry = new SearchHistoryEntry(
                    term,
                    today);

                Items.Add(
                    entry);
            }

            // Stores midnight of the day instead of the current time, so ties within a day are not
            // broken by time of search.
            entry.LastSearchedUtc = today;

            var dailyEntry = entry.DailyCounts.FirstOrDefault(
                c => c.DateUtc == today);

            if (dailyEntry == null)
            {
                entry.DailyCounts.Add(
                    new SearchHistoryDailyCount(
                        today,
                        1,
                        hadResults));
            }
            else
            {
                dailyEntry.Count++;
                dailyEntry.HadResults = hadResults;
            }
            Prune(
                today);

            if (saveHistory)
            {
                SaveHistory(
                    owner,
                    executionOptions);
            }
        }
    }

    /// <summary>
    /// Candidate terms for suggestions, highest scoring first: ranks each term on how recently and how
    /// frequently it was searched rather than how often any single day alone saw it.
    /// </summary>
    public System.Collections.Generic.List<SearchHistorySuggestion> GetSuggestions(
        int maxResults = 20)
    {
        var today = System.DateTime.UtcNow.Date;

        lock (Items)
        {
            return
                Items
                .Where(c => c.Term != null)
                .Select(c => new
                {
                    term = c.Term ?? string.Empty,
                    c.LastSearchedUtc,
                    c.IsFavorite,
                    score = Score(
                        c,
                        today)
                })
                .OrderByDescending(c => c.score)
                .ThenByDescending(c => c.LastSearchedUtc)
                .Take(maxResults)
                .Select(
                    c => new SearchHistorySuggestion(
                        c.term,
                        c.IsFavorite))
                .ToList();
        }
    }

    /// <summary>
    /// Score of the term as of <paramref name="today"/>: the weight of every day's count is
    /// multiplied by the recency weight when it is within the last week, and by the results
    /// weight when the last search of the day returned rows. A favourite term is additionally
    /// weighted far above any unfavourited one.
    /// </summary>
    private static int Score(
        SearchHistoryEntry entry,
        System.DateTime today)
    {
        var recentThreshold = today.AddDays(-RecentDays);

        var score = entry.DailyCounts.Sum(
            c => c.Count * (c.DateUtc >= recentThreshold ? RecentWeight : 1)
                         * (c.HadResults ? ResultsWeight : 1));

        // A favourite always scores at least 50, even with no remaining days. A term searched once
        // today with results scores 1 × 3 × 3 = 9, or 450 as a favourite.
        return System.Math.Max(
                score,
                entry.IsFavorite ? 1 : 0)
            * (entry.IsFavorite ? FavoriteSkipRecords : 1);
    }

    /// <summary>
    /// Toggles whether the term is a favourite, without affecting its search history. Only a term
    /// already in the history can be marked, and unmarking it does not delete it. A favourite is
    /// weighted far above a non-favourite in the suggestions.
    /// </summary>
    public void SetFavorite(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string term,
        bool isFavorite,
        bool saveHistory = true)
    {
        lock (Items)
        {
            var entry = Items.FirstOrDefault(
                c => c.Term == term);

            if (entry == null)
            {
                return;
            }

            entry.IsFavorite = isFavorite;

            if (saveHistory)
            {
                SaveHistory(
                    owner,
                    executionOptions);
            }
        }
    }

    /// <summary>
    /// The per day data of terms not searched on for a while is dropped, terms left without any
    /// remembered day are removed entirely unless a favourite, and anything beyond the cap of
    /// <see cref="MaxItems"/> is pruned coolest first.
    /// </summary>
    private void Prune(System.DateTime today)
    {
        var oldestKeptDay = today.AddDays(-DaysKept);

        // Walks backwards so that RemoveAt does not shift entries not yet visited.
        for (var i = Items.Count - 1; i >= 0; i--)
        {
            var item = Items[i];

            // A day exactly DaysKept days back is kept; only older days go.
            item.DailyCounts.RemoveAll(
                c => c.DateUtc < oldestKeptDay);

            // A favourite with no remaining days stays and is kept alive by the minimum score in
            // Score.
            if (item.DailyCounts.Count == 0 && !item.IsFavorite)
            {
                Items.RemoveAt(i);
            }
        }

        // Sorted hottest first so that pruning to the cap removes from the end; recency breaks ties
        // between equally scoring terms.
        Items.Sort(
            (a, b) =>
            {
                var byScore = Score(
                        b,
                        today)
                    .CompareTo(
                        Score(
                            a,
                            today));

                return byScore != 0
                    ? byScore
                    : b.LastSearchedUtc.CompareTo(
                        a.LastSearchedUtc);
            });

        // A favourite beyond the cap is skipped and the walk continues, so the list may exceed
        // MaxItems when favourites sit past the cap.
        for (var i = Items.Count - 1; i >= MaxItems; i--)
        {
            // Favourites are exempt from the cap; non-favourites are still pruned coolest first.
            if (!Items[i].IsFavorite)
            {
                Items.RemoveAt(i);
            }
        }
    }
}

/// <summary>
/// One term worth of candidate data produced by <see cref="SearchHistoryStore.GetSuggestions"/>:
/// the term itself, and whether it is marked a favourite.
/// </summary>
public readonly struct SearchHistorySuggestion
{
    private readonly string term;
    private readonly bool isFavorite;

    public SearchHistorySuggestion(
        string term,
        bool isFavorite)
    {
        this.term = term;

        this.isFavorite = isFavorite;
    }

    public string Term => term;

    public bool IsFavorite => isFavorite;
}
