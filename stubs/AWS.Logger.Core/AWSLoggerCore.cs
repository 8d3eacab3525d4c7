// Stand-in for AWS.Logger.Core (not served): CloudWatch Logs cannot be reached here. The UniversalSQL Server only
// builds the writer from its settings; this stand-in keeps them and sends nothing.
namespace AWS.Logger.Core;

/// <summary>
/// A writer of messages to a CloudWatch Logs group.
/// </summary>
public class AWSLoggerCore
{
    /// <param name="owner">The caller's global state (Draritix.Basics.GlobalState).</param>
    /// <param name="executionOptions">The caller's execution options (Draritix.Basics.ExecutionOptions).</param>
    public AWSLoggerCore(object owner, object executionOptions, AWSLoggerConfig config, string logType)
    {
        Config = config;
        LogType = logType;
    }

    public AWSLoggerConfig Config { get; }

    public string LogType { get; }
}
