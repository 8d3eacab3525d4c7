using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draritix.Basics;

/// <summary>
/// One text found similar to the search text.
/// </summary>
/// <param name="key">Key of the text, as given when building the index.</param>
/// <param name="tier">Kind of similarity.</param>
/// <param name="score">Similarity score, 0..1. For the <see cref="SimilarTextTier.Same">tier</see> the score is 1.</param>
public readonly struct SimilarText(string key, SimilarTextTier tier, double score)
{
    /// <summary>
    /// Key of the text, as given when building the index.
    /// </summary>
    public string Key
    {
        get
        {
            return key;
        }
    }

    /// <summary>
    /// Kind of similarity.
    /// </summary>
    public SimilarTextTier Tier
    {
        get
        {
            return tier;
        }
    }

    /// <summary>
    /// Similarity score, 0..1. For the <see cref="SimilarTextTier.Same">tier</see> the score is 1.
    /// </summary>
    public double Score
    {
        get
        {
            return score;
        }
    }
}

/// <summary>
/// In-memory index of texts to find the ones most similar to a given text.
/// </summary>
/// <remarks>
/// <para>
/// Built once from a snapshot of texts. The normalised text of every entry and its character trigrams are computed
/// once, in parallel. A query scores only the candidates with the identical normalised text or sharing trigrams
/// with the search text.
/// </para>
/// <para>
/// The identical normalised text scores 1, every other candidate scores its Levenshtein ratio. A ratio of 85 % and
/// above is the main tier, a lower ratio the next tier.
/// </para>
/// </remarks>
public sealed class SimilarTextIndex
{
    /// <summary>
    /// Default maximum number of similar texts found.
    /// </summary>
    public const int DefaultMaximumCount = 20;

    private readonly string[] keys;
    private readonly string[] normalisedTexts;
    private readonly HashSet<string>[] trigrams;
    private readonly Dictionary<string, List<int>> gramIndex;
    private readonly Dictionary<string, List<int>> exactIndex;
    private readonly Dictionary<string, int> keyLocation;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Other execution oriented options.</param>
    /// <param name="texts">Snapshot of texts to index, a key and its text per entry.</param>
    /// <param name="maximumDegreeOfParallelism">Maximum parallelism of building the index, the number of processors by default.</param>
    public SimilarTextIndex(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<KeyValuePair<string, string>> texts,
        int? maximumDegreeOfParallelism = null)
    {
        // The snapshot is materialised once, so later changes to the source do not affect the
        // index.
        var items=texts.ToArray();

        keys                 =new string[items.Length];
        normalisedTexts      =new string[items.Length];
        trigrams             =new HashSet<string>[items.Length];

        // Each iteration writes only its own slot, so the arrays need no locking; the shared
        // dictionaries are built afterwards on one thread.
        Parallel.For(
            0,
            items.Length,
            new ParallelOptions() {
                MaxDegreeOfParallelism=maximumDegreeOfParallelism??Environment.ProcessorCount
            },
            i => {
                keys[i]                 =items[i].Key;
                normalisedTexts[i]      =TextSimilarity.Normalise(owner, executionOptions, items[i].Value);
                trigrams[i]             =TextSimilarity.GetNgrams(owner, executionOptions, normalisedTexts[i], 3);
            }
        );

        // Build the indexes, only candidates of the search text are scored there on.
        gramIndex    =new Dictionary<string, List<int>>(StringComparer.Ordinal);
        exactIndex   =new Dictionary<string, List<int>>(StringComparer.Ordinal);
        keyLocation  =new Dictionary<string, int>(items.Length, StringComparer.Ordinal);

        // Entries are added in snapshot order, so every location list is sorted ascending.
        for (int i=0; i<items.Length; i++) {
            // The latest text of a doubled key is found.
            keyLocation[keys[i]]=i;

            // An empty normalised text has no trigrams and is never matched, but its key still
            // resolves.
            if (normalisedTexts[i].Length==0) {
                continue;
            }

            if (!exactIndex.TryGetValue(normalisedTexts[i], out var exactLocations)) {
                exactLocations=new List<int>();
                exactIndex.Add(normalisedTexts[i], exactLocations);
            }

            exactLocations.Add(i);

            foreach (string gram in trigrams[i]) {
                if (!gramIndex.TryGetValue(gram, out var locations)) {
                    locations=new List<int>();
                    gramIndex.Add(gram, locations);
                }

                locations.Add(i);
            }
        }
    }

    /// <summary>
    /// Number of texts in the index.
    /// </summary>
    public int Count
    {
        get
        {
            return keys.Length;
        }
    }

    /// <summary>
    /// Distinct trigrams with at least one text, the size of the candidate generation index.
    /// </summary>
    public int GramCount
    {
        get
        {
            return gramIndex.Count;
        }
    }

