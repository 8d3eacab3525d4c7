namespace Draritix.Basics;

/// <summary>
/// How serious a finding of a translation quality check is.
/// </summary>
public enum TranslationQualityCheckSeverity
{
    /// <summary>
    /// The translation is wrong; it may block saving.
    /// </summary>
    Error,

    /// <summary>
    /// The translation is probably wrong.
    /// </summary>
    Warning,

    /// <summary>
    /// The translation may be improved.
    /// </summary>
    Information
}
