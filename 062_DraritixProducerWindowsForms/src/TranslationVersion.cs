using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// One version of a translation from its history: when it started and ended (UTC), the audit event, whether it is
  /// active when filled, its text and who changed it (written from its callers, the workbench's repository source and
  /// the workbench control's version list).
  /// </summary>
  public sealed class TranslationVersion
  {
    public TranslationVersion(DateTime? startsUtc, DateTime? endsUtc, TranslationVersionEvent versionEvent, bool activeWhenFilled, string text, string updatedBy)
    {
      StartsUtc = startsUtc;
      EndsUtc = endsUtc;
      Event = versionEvent;
      ActiveWhenFilled = activeWhenFilled;
      Text = text;
      UpdatedBy = updatedBy;
    }

    public DateTime? StartsUtc { get; }

    public DateTime? EndsUtc { get; }

    public TranslationVersionEvent Event { get; }

    public bool ActiveWhenFilled { get; }

    public string Text { get; }

    public string UpdatedBy { get; }
  }
}
