// Stand-in for AWS.Logger.Core (not served): the settings of a CloudWatch Logs writer, with the members the
// UniversalSQL Server sets.
using Amazon.Runtime;

namespace AWS.Logger;

/// <summary>
/// Settings of a writer to a CloudWatch Logs group.
/// </summary>
public class AWSLoggerConfig
{
    public AWSLoggerConfig(string logGroup)
    {
        LogGroup = logGroup;
    }

    public string LogGroup { get; }

    public string? Region { get; set; }

    public AWSCredentials? Credentials { get; set; }

    /// <summary>
    /// Messages kept at most while they wait to be sent.
    /// </summary>
    public int MaxQueuedMessages { get; set; } = 10000;

    public string? LogStreamNamePrefix { get; set; }

    public string? LogStreamNameSuffix { get; set; }

    public string? LibraryLogFileNamePath { get; set; }

    public TimeSpan BatchPushInterval { get; set; } = TimeSpan.FromSeconds(3);

    public int BatchSizeInBytes { get; set; } = 102400;
}
