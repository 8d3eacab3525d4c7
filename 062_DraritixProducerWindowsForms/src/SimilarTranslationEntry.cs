using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// One line of the translation workbench's similar texts: the resource code of the most similar
  /// text, its score (0 to 1), its translation in the target language (null when untranslated), and
  /// how many further similar texts share that translation.
  /// </summary>
  public sealed class SimilarTranslationEntry
  {
    public SimilarTranslationEntry(string resourceCode, double score, string translation, int furtherKeyCount)
    {
      ResourceCode    = resourceCode;
      Score           = score;
      Translation     = translation;
      FurtherKeyCount = furtherKeyCount;
    }

    public string ResourceCode { get; }

    public double Score { get; }

    public string Translation { get; }

    public int FurtherKeyCount { get; }
  }

  /// <summary>
  /// Groups similar texts by their translation, so that a translation used for several similar texts
  /// shows once, under the first of them in the given order.
  /// </summary>
  public static class SimilarTranslationGrouping
  {
    /// <summary>
    /// The entries in the order of their first similar text, at most <paramref name="maximumCount"/>;
    /// untranslated texts each stand alone.
    /// </summary>
    public static IEnumerable<SimilarTranslationEntry> Group(IEnumerable<SimilarText> matches, Func<string, string> targetTextOf, int maximumCount)
    {
      List<SimilarText> firsts = new List<SimilarText>();
      Dictionary<string, int> furtherKeys = new Dictionary<string, int>(StringComparer.Ordinal);

      foreach (SimilarText match in matches)
      {
        string translation = targetTextOf(match.Key);

        if (translation != null && furtherKeys.ContainsKey(translation))
        {
          furtherKeys[translation]++;
        }
        else if (firsts.Count < maximumCount)
        {
          firsts.Add(match);
          if (translation != null)
          {
            furtherKeys.Add(translation, 0);
          }
        }
      }

      foreach (SimilarText first in firsts)
      {
        string translation = targetTextOf(first.Key);
        yield return new SimilarTranslationEntry(first.Key, first.Score, translation, translation == null ? 0 : furtherKeys[translation]);
      }
    }
  }
}
