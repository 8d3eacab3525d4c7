namespace Draritix.Basics;

/// <summary>
/// An envelope queued for delivery to the Customer Service, whatever the type of its message.
/// </summary>
public interface ICustomerServiceEnvelope
{
    /// <summary>
    /// Unique key of the envelope.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// When the envelope was created.
    /// </summary>
    DateTime CreatedUtc { get; }

    /// <summary>
    /// The message in the envelope.
    /// </summary>
    object Message { get; }

    /// <summary>
    /// Address to send the message to.
    /// </summary>
    string AddresseeUrl { get; }

    /// <summary>
    /// Draritix user the envelope concerns.
    /// </summary>
    string Iuid { get; }

    /// <summary>
    /// Data container the envelope concerns.
    /// </summary>
    string DataContainerId { get; }

    /// <summary>
    /// Number of delivery attempts that have failed.
    /// </summary>
    int AttemptsFailed { get; set; }

    /// <summary>
    /// Moment before which the envelope must not be delivered.
    /// </summary>
    DateTime? DoNotDeliverBeforeUtc { get; set; }

    /// <summary>
    /// Whether the envelope changes state at the Customer Service.
    /// </summary>
    bool IsChangingCustomerServiceState { get; }

    /// <summary>
    /// Whether delivery may be retried.
    /// </summary>
    bool IsRestartable { get; }

    /// <summary>
    /// Estimates the size of the envelope in bytes.
    /// </summary>
    long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions);
}
