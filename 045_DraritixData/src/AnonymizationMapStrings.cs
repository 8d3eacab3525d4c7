namespace Draritix.Data
{
    /// <summary>
    /// Anonymization map for strings.
    /// </summary>
    public abstract class AnonymizationMapStrings : AnonymizationMap<string>
    {
    }
}
