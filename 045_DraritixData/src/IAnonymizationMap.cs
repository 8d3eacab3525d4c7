namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Interface for anonymization classes.
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IAnonymizationMap<T>
{
    /// <summary>
    /// Returns an anonymized object of original.
    /// </summary>
    T Anonymize(GlobalState owner, ExecutionOptions executionOptions, T originalValue, int? maxLength);
}
