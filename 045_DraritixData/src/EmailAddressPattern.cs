using Draritix.Basics;

using Newtonsoft.Json;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace Draritix.Data;

/// <summary>
///     Email address pattern.
/// </summary>
public class EmailAddressPattern
{
    private readonly string metadataTypeName = typeof(EmailAddressPattern).FullName;
    private          string expression;

    private Regex                                compiledRegex;

    /// <summary>
    ///     Construction.
    /// </summary>
    public EmailAddressPattern()
    {
    }

    /// <summary>
    ///     Construction.
    /// </summary>
    /// <param name="regularExpression">Regular expression.</param>
    public EmailAddressPattern(string regularExpression) : this()
    {
        RegularExpression = regularExpression;
    }

    /// <summary>
    ///     Metadata type for further extensions.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType
    {
        get { return metadataTypeName; }
    }

    /// <summary>
    ///     Regular expression.
    /// </summary>
    [JsonProperty("regularExpression")]
    [JsonPropertyName("regularExpression")]
    public string RegularExpression
    {
        get
        {
            return expression;
        }
        set
        {
            expression = value;
            // Clearing the compiled regex forces Matches to rebuild it from the new expression.
            compiledRegex = null;
        }
    }

    /// <summary>
    ///     Does en email address match this pattern.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="emailAddressLower">Email address (in lower case).</param>
    /// <returns>True when matches.</returns>
    public bool Matches(GlobalState owner, ExecutionOptions executionOptions, string emailAddressLower)
    {
        // A null or empty expression never matches anything.
        if (!string.IsNullOrEmpty(expression))
        {
            // The compiled regex is built on first use and reused until the expression changes,
            // when the setter clears it.
            compiledRegex = compiledRegex ?? new Regex(expression, RegexOptions.Compiled);

            // Matching is case-sensitive, so patterns should be written for lower-case input.
            return compiledRegex.Match(emailAddressLower).Success;
        }

        return false;
    }

    /// <summary>
    ///     Are both pattern synonymous?
    /// </summary>
    /// <param name="pattern">Pattern to check.</param>
    /// <returns>True when identical.</returns>
    public bool Equals(EmailAddressPattern pattern)
    {
        if (pattern == null)
        {
            return false;
        }

        // Two patterns are equal when their expression text is the same, ordinal and
        // case-sensitive. GetHashCode is not overridden, so the HashSet still keys on the
        // reference.
        return expression == pattern.expression;
    }

    /// <summary>
    ///     Textual representation of this instance.
    /// </summary>
    /// <returns>String with information on the internal settings.</returns>
    public override string ToString()
    {
        if (!string.IsNullOrEmpty(expression))
        {
            return "RE: " + expression;
        }

        return "No expression";
    }
}

/// <summary>
///     Collection of email address patterns.
/// </summary>
public class EmailAddressPatterns : IEnumerable<EmailAddressPattern>, ICollection<EmailAddressPattern>
{
    private const    string                                                                                                                            DefaultLabel = "undef";
    private readonly object                                                                                                                            locker = new object();
    private readonly HashSet<EmailAddressPattern>                                                                                                      patterns = new HashSet<EmailAddressPattern>();
    /// <summary>
    /// This maps a lower-cased address to the last outcome and the pattern that matched. Reset
    /// replaces the whole dictionary instead of clearing it, so a lookup already running keeps the
    /// old instance.
    /// </summary>
    private          System.Collections.Concurrent.ConcurrentDictionary<string, (bool match, EmailAddressPattern emailAddressPattern)> matchCache =
        new System.Collections.Concurrent.ConcurrentDictionary<string, (bool match, EmailAddressPattern emailAddressPattern)>();

    /// <summary>
    ///     Construction with a label.
    /// </summary>
    /// <param name="label">User-specific label.</param>
    public EmailAddressPatterns(GlobalState owner, ExecutionOptions executionOptions, string label)
    {
        if (string.IsNullOrEmpty(label))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgeneas003", "Missing label.");
        }

        // The default label is allowed but traced, so collections built without a label can be
        // told apart in the logs.
        if (label == DefaultLabel)
        {
            DraritixTrace.WriteLine(owner, executionOptions, LoggingLevel.Debug,
                                     $"Default label '{DefaultLabel}' applied on construction.", "itgeneas004");
        }

        Label = label;

