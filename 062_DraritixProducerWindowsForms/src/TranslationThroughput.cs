using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// What a translation workbench session has done: the translations added and changed, when, and
  /// how many remain to do, with the rate per hour since the session started.
  /// </summary>
  public sealed class TranslationThroughput
  {
    private readonly List<DateTime> recordedUtc = new List<DateTime>();

    public TranslationThroughput(DateTime startUtc)
    {
      StartUtc = startUtc;
    }

    public DateTime StartUtc { get; }

    public int Added { get; private set; }

    public int Updated { get; private set; }

    /// <summary>
    /// The translations still to do, as the workbench counts them.
    /// </summary>
    public int ToDo { get; set; }

    public void Record(bool isNew, DateTime nowUtc)
    {
      if (isNew)
      {
        Added++;
      }
      else
      {
        Updated++;
      }

      recordedUtc.Add(nowUtc);
    }

    /// <summary>
    /// Translations saved per hour since the start (over at least a minute).
    /// </summary>
    public double PerHour(DateTime nowUtc)
    {
      double hours = Math.Max((nowUtc - StartUtc).TotalHours, 1d / 60d);
      return (Added + Updated) / hours;
    }

    /// <summary>
    /// The translations saved in each of the last <paramref name="minutes"/> minutes, oldest first.
    /// </summary>
    public int[] PerMinute(DateTime nowUtc, int minutes)
    {
      int[] counts = new int[minutes];

      foreach (DateTime recorded in recordedUtc)
      {
        int minutesAgo = (int)Math.Floor((nowUtc - recorded).TotalMinutes);
        if (minutesAgo >= 0 && minutesAgo < minutes)
        {
          counts[minutes - 1 - minutesAgo]++;
        }
      }

      return counts;
    }

    /// <summary>
    /// Done of all (added + changed / that + to do), and the rate per hour.
    /// </summary>
    public string Describe(DateTime nowUtc)
    {
      int done = Added + Updated;
      return string.Format(CultureInfo.CurrentCulture, "{0:N0} / {1:N0} · {2:N0}/h", done, done + ToDo, PerHour(nowUtc));
    }
  }
}
