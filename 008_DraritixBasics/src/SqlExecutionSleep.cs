using System;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// One recorded sleep: how much it was expected to take, how much time it actually took, and
/// where it originated from (message code, table, partition).
/// </summary>
[JsonDocumentation("One recorded sleep within a SQL execution: how long it actually took against how long it was expected to take, and the table, partition and message code it originated from.", Title = "Sql Execution Sleep", AvailableSince = "25.0")]
public sealed class SqlExecutionSleep
{
    /// <summary>
    /// Shared by all instances, so ids come from one process-wide sequence that starts at 1.
    /// </summary>
    private static long _idLast;
    
    /// <summary>
    /// Identifier of the sleep, unique within the process.
    /// </summary>
    [JsonProperty("Id", Order = 10)]
    [JsonPropertyOrder(10)]
    [JsonPropertyName("Id")]        
    [JsonDocumentation("Identifier of the sleep, unique within the process.", AvailableSince = "25.0")]
    public long Id
    {
        get;
        set;
    }
    
    /// <inheritdoc cref="MessageCodeOrigin"/>
    private string _messageCodeOrigin;
    
    /// <summary>
    /// Code of the message that caused the sleep.
    /// </summary>
    [JsonProperty("MessageCodeOrigin", Order = 20)]
    [JsonPropertyOrder(20)]
    [JsonPropertyName("MessageCodeOrigin")]        
    [JsonDocumentation("Code of the message that caused the sleep.", AvailableSince = "25.0")]
    public string MessageCodeOrigin
    {
        get
        {
            return _messageCodeOrigin;
        }
        set
        {
            _messageCodeOrigin = value;
        }
    }
    
    /// <summary>
    /// Description of what caused the sleep.
    /// </summary>
    [JsonProperty("DescriptionOrigin", Order = 30)]
    [JsonPropertyOrder(30)]
    [JsonPropertyName("DescriptionOrigin")]        
    [JsonDocumentation("Description of what caused the sleep.", AvailableSince = "25.0")]
    public string DescriptionOrigin
    {
        get
        {
            return _descriptionOrigin;
        }
        set
        {
            _descriptionOrigin = value;
        }
    }
    
    /// <inheritdoc cref="DescriptionOrigin"/>
    private string _descriptionOrigin;
    
    /// <inheritdoc cref="Partition"/>
    private string _partition;
    
    /// <summary>
    /// Partition the sleep occurred on.
    /// </summary>
    [JsonProperty("Partition", Order = 50)]
    [JsonPropertyOrder(50)]
    [JsonPropertyName("Partition")]        
    [JsonDocumentation("Partition the sleep occurred on.", AvailableSince = "25.0")]
    public string Partition
    {
        get
        {
            return _partition;
        }
        set
        {
            _partition = value;
        }
    }
    
    /// <inheritdoc cref="TableName"/>
    private string _tableName;
    
    /// <summary>
    /// Name of the table the sleep occurred on.
    /// </summary>
    [JsonProperty("TableName", Order = 40)]
    [JsonPropertyOrder(40)]
    [JsonPropertyName("TableName")]        
    [JsonDocumentation("Name of the table the sleep occurred on.", AvailableSince = "25.0")]
    public string TableName
    {
        get
        {
            return _tableName;
        }
        set
        {
            _tableName = value;
        }
    }
    
    /// <summary>
    /// Date and time (UTC) the sleep started.
    /// </summary>
    [JsonProperty("StartUtc", Order = 80)]
    [JsonPropertyOrder(80)]
    [JsonPropertyName("StartUtc")]        
    [JsonDocumentation("Date and time (UTC) the sleep started.", Example = "2026-01-01T00:00:00Z", AvailableSince = "25.0")]
    public DateTime StartUtc;
    
    /// <summary>
    /// Date and time (UTC) the sleep ended.
    /// </summary>
    [JsonProperty("EndUtc", Order = 90)]
    [JsonPropertyOrder(90)]
    [JsonPropertyName("EndUtc")]        
    [JsonDocumentation("Date and time (UTC) the sleep ended.", Example = "2026-01-01T00:00:00Z", AvailableSince = "25.0")]
    public DateTime EndUtc;

    /// <inheritdoc cref="ActualDurationMs"/>
    private double _actualDurationMs;
    
