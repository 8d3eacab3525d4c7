namespace Draritix.Basics;

using System.Collections;
using System.Collections.Concurrent;

/// <summary>
/// An enumerable list of unique and non-null and not only-whitespace email address patterns.
/// </summary>
public class EmailAddressPatterns : IEnumerable<EmailAddressPattern>,
                                    ICollection<EmailAddressPattern>
{
  private const string DefaultLabel = "undef";
  private string _label;

  private readonly object                    _lock          = new object();
  private readonly HashSet<EmailAddressPattern> _patterns      = new HashSet<EmailAddressPattern>();
  private          ConcurrentDictionary<string, (bool, EmailAddressPattern)> _cachedMatches = new ();

  /// <summary>
  /// Constructor with 'undef' label.
  /// </summary>
  public EmailAddressPatterns()
  {
    Label = DefaultLabel;
    ClearCache();
  }

  /// <summary>
  /// Constructor for e-mail address patterns with a custom label.
  /// </summary>
  public EmailAddressPatterns(GlobalState owner, ExecutionOptions executionOptions, string label)
  {
    // A label is required here; only the parameterless constructor falls back to the default
    // label.
    if (string.IsNullOrEmpty(label))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgeneas003", "Missing label." );
    }
    
    // Passing the default label explicitly is allowed but traced.
    if (label == DefaultLabel)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Default label '{DefaultLabel}' applied on construction.", "itgeneas004");
    }
    
    Label = label;
    ClearCache();
  }

  /// <summary>
  /// The label used for the e-mail address patterns for logging and tracing.
  /// </summary>
  public   string Label
  {
    get => _label;
    set => _label = value;
  }

  /// <summary>
  /// The number of distinct, non-null, not only-whitespace e-mail address patterns.
  /// </summary>
  public int Count
  {
    get
    {
      lock (_lock)
      {
        return _patterns.Count;
      }
    }
  }

  /// <summary>
  /// Always not read-only.
  /// </summary>
  public bool IsReadOnly => false;

  /// <summary>
  /// Adds an e-mail pattern to the list if not already present.
  /// </summary>
  public void AddOrKeep(GlobalState owner, ExecutionOptions executionOptions, EmailAddressPattern emailAddressPattern)
  {
    lock (_lock)
    {
      // The cache is cleared only when the pattern is actually new, so repeated adds of the same
      // pattern keep cached answers.
      if (!_patterns.Any(b => b.Equals(emailAddressPattern)))
      {
        _patterns.Add(emailAddressPattern);
        ClearCache();
      }
    }
  }

  /// <summary>
  /// Checks for an e-mail address in common using Draritix style patterns if it matches.
  /// </summary>
  public bool GetEmailAddressMatchesPattern(GlobalState owner, ExecutionOptions executionOptions, string emailAddressOrig, out EmailAddressPattern patternMatched)
  {
    // A null or empty address never matches and is never cached.
    if (string.IsNullOrEmpty(emailAddressOrig))
    {
      patternMatched = null;
      return false;
    }
    
    string emailAddress = emailAddressOrig.ToLower();

    DraritixTrace.WriteLine(owner, executionOptions, $"Validate email address '{emailAddress}' against {_patterns.Count:N0} patterns ({Label}).", "itgeneas001", contextValue: emailAddress, valueValue: _patterns.Count, valueValueValue: emailAddress);

    // A cache hit returns without taking the lock. Misses are cached as well, stored as (false,
    // null).
    if (_cachedMatches.TryGetValue(emailAddress, out var match))
    {
      patternMatched = match.Item2;
      return match.Item1;
    }

    bool result = false;
    patternMatched = null;

    lock (_lock)
    {
      // The first pattern that matches wins and is reported. The order in which the set is walked
      // is unspecified, so with overlapping patterns the reported pattern may be any one of them.
      foreach (var patternCur in _patterns)
      {
        if (patternCur.Matches(owner, executionOptions, emailAddress))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Email address '{emailAddress}' matches pattern '{patternCur}' ({Label}).", "itgeneas002", valueValueValue: emailAddress);

          patternMatched = patternCur;
          result = true;
          break;
        }
      }
    }

    // TryAdd keeps whichever answer was stored first if another thread cached the same address
    // meanwhile.
    _cachedMatches.TryAdd(emailAddress, (result, patternMatched));
    
    return result;
  }

  /// <summary>
  /// Enumerator over the patterns.
  /// </summary>
  public IEnumerator<EmailAddressPattern> GetEnumerator()
  {
    lock (_lock)
    {
      // The patterns are copied to a list under the lock, so callers enumerate a fixed snapshot
      // that later adds or removes do not affect.
      return _patterns.ToList().GetEnumerator();
    }
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  /// <summary>
  /// Clears the list of patterns, back to not matching any address for all scenarios.
  /// </summary>
  public void Clear()
  {
    lock (_lock)
    {
      _patterns.Clear();
      ClearCache();
    }
  }

  /// <summary>
  /// Adds a pattern.
  /// </summary>
  public void Add(EmailAddressPattern item)
  {
    lock (_lock)
    {
      _patterns.Add(item);
      ClearCache();
    }
  }

  /// <summary>
  /// Checks existence.
  /// </summary>
  public bool Contains(EmailAddressPattern item)
  {
    lock (_lock)
    {
  
      return _patterns.Contains(item);
    }
  }

  /// <summary>
  /// Copies and keeps the original. 
  /// </summary>
  public void CopyTo(EmailAddressPattern[] array, int arrayIndex)
  {
    lock (_lock)
    {
      _patterns.CopyTo(array, arrayIndex);
      ClearCache();
    }

  }

  /// <summary>
  /// Removes an item.
  /// </summary>
  public bool Remove(EmailAddressPattern item)
  {
    lock (_lock)
    {
      bool result = _patterns.Remove(item);
      // The cache is cleared even when the item was not present.
      ClearCache();
      
      return result;
    }
  }

  /// <summary>
  /// Clears the match cache.
  /// </summary>
  private void ClearCache()
  {
    // A new dictionary is assigned rather than the old one being emptied, so lookups that run
    // after this start from an empty cache.
    _cachedMatches = new ConcurrentDictionary<string, (bool, EmailAddressPattern)>();
  }
}
