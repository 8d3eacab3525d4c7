namespace Draritix.Basics;

/// <summary>
/// Settings of the trace to AWS CloudWatch, consulted when the trace of a product is switched to CloudWatch.
/// </summary>
[JsonDocumentation("Settings of the trace to AWS CloudWatch, used when the trace is switched to "
                   + "CloudWatch.",
                   Title          = "Trace Cloud Watch Runtime Settings",
                   AvailableSince = "27.1")]
public class TraceCloudWatchRuntimeSettings
{
    /// <summary>
    /// The AWS access key.
    /// </summary>
    [JsonDocumentation("The access key of the AWS account which writes the trace. A secret: it is never "
                       + "written to the trace or to the sample.",
                       Format = "password",
                       AvailableSince = "27.1")]
    public string? AccessKey { get; set; }

    /// <summary>
    /// The AWS secret key.
    /// </summary>
    [JsonDocumentation("The secret key of the AWS account which writes the trace. A secret: it is never "
                       + "written to the trace or to the sample.",
                       Format = "password",
                       AvailableSince = "27.1")]
    public string? SecretKey { get; set; }

    /// <summary>
    /// The AWS region.
    /// </summary>
    [JsonDocumentation("The AWS region of the log group.",
                       Example        = "eu-west-1",
                       AvailableSince = "27.1")]
    public string? Region { get; set; }

    /// <summary>
    /// The log group.
    /// </summary>
    [JsonDocumentation("The name of the log group which receives the trace.",
                       Example = "/draritix/production/trace/site/device",
                       AvailableSince = "27.1")]
    public string? Group { get; set; }
}
