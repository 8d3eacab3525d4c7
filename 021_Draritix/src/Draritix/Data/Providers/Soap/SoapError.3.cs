using System;

namespace Draritix.Data.Providers.Soap;
/// <summary>
/// Unified way of informing people about an error occuring in the Soap ecosystem.
/// </summary>
public class SoapError
{
    /// <summary>
    /// Code provided by source system.
    /// </summary>
    public string FaultCode
    {
        get;
        set;
    }

    /// <summary>
    /// Message as provided by the source system.
    /// </summary>
    public string FaultMessage
    {
        get;
        set;
    }

    /// <summary>
    /// More detail to fix the problem.
    /// </summary>
    public string FaultDetail
    {
        get;
        set;
    }

    /// <summary>
    /// Additional information related to the current request.
    /// </summary>
    public string NaturalKey
    {
        get;
        set;
    }

    /// <summary>
    /// Indication of own action causing the problem.
    /// </summary>
    public string KindRequest
    {
        get;
        set;
    }

    /// <summary>
    /// Has the error been handled by way of an error condition?
    /// </summary>
    public bool IsHandled
    {
        // Defaults to false, so a new error counts as unhandled until a caller sets it.
        get;
        set;
    }

    /// <summary>
    /// Point in time this object was created. Can be used to correlate with other log messages.
    /// </summary>
    public DateTime CreatedUtc
    {
        // Set when the object is constructed, not when the fault arrived; the setter lets callers
        // overwrite it.
        get;
        set;
    } = DateTime.UtcNow;

    /// <summary>
    /// Starting point in time of web request which gave an HTTP error.
    /// </summary>
    public DateTime WebRequestStartUtc
    {
        // Stays DateTime.MinValue unless a caller assigns it.
        get;
        set;
    }
}
