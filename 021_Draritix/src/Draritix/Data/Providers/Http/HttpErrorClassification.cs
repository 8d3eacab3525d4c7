namespace Draritix.Data.Providers.Http;

/// <summary>
/// Immutable result of mapping a failed HTTP attempt to a business error family plus retry policy hints.
/// </summary>
public sealed class HttpErrorClassification
{
    /// <summary>
    /// Stores the values as given. A non-null literalMaxTries makes the retry lookup skip the
    /// family's configured settings entirely. Leave it null to let configuration decide the tries.
    /// </summary>
    public HttpErrorClassification(
        HttpErrorFamily family,
        bool mightBeDraritixBug,
        string sourceOfTriesMessageCode,
        int? literalMaxTries = null)
    {
        Family = family;
        MightBeDraritixBug = mightBeDraritixBug;
        SourceOfTriesMessageCode = sourceOfTriesMessageCode;
        LiteralMaxTries = literalMaxTries;
    }

    /// <summary>
    /// Classified family used to select retry settings.
    /// </summary>
    public HttpErrorFamily Family { get; }

    /// <summary>
    /// Whether retries/backoff would hide a likely implementation bug.
    /// </summary>
    public bool MightBeDraritixBug { get; }

    /// <summary>
    /// Message code identifying the classification that selected the tries.
    /// </summary>
    public string SourceOfTriesMessageCode { get; }

    /// <summary>
    /// Optional literal max tries (overrides config lookup).
    /// </summary>
    public int? LiteralMaxTries { get; }
}
