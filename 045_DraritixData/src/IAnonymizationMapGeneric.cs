namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Non-generic part of an anonymization map.
/// </summary>
public interface IAnonymizationMapGeneric
{
    /// <summary>
    /// Preloads known mappings.
    /// </summary>
    void Preload(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Anonymization code that can be used to look up so as to reuse anonymized data
    /// in later anonymizations.
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Description of the anonymization objects and its original fields.
    /// </summary>
    string? Description { get; set; }

    /// <summary>
    /// Number of cached mappings.
    /// </summary>
    int NumberOfMappings { get; }

    /// <summary>
    /// Number of anonymizations, not in cache.
    /// </summary>
    int NumberOfAnonymizations { get; }

    /// <summary>
    /// Number of new anonymizations that had to be retried because they already
    /// had been issued before.
    /// </summary>
    int NumberOfMappingGenerationRetries { get; }

    /// <summary>
    /// Total duration of the anonymizations, excluding cached mappings.
    /// </summary>
    long DurationTotalTicks { get; }

    /// <summary>
    /// Minimum duration of an anonymization.
    /// </summary>
    long? DurationMinTicks { get; }

    /// <summary>
    /// Maximum duration of an anonymization.
    /// </summary>
    long? DurationMaxTicks { get; }

    /// <summary>
    /// String mappings by 'original' to 'mapped'.
    /// </summary>
    IEnumerable<KeyValuePair<string, string>> StringMappings { get; }
}
