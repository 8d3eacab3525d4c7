namespace Draritix.Data;

/// <summary>
/// Interface definition of auditable objects.
/// </summary>
public interface IAuditable
{
    /// <summary>
    /// Optional audit information of this object.
    /// </summary>
    ResultSetAuditInformation? AuditInformation { get; set; }
}
