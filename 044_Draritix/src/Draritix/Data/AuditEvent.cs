using Draritix.Basics;

using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Draritix.Data;

/// <summary>
/// Event registered in an audit trail.
/// </summary>
[Serializable]
[XmlRoot(ElementName = "AuditEvent")]
public class AuditEvent
{
    /// <summary>
    /// Shared by all parameterless constructions so the XML serializer, which needs a public
    /// parameterless constructor, can create instances without a caller-supplied state.
    /// </summary>
    private static readonly GlobalState ConstructorOwner = GlobalState.ForConstructor("AuditEvent");

    private static ExecutionOptions _executionOptionsForConstructor;

    /// <summary>
    /// Resolves the default options through the shared field by reference, so the first access
    /// fills it and later accesses can reuse it.
    /// </summary>
    private static ExecutionOptions ExecutionOptionsForConstructor => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(ConstructorOwner, ref _executionOptionsForConstructor, "executionOptionsForConstructor");

    /// <summary>
    /// Creates an empty event.
    /// </summary>
    public AuditEvent()
        : this(ConstructorOwner, ExecutionOptionsForConstructor, null, null)
    {
    }

    /// <summary>
    /// Creates an event.
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="messageCode">Message code of the event.</param>
    /// <param name="text">Text of the event.</param>
    /// <param name="user">User causing the event; defaults to the current logon code.</param>
    /// <param name="machine">Machine on which the event occurred; defaults to the current machine.</param>
    /// <param name="momentOccurrenceUtc">Moment of occurrence; defaults to now.</param>
    public AuditEvent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string messageCode,
        string text,
        string user = null,
        string machine = null,
        DateTime? momentOccurrenceUtc = default
    )
    {
        // A null moment means "now" in UTC; a supplied value is kept as given, including its Kind.
        MomentOccurrenceUtc = momentOccurrenceUtc ?? DateTime.UtcNow;
        // User and machine are looked up only when not supplied; passing an explicit empty string
        // skips the lookup and stores the empty string.
        User = user ?? DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
        Machine = machine ?? DeviceInfoUtility.GetMachineNameFullWhenAccessible(owner, executionOptions);
        MessageCode = messageCode;
        Text = text;
    }

    /// <summary>
    /// Machine on which the event occurred.
    /// </summary>
    [XmlElement(ElementName = "Machine")]
    public string Machine { get; set; }

    /// <summary>
    /// Message code of the event.
    /// </summary>
    [XmlElement(ElementName = "MessageCode")]
    [DefaultValue("")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Moment of occurrence in UTC.
    /// </summary>
    [XmlElement(ElementName = "MomentOccurrence")]
    public DateTime MomentOccurrenceUtc { get; set; }

    /// <summary>
    /// Text of the event.
    /// </summary>
    [XmlElement(ElementName = "Text")]
    public string Text { get; set; }

    /// <summary>
    /// User causing the event.
    /// </summary>
    [XmlElement(ElementName = "User")]
    public string User { get; set; }
}