    /// <summary>
    /// Find the texts most similar to a text.
    /// </summary>
    /// <remarks>
    /// The identical normalised text tier first in any case, then the trigrams based tiers. The maximum number of texts
    /// found holds for the identical text tier as well, a large number of identical text matches is cut short. An empty
    /// normalisation and the own key of the search text find nothing. A short text qualifies on a Levenshtein ratio of
    /// at least 85 % only.
    /// </remarks>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Other execution oriented options.</param>
    /// <param name="key">Key of the text to search similar texts for, the text it holds is searched on unless a text is given.</param>
    /// <param name="text">Text to search similar texts for, any text of any length, for example a search field typed over.</param>
    /// <param name="maximumCount">Maximum number of similar texts to find, 20 by default.</param>
    /// <returns>Texts most similar, the best tier first.</returns>
    public IReadOnlyList<SimilarText> Find(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        string? text=null,
        int maximumCount=DefaultMaximumCount)
    {
        // Without a text the stored text of the key is searched; an unknown key normalises to
        // empty and finds nothing.
        string normalisedText=text is null
            ? NormalisedOf(key)
            : TextSimilarity.Normalise(owner, executionOptions, text);

        if (normalisedText.Length==0) {
            return Array.Empty<SimilarText>();
        }

        var found     =new List<SimilarText>();
        var found_keys=new HashSet<int>();

        if (exactIndex.TryGetValue(normalisedText, out var exact_locations)) {
            foreach (int location in exact_locations) {
                // The search key itself is excluded, and the set keeps a location from being
                // listed twice in any tier.
                if (!string.Equals(keys[location], key, StringComparison.Ordinal)
                    && found_keys.Add(location)) {
                    found.Add(new SimilarText(keys[location], SimilarTextTier.Same, 1d));
                }
            }
        }

        // The identical tier alone can fill the result, in which case no trigram scoring is done.
        if (found.Count>=maximumCount) {
            return found.Take(maximumCount).ToList();
        }

        // A short text must reach the main tier score to qualify.
        double minimumScore=TextSimilarity.IsShort(owner, executionOptions, normalisedText) ? 0.85d : 0d;

        // Candidate generation: texts are counted per gram, a small overlap of trigrams scores low, below 40 %,
        // so the Levenshtein ratio is not even calculated for it.
        var text_grams=TextSimilarity.GetNgrams(
            owner,
            executionOptions,
            normalisedText,
            3);

        var gramCounts=new Dictionary<int, int>();

        foreach (string gram in text_grams) {
            if (gramIndex.TryGetValue(gram, out var locations)) {
                foreach (int location in locations) {
                    // Counts shared trigrams per candidate; the set of the search text counts each
                    // gram once.
                    gramCounts[location]=gramCounts.GetValueOrDefault(location)+1;
                }
            }
        }

        var total_grams=new List<SimilarText>();

        foreach (var gram in gramCounts) {
            // Dice coefficient as a cheap filter: 4 shared grams out of 6 and 8 give 2*4/14, about
            // 0.57, which passes the 0.4 cut.
            if (!found_keys.Contains(gram.Key)
                && !string.Equals(keys[gram.Key], key, StringComparison.Ordinal)
                && 2d*gram.Value/(text_grams.Count+trigrams[gram.Key].Count)>=0.4d) {
                // A missing ratio counts as 0, which only passes for a text that is not short.
                double levenshtein_ratio=TextSimilarity.LevenshteinRatio(
                    owner,
                    executionOptions,
                    normalisedText,
                    normalisedTexts[gram.Key])??0d;

                if (levenshtein_ratio>=minimumScore) {
                    total_grams.Add(new SimilarText(
                        keys[gram.Key],
                        levenshtein_ratio>=0.85d ? SimilarTextTier.Nearly : SimilarTextTier.Similar,
                        levenshtein_ratio));
                }
            }
        }

        // Ordered by tier, then best score, then key, so equal scores give a stable result.
        found.AddRange(total_grams
            .OrderBy(b => b.Tier)
            .ThenByDescending(b => b.Score)
            .ThenBy(b => b.Key, StringComparer.Ordinal));

        return found.Take(maximumCount).ToList();
    }

    /// <summary>
    /// Normalised text of the text for the key.
    /// </summary>
    /// <param name="key">Key of the text.</param>
    /// <returns>Normalised text, empty for an unknown key or a text without noticeable characters.</returns>
    public string NormalisedOf(string key)
    {
        // The latest entry of a doubled key is used, as built into the key locations.
        return keyLocation.TryGetValue(key, out int location)
            ? normalisedTexts[location]
            : string.Empty;
    }
}
