namespace Draritix.Basics;

/// <summary>
/// The addressable set of the <see cref="Glossary" /> user-glossary terms.
/// </summary>
/// <remarks>
/// The catalogue takes a snapshot of the terms at initialization. Terms added afterwards are
/// not considered for matching. When translations overlap, the most specific match wins: the
/// longest needle is tried first.
/// </remarks>
public sealed class GlossaryCatalogue
{
  /// <summary>
  /// Kept ordered by descending term length then ordinally, so that user-term matching tries the
  /// longest term first.
  /// </summary>
  private readonly List<GlossaryTerm> _terms;

  /// <summary>
  /// Needles of at most this many characters are matched case-sensitively. Longer needles are
  /// matched case-insensitively.
  /// </summary>
  public const int ShortTermMaximumCharacters = 3;

  /// <summary>
  /// The matchable terms—those that are language independent or have a translation—ordered by
  /// descending needle length then ordinally by term. The order settles both overlapping
  /// translations (the most specific term wins) and ties.
  /// </summary>
  private readonly List<GlossaryTerm> _orderedTranslations;

  /// <summary>
  /// Terms by user term, for single-item lookups by term.
  /// </summary>
  private readonly Dictionary<string, GlossaryTerm> _termsByTerm;

  public GlossaryCatalogue(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<GlossaryTerm> terms)
  {
    // Blank or whitespace-only terms are dropped here and are never listed, counted or matched.
    _terms = terms
      .Where(b => !string.IsNullOrWhiteSpace(b.Term))
      .OrderByDescending(b => b.Term.Length)
      .ThenBy(b => b.Term, StringComparer.Ordinal)
      .ToList();

    // Lookups ignore case. When two terms differ only in case, the one later in the sorted order
    // replaces the earlier, so Find returns only one of them.
    _termsByTerm = new Dictionary<string, GlossaryTerm>(StringComparer.OrdinalIgnoreCase);
    foreach (var term in _terms)
    {
      _termsByTerm[term.Term] = term;
    }

    // The sort reads every remaining translation, so a term that is not language independent but
    // has a null translation throws here. A whitespace-only translation is filtered out before
    // that can happen.
    _orderedTranslations = _terms
      .Where(b => b.IsLanguageIndependent || !string.IsNullOrWhiteSpace(b.Translation))
      .OrderByDescending(b => GetTranslation(owner, executionOptions, b).Length)
      .ThenBy(b => b.Term, StringComparer.Ordinal)
      .ToList();
  }

  /// <summary>
  /// The glossary terms.
  /// </summary>
  public IReadOnlyList<GlossaryTerm> Terms => _terms;

  /// <summary>
  /// The number of glossary terms.
  /// </summary>
  public int Count => _terms.Count;

  /// <summary>
  /// The language-independent terms.
  /// </summary>
  public IEnumerable<GlossaryTerm> LanguageIndependentTerms => _terms.Where(b => b.IsLanguageIndependent);

  /// <summary>
  /// Finds the term belonging to a user term, if any.
  /// </summary>
  public GlossaryTerm Find(string term)
  {
    return _termsByTerm.TryGetValue(term, out var found) ? found : null;
  }

  /// <summary>
  /// The user terms matched in <paramref name="text" />.
  /// </summary>
  public IReadOnlyList<GlossaryMatch> Match(GlobalState owner, ExecutionOptions executionOptions, string text)
  {
    return MatchCore(text, _terms, b => b.Term);
  }

  /// <summary>
  /// The translations matched in <paramref name="text" />. The longest matching needle wins.
  /// Language-independent terms are matched on the term itself.
  /// </summary>
  public IReadOnlyList<GlossaryMatch> MatchTranslations(GlobalState owner, ExecutionOptions executionOptions, string text)
  {
    return MatchCore(text, _orderedTranslations, b => GetTranslation(owner, executionOptions, b));
  }

  private static string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, GlossaryTerm term)
  {
    return term.IsLanguageIndependent
      ? term.Term
      : (term.Translation ?? throw new DraritixSystemException(owner, executionOptions, "itgenglc001",
        "Missing translation of glossary term."));
  }

  /// <summary>
  /// The orderedTerms order decides who wins an overlap: an earlier needle claims its characters,
  /// and any later needle touching them is skipped.
  /// </summary>
  private static IReadOnlyList<GlossaryMatch> MatchCore(string text, List<GlossaryTerm> orderedTerms, Func<GlossaryTerm, string> needleResolver)
  {
    var result = new List<GlossaryMatch>();
    if (string.IsNullOrEmpty(text))
    {
      return result;
    }

    // One flag per character of text, set once a match claims it. This is what prevents
    // overlapping matches.
    var consumed = new bool[text.Length];

    foreach (var term in orderedTerms)
    {
      var needle = needleResolver(term);
      if (string.IsNullOrEmpty(needle))
      {
        continue;
      }

      // Short needles, such as code names, are matched case-sensitively.
      var comparison = needle.Length <= ShortTermMaximumCharacters
        ? StringComparison.Ordinal
        : StringComparison.OrdinalIgnoreCase;

      var index = 0;
      // Stops once the rest of the text is shorter than the needle. For example, a 10-character
      // text with a 4-character needle searches from index 6 at the latest.
      while (index <= text.Length - needle.Length)
      {
        var found = text.IndexOf(needle, index, comparison);
        if (found < 0)
        {
          break;
        }

        // Steps one character past the hit rather than past the needle, so an occurrence that
        // starts inside a rejected one is still found.
        index = found + 1;

        if (!IsWordBounded(text, found, needle.Length))
        {
          continue;
        }

        if (IsConsumed(consumed, found, needle.Length))
        {
          continue;
        }

        for (var i = found; i < found + needle.Length; i++)
        {
          consumed[i] = true;
        }

        result.Add(new GlossaryMatch(term, found, needle.Length));
      }
    }

    // Matches are produced in needle order, so they are sorted back into text order. List.Sort is
    // not stable, but starts never repeat because the claimed characters are disjoint.
    result.Sort((m, n) => m.Start.CompareTo(n.Start));
    return result;
  }

  /// <summary>
  /// A whole word occurrence: neither preceded nor followed by a letter or a digit.
  /// </summary>
  private static bool IsWordBounded(string text, int start, int length)
  {
    var leftBounded = start == 0 || !char.IsLetterOrDigit(text[start - 1]);
    // A match ending at the last character counts as bounded on the right.
    var rightBounded = start + length >= text.Length || !char.IsLetterOrDigit(text[start + length]);
    return leftBounded && rightBounded;
  }

  private static bool IsConsumed(bool[] consumed, int start, int length)
  {
    for (var i = start; i < start + length; i++)
    {
      if (consumed[i]) return true;
    }
    return false;
  }
}
