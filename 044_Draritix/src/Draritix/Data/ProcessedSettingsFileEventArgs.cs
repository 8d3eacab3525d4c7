using System;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Arguments of the event when a settings file was processed.
/// </summary>
public class ProcessedSettingsFileEventArgs : EventArgs
{
    /// <summary>
    /// Holds the result together with the context it was read in, so handlers can use the same
    /// owner and options.
    /// </summary>
    private readonly ReadSettingResult             readSettingResult;
    private readonly GlobalState          owner;
    private readonly ExecutionOptions executionOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessedSettingsFileEventArgs"/> class.
    /// </summary>
    public ProcessedSettingsFileEventArgs(GlobalState owner, ExecutionOptions executionOptions, ReadSettingResult readSettingResult)
    {
        this.owner             = owner;
        this.executionOptions  = executionOptions;
        this.readSettingResult = readSettingResult;
    }

    /// <summary>
    /// Result of reading a setting.
    /// </summary>
    public ReadSettingResult ReadSettingResult => readSettingResult;

    /// <summary>
    /// Processing owner instance.
    /// </summary>
    public GlobalState Owner => owner;

    /// <summary>
    /// Options for execution.
    /// </summary>
    public ExecutionOptions ExecutionOptions => executionOptions;
}
