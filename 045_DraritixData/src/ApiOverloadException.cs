namespace Draritix.Data;

using System.ComponentModel;
using System.Runtime.Serialization;
using Draritix.Basics;

/// <summary>
/// Source system overload exception.
/// </summary>
[Serializable]
[DefaultProperty(nameof(Message))]
public class ApiOverloadException
    : ValidationException
{
    /// <summary>
    /// Minimum time in milliseconds to wait before a new connection attempt.
    /// </summary>
    public double MinimumBackoffTimeMs { get; set; }

    /// <summary>
    /// Maximum time in milliseconds to wait before a new connection attempt.
    /// </summary>
    public double MaximumBackoffTimeMs { get; set; }

    /// <summary>
    /// Initialize, with the time to wait before a new connection attempt.
    /// </summary>
    public ApiOverloadException(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string errorMessage, string kindRequest, string localStackTrace, string naturalKey, Exception innerException, double minimumBackoffTimeMs, double maximumBackoffTimeMs)
        : base(owner, executionOptions, messageCode, errorMessage, kindRequest, localStackTrace, naturalKey, innerException)
    {
        MinimumBackoffTimeMs = minimumBackoffTimeMs;
        MaximumBackoffTimeMs = maximumBackoffTimeMs;
    }

    /// <summary>
    /// Initialize.
    /// </summary>
    /// <param name="info">Serialization information.</param>
    /// <param name="context">Streaming context.</param>
    [Obsolete]
    public ApiOverloadException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {

    }

    /// <summary>
    /// Get the serialization object data.
    /// </summary>
    /// <param name="info">Serialization information.</param>
    /// <param name="context">Streaming context.</param>
    [Obsolete]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The base data is written first, so the base fields are present before the backoff bounds
        // are added.
        base.GetObjectData(info, context);

        // These key names must match the ones a reader of this serialized data looks up. Renaming
        // a property without keeping these strings would drop the backoff bounds from the
        // serialized form.
        info.AddValue("MinimumBackoffTimeMs", MinimumBackoffTimeMs);
        info.AddValue("MaximumBackoffTimeMs", MaximumBackoffTimeMs);
    }

    /// <summary>
    /// Type code of the exception, such that explanatory URLs can be presented.
    /// </summary>
    [IgnoreDataMember]
    public override string TypeCode => "itgenete029";
}
