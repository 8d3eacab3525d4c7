/*
 * Splits time into three phases around a fixed UTC cutoff. Before the cutoff the app is in normal
 * use, from the cutoff until three months later it is export-only, and after that it has ended.
 * IsExportOnly and HasEnded place a caller-supplied instant in one of these phases, and
 * IsNoticeDue limits a recurring warning before the cutoff to once per NoticeInterval. The text
 * builders join translated sentences, each with an English fallback, into one paragraph per phase,
 * and insert the dates formatted with the invariant culture. No method reads the clock itself, so
 * callers pass the current UTC time.
 */
using System;
using System.Globalization;
using Draritix.Basics;

namespace Draritix.Authenticator
{
  /// <summary>
  /// Shared end-of-life data and timing helpers.
  /// </summary>
  public static class EndOfLife
  {
    /// <summary>
    /// End of production use.
    /// </summary>
    public static readonly DateTime EndDateUtc = new DateTime(2027, 12, 11, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Last date with export/backup access after production use ended.
    /// </summary>
    public static readonly DateTime ExportEndDateUtc = EndDateUtc.AddMonths(3);

    /// <summary>
    /// Interval for repeated user notices.
    /// </summary>
    public static readonly TimeSpan NoticeInterval = TimeSpan.FromDays(7);

    /// <summary>
    /// Indicates whether export/backup access is available.
    /// </summary>
    public static bool IsExportOnly(DateTime utcNow)
    {
      // Half-open range: the cutoff instant itself counts as export-only and the export end
      // instant does not, so at most one of IsExportOnly and HasEnded holds for any time. DateTime
      // comparison ignores Kind, so a local time passed here is compared by its raw ticks as if it
      // were UTC.
      return utcNow >= EndDateUtc && utcNow < ExportEndDateUtc;
    }

    /// <summary>
    /// Indicates whether all user access has ended.
    /// </summary>
    public static bool HasEnded(DateTime utcNow)
    {
      // Shares its boundary with IsExportOnly: at exactly ExportEndDateUtc this returns true and
      // IsExportOnly returns false.
      return utcNow >= ExportEndDateUtc;
    }

    /// <summary>
    /// Indicates whether a notice is due.
    /// </summary>
    public static bool IsNoticeDue(DateTime utcNow, DateTime? lastShownUtc)
    {
      // From the cutoff onward the recurring notice is never due, and the export-only and ended
      // texts take its place.
      if (utcNow >= EndDateUtc)
      {
        return false;
      }

      // A notice that has never been shown is due at once.
      if (!lastShownUtc.HasValue)
      {
        return true;
      }

      // A last-shown time later than now, for example after the system clock was set back, counts
      // as due instead of suppressing notices until the clock catches up. Otherwise the interval
      // decides: shown 6 days 23 hours ago gives false, and exactly 7 days ago gives true.
      return lastShownUtc.Value > utcNow || utcNow - lastShownUtc.Value >= NoticeInterval;
    }

    /// <summary>
    /// Returns the end date as displayed in product notices.
    /// </summary>
    public static string GetEndDateText()
    {
      // Day without a leading zero, full month name and four-digit year. Because the invariant
      // culture is used, the month name stays English even when it is inserted into a translated
      // sentence.
      return EndDateUtc.ToString("d MMMM yyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns the export end date as displayed in product notices.
    /// </summary>
    public static string GetExportEndDateText()
    {
      // Uses the same pattern as GetEndDateText, so both dates in one notice read alike.
      return ExportEndDateUtc.ToString("d MMMM yyyy", CultureInfo.InvariantCulture);
    }

    public static string GetTitle(GlobalState owner, ExecutionOptions executionOptions)
    {
      return TranslateOrDefault(
        owner,
        executionOptions,
        "fenladex_auth_end_of_life_title",
        "End of Draritix Authenticator");
    }

    /// <summary>
    /// Pre-cutoff notice made of four sentences joined by single spaces into one paragraph. The
    /// first two sentences receive the cutoff date and the export end date through their {0}
    /// placeholder.
    /// </summary>
    public static string GetNoticeText(GlobalState owner, ExecutionOptions executionOptions)
    {
      var textSeparator = " ";
      // The dates arrive already formatted as strings, so CurrentCulture has no effect on them. A
      // translation without {0} simply omits the date, and one with unbalanced braces makes
      // string.Format throw FormatException.
      var lines = new[]
                  {
                    string.Format(
                      CultureInfo.CurrentCulture,
                      TranslateOrDefault(
                        owner,
                        executionOptions,
                        "fenladex_auth_end_of_life_notice_msg_par1",
                        "Draritix Authenticator stops working on {0}."),
                      GetEndDateText()),
                    string.Format(
                      CultureInfo.CurrentCulture,
                      TranslateOrDefault(
                        owner,
                        executionOptions,
                        "fenladex_auth_end_of_life_notice_export_msg_par1",
                        "You can export your accounts until {0}."),
                      GetExportEndDateText()),
                    TranslateOrDefault(
                      owner,
                      executionOptions,
                      "fenladex_auth_end_of_life_notice_move_msg",
                      "Move your accounts to another authenticator before that date."),
                    TranslateOrDefault(
                      owner,
                      executionOptions,
                      "fenladex_auth_end_of_life_notice_alternatives_msg",
                      "Proton Authenticator and Proton Pass are two options.")
                  };

      return string.Join(textSeparator, lines);
    }

    /// <summary>
    /// Export-only phase. Shares the "stopped working" key with GetEndedText and differs from it
    /// only in the export sentence and the closing instruction.
    /// </summary>
    public static string GetExportOnlyText(GlobalState owner, ExecutionOptions executionOptions)
    {
      var textSeparator = " ";
      var lines = new[]
                  {
                    string.Format(
                      CultureInfo.CurrentCulture,
                      TranslateOrDefault(
                        owner,
                        executionOptions,
                        "fenladex_auth_end_of_life_ended_msg_par1",
                        "Draritix Authenticator stopped working on {0}."),
                      GetEndDateText()),
                    string.Format(
                      CultureInfo.CurrentCulture,
                      TranslateOrDefault(
                        owner,
                        executionOptions,
                        "fenladex_auth_end_of_life_export_only_msg_par1",
                        "You can only export your accounts until {0}."),
                      GetExportEndDateText()),
                    TranslateOrDefault(
                      owner,
                      executionOptions,
                      "fenladex_auth_end_of_life_export_only_move_msg",
                      "Export each account and import it into another authenticator.")
                  };

      return string.Join(textSeparator, lines);
    }

    /// <summary>
    /// Text for after all access has ended, with the export sentence in the past tense.
    /// </summary>
    public static string GetEndedText(GlobalState owner, ExecutionOptions executionOptions)
    {
      var textSeparator = " ";
      var lines = new[]
                  {
                    string.Format(
                      CultureInfo.CurrentCulture,
                      TranslateOrDefault(
                        owner,
                        executionOptions,
                        "fenladex_auth_end_of_life_ended_msg_par1",
                        "Draritix Authenticator stopped working on {0}."),
                      GetEndDateText()),
                    string.Format(
                      CultureInfo.CurrentCulture,
                      TranslateOrDefault(
                        owner,
                        executionOptions,
                        "fenladex_auth_end_of_life_ended_export_msg_par1",
                        "You could export your accounts until {0}."),
                      GetExportEndDateText()),
                    TranslateOrDefault(
                      owner,
                      executionOptions,
                      "fenladex_auth_end_of_life_ended_use_other_msg",
                      "Use another authenticator.")
                  };

      return string.Join(textSeparator, lines);
    }

    /// <summary>
    /// Adds a second fallback so that a null result from the lookup still yields the English text.
    /// Unlike MessageBoxViewModel.GetTranslation, it neither catches exceptions nor rejects a
    /// result equal to the key.
    /// </summary>
    private static string TranslateOrDefault(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string culturedKey,
      string defaultText)
    {
      return TranslationsUtility.GetTranslationOfKeyWithDefault(
               owner,
               executionOptions,
               culturedKey,
               defaultText)
             ?? defaultText;
    }
  }
}