        Reset();
    }

    /// <summary>
    ///     Construction.
    /// </summary>
    public EmailAddressPatterns() : this(GlobalState.ForConstructor("EmailAddressPatterns"), null, DefaultLabel)
    {
        Reset();
    }

    /// <summary>
    ///     Label to use for further identification of this collection.
    /// </summary>
    public string Label { get; set; }

    /// <summary>
    ///     The number of patterns.
    /// </summary>
    public int Count
    {
        get
        {
            lock (locker)
            {
                return patterns.Count;
            }
        }
    }

    /// <summary>
    ///     Never read-only.
    /// </summary>
    public bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    ///     Add pattern if it does not match any other pattern.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="emailAddressPattern">Email address pattern to add.</param>
    public void AddOrKeep(GlobalState owner, ExecutionOptions executionOptions,
                          EmailAddressPattern emailAddressPattern)
    {
        var patternNew = emailAddressPattern;

        lock (locker)
        {
            // Duplicates are detected by expression text through Equals, not by the set's
            // reference equality. An equal pattern already present leaves the set and cache
            // untouched.
            if (!patterns.Where(b => b.Equals(patternNew)).Any())
            {
                patterns.Add(patternNew);

                // Every change to the set of patterns must drop the cached outcomes, or stale
                // results would still be returned.
                Reset();
            }
        }
    }

    /// <summary>
    ///     Answers whether the given email address matches at least one of the registered patterns.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="emailAddressOrig">Email address.</param>
    /// <param name="patternMatched">Matched pattern.</param>
    /// <returns>True when the given email address matches at least one pattern.</returns>
    public bool GetEmailAddressMatchesPattern(GlobalState owner, ExecutionOptions executionOptions,
                                              string emailAddressOrig, out
                                              EmailAddressPattern patternMatched)
    {
        if (string.IsNullOrEmpty(emailAddressOrig))
        {
            patternMatched = null;

            return false;
        }

        // The address is lower-cased for the cache key and for matching, so differently cased
        // spellings share one cache entry.
        var emailAddressLower = emailAddressOrig.ToLower();

        DraritixTrace.WriteLine(owner, executionOptions, LoggingLevel.Debug,
                                 $"Validate email address '{emailAddressLower}' against {patterns.Count:N0} patterns ({Label}).", "itgeneas001", traceContext: emailAddressLower, traceValueCount: patterns.Count, traceValue: emailAddressLower);

        var cacheKey = emailAddressLower;

        // A cache hit returns without taking the lock or running any regex.
        if (matchCache.TryGetValue(cacheKey, out var match))
        {
            patternMatched = match.emailAddressPattern;

            return match.match;
        }

        var matchingPatternFound = false;

        patternMatched = null;

        lock (locker)
        {
            // HashSet order is unspecified, so when several patterns match, which one is reported
            // is not fixed.
            foreach (var pattern in patterns)
            {
                if (pattern.Matches(owner, executionOptions, emailAddressLower))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, LoggingLevel.Debug,
                                             $"Email address '{emailAddressLower}' matches pattern '{pattern}' ({Label}).", "itgeneas002", traceValue: emailAddressLower);

                    patternMatched = pattern;

                    matchingPatternFound = true;

                    // Only the first match is needed for the yes-or-no result.
                    break;
                }
            }
        }

        // A miss is cached as well, with a null pattern. TryAdd keeps the first entry if another
        // thread has already stored this address.
        matchCache.TryAdd(cacheKey, (matchingPatternFound, patternMatched));

        return matchingPatternFound;
    }

    /// <summary>
    ///     Get the enumerator.
    /// </summary>
    /// <returns>Enumerator for patterns in this instance.</returns>
    public IEnumerator<EmailAddressPattern> GetEnumerator()
    {
        lock (locker)
        {
            // A snapshot list is returned, so callers can enumerate it without holding the lock
            // while the set changes.
            return patterns.ToList()
                           .GetEnumerator();
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    ///     Remove all patterns.
    /// </summary>
    public void Clear()
    {
        lock (locker)
        {
            patterns.Clear();

            Reset();
        }
    }

    /// <summary>
    ///     Add pattern.
    /// </summary>
    /// <param name="item">Item to add.</param>
    public void Add(EmailAddressPattern item)
    {
        lock (locker)
        {
            patterns.Add(item);

            Reset();
        }
    }

    /// <summary>
    ///     Exists a pattern?
    /// </summary>
    /// <param name="item">Pattern to find.</param>
    /// <returns>True when found.</returns>
    public bool Contains(EmailAddressPattern item)
    {
        lock (locker)
        {
            return patterns.Contains(item);
        }
    }

    /// <summary>
    ///     Copy patterns.
    /// </summary>
    /// <param name="array">Target array.</param>
    /// <param name="arrayIndex">Index to begin at.</param>
    public void CopyTo(EmailAddressPattern[] array, int arrayIndex)
    {
        lock (locker)
        {
            patterns.CopyTo(array, arrayIndex);
            // The cache is cleared here too, although the pattern set is unchanged.
            Reset();
        }
    }

    /// <summary>
    ///     Remove given pattern.
    /// </summary>
    /// <param name="item">Item to remove.</param>
    /// <returns>True when existed and has been removed.</returns>
    public bool Remove(EmailAddressPattern item)
    {
        lock (locker)
        {
            var result = patterns.Remove(item);

            // The cache is cleared even when nothing was removed.
            Reset();

            return result;
        }
    }

    /// <summary>
    ///     Reset internal caches.
    /// </summary>
    private void Reset()
    {
        matchCache = new System.Collections.Concurrent.ConcurrentDictionary<string, (bool match, EmailAddressPattern emailAddressPattern)>();
    }
}
