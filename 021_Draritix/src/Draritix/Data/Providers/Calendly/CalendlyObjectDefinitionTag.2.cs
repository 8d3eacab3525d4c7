namespace Draritix.Data.Providers.Calendly;

/// <summary>
/// Calendly definition tag of table definition.
/// </summary>
public class CalendlyObjectDefinitionTag
{
    /// <summary>
    /// Whether the table definition supports paging.
    /// </summary>
    public bool SupportsPaging { get; set; }
}