    /// <summary>
    /// Duration the sleep actually took, in milliseconds.
    /// </summary>
    [JsonProperty("ActualMs", Order = 60)]
    [JsonPropertyOrder(60)]
    [JsonPropertyName("ActualMs")]        
    [JsonDocumentation("Duration the sleep actually took, in milliseconds.", AvailableSince = "25.0")]
    public double ActualDurationMs
    {
        get
        {
            return _actualDurationMs;
        }
        set
        {
            _actualDurationMs = value;
        }
    }
    
    /// <inheritdoc cref="ExpectedDurationMs"/>
    private double _expectedDurationMs;
    
    /// <summary>
    /// Duration the sleep was expected to take, in milliseconds.
    /// </summary>
    [JsonProperty("ExpectedDurationMs", Order = 70)]
    [JsonPropertyOrder(70)]
    [JsonPropertyName("ExpectedDurationMs")]        
    [JsonDocumentation("Duration the sleep was expected to take, in milliseconds.", AvailableSince = "25.0")]
    public double ExpectedDurationMs
    {
        get
        {
            return _expectedDurationMs;
        }
        set
        {
            _expectedDurationMs = value;
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Basics.SqlExecutionSleep</c>.
    ///
    /// Available in JSON output to tell a reader what the object is.
    /// </summary>
    private readonly string _metadataType = typeof(SqlExecutionSleep).FullName;
    
    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Basics.SqlExecutionSleep</c>,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]        
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.SqlExecutionSleep, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.SqlExecutionSleep", AvailableSince = "25.0")]
    public string MetadataType
    {
        get
        {
            return _metadataType;
        }
    }
    
    /// <summary>
    /// Constructs a deserializable sleep.
    /// </summary>
    public SqlExecutionSleep()
    {
    }
    
    /// <summary>
    /// Constructs a sleep.
    /// </summary>
    public SqlExecutionSleep(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        string?         messageCodeOrigin,
        string?         descriptionOrigin,
        string?         partitionCode,
        string?         tableName,
        double          expectedDurationMs,
        double          actualDurationMs,
        DateTime        startUtc,
        DateTime        endUtc)
    {
        try
        {
            // Interlocked keeps ids unique when sleeps are built on several threads at once.
            Id                  = Interlocked.Increment(ref _idLast);
            MessageCodeOrigin   = messageCodeOrigin;
            DescriptionOrigin   = descriptionOrigin;
            Partition           = partitionCode;
            TableName           = tableName;
            ExpectedDurationMs  = expectedDurationMs;
            ActualDurationMs    = actualDurationMs;
            StartUtc            = startUtc;
            EndUtc              = endUtc;
        }
        catch
        {
            // Rethrows as-is, so a failure leaves the caller with no instance and the id already
            // consumed.
            throw;
        }
    }

    /// <summary>
    /// Description of this sleep, for reporting.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(128);
        // N0 rounds to whole milliseconds with group separators from the current culture; for
        // example, 1234.6 gives "1,235" in an en-US culture.
        sb.Append(ActualDurationMs.ToString("N0"));
        sb.Append("ms");
        sb.Append(", expected ");
        sb.Append(ExpectedDurationMs.ToString("N0"));
        sb.Append("ms");

        if (!string.IsNullOrEmpty(MessageCodeOrigin))
        {
            sb.Append(", origin ");
            sb.Append(MessageCodeOrigin);
        }

        // The parenthesised part is left out when both table and partition are empty, giving just
        // "250ms, expected 200ms" or that text with an origin.
        if (!string.IsNullOrEmpty(TableName) || !string.IsNullOrEmpty(Partition))
        {
            sb.Append(" (");

            // With both set the output is "Orders / P1"; with only one set, just that one appears
            // without a separator.
            if (!string.IsNullOrEmpty(TableName) && !string.IsNullOrEmpty(Partition))
            {
                sb.Append(TableName);
                sb.Append(" / ");
                sb.Append(Partition);
            }
            else if (!string.IsNullOrEmpty(TableName))
            {
                sb.Append(TableName);
            }
            else if (!string.IsNullOrEmpty(Partition))
            {
                sb.Append(Partition);
            }

            sb.Append(")");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Clones this object.
    /// </summary>
    public SqlExecutionSleep Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The constructor draws a new id, which the initializer then replaces with this id, so a
        // clone compares as the same sleep by Id. The shared counter still advances by one.
        return new SqlExecutionSleep(owner, executionOptions, MessageCodeOrigin, DescriptionOrigin, Partition,
            TableName,
            ExpectedDurationMs, ActualDurationMs, StartUtc, EndUtc)
        {
            Id = Id
        };
    }
}
