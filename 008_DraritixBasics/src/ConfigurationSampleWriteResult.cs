#nullable enable

namespace Draritix.Basics;

/// <summary>
/// Outcome of writing the missing settings of a component into its sample configuration file.
/// </summary>
public enum ConfigurationSampleWriteResult
{
    /// <summary>
    /// The sample file already documents all settings of the component.
    /// </summary>
    Unchanged,

    /// <summary>
    /// The commented lines for the missing settings were appended to the sample file.
    /// </summary>
    Written,

    /// <summary>
    /// The sample file could not be written at its normal location due to missing permissions; it
    /// was written to the temporary folder instead.
    /// </summary>
    WrittenToTemporaryFolder,

    /// <summary>
    /// The sample file could not be written at all.
    /// </summary>
    Failed
}
