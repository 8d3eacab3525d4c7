using System;
using System.Buffers;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Serialization;

using Draritix.Basics;




namespace Draritix.Data;

/// <summary>
/// Bookkeeping to associate the log entry to the original SQL statement, etc.
/// </summary>
public class ResultSetAuditInformation
{
    /// <summary>
    /// Each instance gets a new identifier at construction, so a clone or a deserialized copy keeps
    /// its own value only when Id is assigned explicitly.
    /// </summary>
    private Guid? _Id = Uuid7Utility.CreateNew();

    /// <summary>
    /// This is set once the object has been serialized for the execution profile log, and nothing
    /// shown resets it.
    /// </summary>
    private bool _isUsedByLogExecutionProfile = false;

    private string? _ActionDatabaseFullName;

    private string? _activeConnectionProviderName;

    private string? _activeDataContainerProviderAbbreviation;

    private UserInformation? _UserInformation;

    /// <summary>
    /// This is shared by all instances and is used only by the parameterless UserInformation
    /// getter, which has no owner or options of its own.
    /// </summary>
    private readonly static GlobalState GlobalStateForUserInformation = GlobalState.ForAuto(nameof(ResultSetAuditInformation), nameof(UserInformation));

    /// <summary>
    /// This is filled lazily through a ref parameter by the UserInformation getter and is shared
    /// across every instance.
    /// </summary>
    private static ExecutionOptions? _defaultExecutionOptions;

    private SqlExecutionSteps _SqlExecutionSteps = new ();

    private string? _FingerPrint;

    private string? _DataContainerId;

    private string? _BillingId;

    private string? _BillingPoolIdentityId;

    private string? _BillingReference;

    private string? _PoolIdentity;

    private string? _SqlStatement;

    private string? _ParameterValues;

    /// <summary>
    /// The creation time is stamped when the object is constructed, and Clone copies it rather than
    /// taking a fresh time.
    /// </summary>
    private DateTime? _CreationDateTimeUtc = DateTime.UtcNow;

    private DateTime? _SessionStartDateTimeUtc;

    private string? _SessionId;

    private string? _Name;

    private bool? _Show;

    private bool? _OmitWhenEmpty;

    private long? _RowCount;

    private long? _FillBufferGetBytes;

    private long? _FillDiskReadBytes;

    private double? _FillCpuTimeMs;

    private double? _FillElapsedTimeMs;

    private int? _ManagedThreadId;

    private int? _TaskId;

    private string? _RequestId;

    private string? _TraceId;

    private string? _InboundCorrelationIds;


    public ResultSetAuditInformation()
    {
        // The parameterless constructor leaves the correlation ids empty but still records the
        // task and thread that created the object.
        RequestId = null;
        TraceId = null;
        InboundCorrelationIds = null;
        // Task.CurrentId is null when no task is running, so TaskId can be null.
        TaskId = Task.CurrentId;
        ManagedThreadId = System.Environment.CurrentManagedThreadId;
    }


    /// <summary>
    /// The owner argument is not used here, and the request and correlation ids come from the
    /// options while the trace id comes from the current trace activity.
    /// </summary>
    public ResultSetAuditInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
        RequestId = executionOptions.RequestId;
        TraceId = TraceActivity.GetTraceId();
        InboundCorrelationIds = executionOptions.InboundCorrelationIds;
        TaskId = Task.CurrentId;
        ManagedThreadId = System.Environment.CurrentManagedThreadId;
    }


    /// <summary>
    /// Gets or sets the identifier for the ResultSet.
    /// </summary>
    [XmlElement(ElementName = "Id")]
    public Guid? Id
    {
        get
        {
            return _Id;
        }

        set 
        {
            _Id = value;
        }
    }

    /// <summary>
    /// Gets or sets the full name of the database for the ResultSet.
    /// </summary>
    [XmlElement(ElementName = "ActionConnectionFullName")]
    public string ActionDatabaseFullName
    {
        get
        {
            return _ActionDatabaseFullName;
        }

        set
        {
            // Provider and container names repeat across many result sets, so they are interned,
            // and the null-forgiving operator hides that a null value stays null.
            _ActionDatabaseFullName = MemoryUtility.StringInternOptional(value, true)!;
        }
    }

    /// <summary>
    /// Gets or sets the name of the provider underlying the connection.
    /// </summary>
    [XmlElement(ElementName = "ActiveConnectionProviderName")]
    public string ActiveDataContainerProviderName
    {
        get
        {
            return _activeConnectionProviderName;
        }

        set
        {
            _activeConnectionProviderName = MemoryUtility.StringInternOptional(value, true)!;
        }
    }

    /// <summary>
    /// Gets or sets the abbreviation for the data connector provider of the active data container.
    /// </summary>
    [XmlElement(ElementName = "ActiveDataContainerProviderAbbreviation")]
    public string? ActiveDataContainerProviderAbbreviation
    {
        get
        {
            return _activeDataContainerProviderAbbreviation;
        }

        set
        {
            _activeDataContainerProviderAbbreviation = MemoryUtility.StringInternOptional(value, true)!;
        }
    }

    /// <summary>
    /// Gets or sets the information of the current user.
    /// </summary>
    [XmlElement(ElementName = "UserInformation")]
    public UserInformation? UserInformation
    {
        get
        {
            // Reading this property creates and caches a UserInformation on first access, so the
            // getter has a side effect and never returns null.
            return GetUserInformation(GlobalStateForUserInformation, ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(GlobalStateForUserInformation, ref _defaultExecutionOptions, nameof(UserInformation)));
        }

        set
        {
            _UserInformation = value;
        }
    }

    /// <summary>
    /// This creates the user information lazily for the given owner and options, and later calls
    /// return the cached object even when their arguments differ.
    /// </summary>
    public UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_UserInformation == null)
        {
            _UserInformation = new UserInformation(owner, executionOptions);
        }

        return _UserInformation;
    }


    /// <summary>
    /// Gets or sets the SQL execution steps used by the provider.
    /// </summary>
    [XmlElement(ElementName = "SqlExecutionSteps")]
    public SqlExecutionSteps SqlExecutionSteps
    {
        get
        {
            return _SqlExecutionSteps;
        }

        set
        {
            _SqlExecutionSteps = value;
        }
    }

    /// <summary>
    /// Gets or sets the (latest) fingerprint of this ResultSet.
    /// </summary>
    [XmlElement(ElementName = "FingerPrint")]
    public string FingerPrint
    {
        get
        {
            return _FingerPrint;
        }

        set
        {
            _FingerPrint = value;
        }
    }


    [XmlElement(ElementName = "DataContainerId")]
    public string DataContainerId
    {
        get
        {
            return _DataContainerId;
        }

        set
        {
            _DataContainerId = MemoryUtility.StringInternOptional(value, true)!;
        }
    }


    [XmlElement(ElementName = "BillingId")]
    public string BillingId
    {
        get
        {
            return _BillingId;
        }

        set
        {
            _BillingId = MemoryUtility.StringInternOptional(value, true)!;
        }
    }


    [XmlElement(ElementName = "BillingPoolIdentityId")]
    public string BillingPoolIdentityId
    {
        get
        {
            return _BillingPoolIdentityId;
        }

        set
        {
            _BillingPoolIdentityId = MemoryUtility.StringInternOptional(value, true)!;
        }
    }


    [XmlElement(ElementName = "BillingReference")]
    public string BillingReference
    {
        get
        {
            return _BillingReference;
        }

        set
        {
            _BillingReference = MemoryUtility.StringInternOptional(value, true)!;
        }
    }


    [XmlElement(ElementName = "PoolIdentity")]
    public string PoolIdentity
    {
        get
        {
            return _PoolIdentity;
        }

        set
        {
            _PoolIdentity = MemoryUtility.StringInternOptional(value, true)!;
        }
    }

    /// <summary>
    /// Gets or sets the SQL statement.
    /// </summary>
    [XmlElement(ElementName = "SqlStatement")]
    public string SqlStatement
    {
        get
        {
            return _SqlStatement;
        }

        set
        {
            _SqlStatement = value;
        }
    }

    /// <summary>
    /// Gets or sets the (batch mode style) parameter values. May be null.
    /// </summary>
    [XmlElement(ElementName = "ParameterValues")]
    public string ParameterValues
    {
        get
        {
            return _ParameterValues;
        }

        set
        {
            _ParameterValues = value;
        }
    }


    /// <summary>
    /// Gets or sets the UTC creation date time for the ResultSet.
    /// </summary>
    [XmlElement(ElementName = "CreationDateTime")]
    public DateTime? CreationDateTimeUtc
    {
        get
        {
            return _CreationDateTimeUtc;
        }

        set
        {
            _CreationDateTimeUtc = value;
        }
    }

    /// <summary>
    /// Gets or sets the start of the session.
    /// </summary>
    [XmlElement(ElementName = "SessionStartDateTime")]
    public DateTime? SessionStartDateTimeUtc
    {
        get
        {
            return _SessionStartDateTimeUtc;
        }

        set
        {
            _SessionStartDateTimeUtc = value;
        }
    }


    /// <summary>
    /// Gets or sets the identifier of the session to which the ResultSet belongs.
    /// </summary>
    [XmlElement(ElementName = "SessionId")]
    public string SessionId
    {
        get
        {
            return _SessionId;
        }

        set
        {
            _SessionId = value;
        }
    }


    [XmlElement(ElementName = "Name")]
    public string Name
    {
        get
        {
            return _Name;
        }

        set
        {
            _Name = value;
        }
    }


    /// <summary>
    /// Gets or sets whether this ResultSet is a show statement, e.g. no INSERT, UPDATE, DELETE or SELECT.
    /// </summary>
    [XmlElement(ElementName = "Show")]
    public bool? Show
    {
        get
        {
            return _Show;
        }

        set
        {
            _Show = value;
        }
    }


    /// <summary>
    /// Gets or sets whether this ResultSet should be omitted when it contains no data.
    /// </summary>
    [XmlElement(ElementName = "OmitWhenEmpty")]
    public bool? OmitWhenEmpty
    {
        get
        {
            return _OmitWhenEmpty;
        }

        set
        {
            _OmitWhenEmpty = value;
        }
    }

    /// <summary>
    /// Gets or sets the number of rows in the ResultSet.
    /// </summary>
    [XmlElement(ElementName = "RowCount")]
    public long? RowCount
    {
        get
        {
            return _RowCount;
        }

        set
        {
            _RowCount = value;
        }
    }

    /// <summary>
    /// Gets or sets the number of bytes read from the underlying data provider.
    /// </summary>
    [XmlElement(ElementName = "FillBufferGetBytes")]
    public long? FillBufferGetBytes
    {
        get
        {
            return _FillBufferGetBytes;
        }

        set
        {
            _FillBufferGetBytes = value;
        }
    }

    /// <summary>
    /// Gets or sets the number of bytes read from the disk, e.g. as triggered by sorting operations not executed remote and in-memory.
    /// </summary>
    [XmlElement(ElementName = "FillDiskReadBytes")]
    public long? FillDiskReadBytes
    {
        get
        {
            return _FillDiskReadBytes;
        }

        set
        {
            _FillDiskReadBytes = value;
        }
    }

    /// <summary>
    /// Gets or sets the time waiting on the CPU.
    /// </summary>
    [XmlElement(ElementName = "FillCpuTimeMs")]
    public double? FillCpuTimeMs
    {
        get
        {
            return _FillCpuTimeMs;
        }

        set
        {
            _FillCpuTimeMs = value;
        }
    }

    /// <summary>
    /// Gets or sets the IPV6 formatted external Ip address for the connection associated with the ResultSet. May be null if the connection was not local.
    /// </summary>
    [XmlElement(ElementName = "GuiExternalIpV6Address")]
    public string GuiExternalIpV6Address { get; set; }

    /// <summary>
    /// Gets or sets the external Ip address port for the connection associated with the ResultSet. May be null if the connection was not local.
    /// </summary>
    [XmlElement(ElementName = "GuiExternalIpV6Port")]
    public ushort? GuiExternalIpV6Port { get; set; }

    /// <summary>
    /// Gets or sets the UTC time at which fetch started.
    /// </summary>
    [XmlElement(ElementName = "StartFetchUtc")]
    public DateTime? StartFetchUtc { get; set; }

    /// <summary>
    /// Gets or sets the UTC time at which fetch ended.
    /// </summary>
    [XmlElement(ElementName = "EndFetchUtc")]
    public DateTime? EndFetchUtc { get; set; }

    /// <summary>
    /// Gets or sets the wall clock time for the full fetch process.
    /// </summary>
    [XmlElement(ElementName = "FillElapsedTimeMs")]
    public double? FillElapsedTimeMs
    {
        get
        {
            return _FillElapsedTimeMs;
        }

        set
        {
            _FillElapsedTimeMs = value;
        }
    }

    /// <summary>
    /// Gets or sets the C#/.NET managed thread identifier, e.g. <see cref="Environment.CurrentManagedThreadId"/>.
    /// </summary>
    [XmlElement(ElementName = "ManagedThreadId")]
    public int? ManagedThreadId
    {
        get
        {
            return _ManagedThreadId;
        }

        set
        {
            _ManagedThreadId = value;
        }
    }

    /// <summary>
    /// Gets or sets the C#/.NET Task identifier, e.g. <see cref="Task.Id"/>.
    /// </summary>
    [XmlElement(ElementName = "TaskId")]
    public int? TaskId
    {
        get
        {
            return _TaskId;
        }

        set
        {
            _TaskId = value;
        }
    }

    /// <summary>
    /// Gets or sets the (HTTPS header) request identifier.
    /// </summary>
    [XmlElement(ElementName = "RequestId")]
    public string? RequestId
    {
        get
        {
            return _RequestId;
        }

        set
        {
            _RequestId = value;
        }
    }

    /// <summary>
    /// Gets or sets the (HTTPS header) trace identifier.
    /// </summary>
    [XmlElement(ElementName = "TraceId")]
    public string? TraceId
    {
        get
        {
            return _TraceId;
        }

        set
        {
            _TraceId = value;
        }
    }

    /// <summary>
    /// Gets or sets the (HTTPS header) inbound correlation identifiers.
    /// </summary>
    [XmlElement(ElementName = "InboundCorrelationIds")]
    public string? InboundCorrelationIds
    {
        get
        {
            return _InboundCorrelationIds;
        }

        set
        {
            _InboundCorrelationIds = value;
        }
    }

    public ResultSetAuditInformation Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The new instance gets a fresh Id and fresh correlation data from the constructor, and
        // the copied values below then overwrite the correlation ids with this instance's values.
        return new ResultSetAuditInformation(owner, executionOptions)
        {
            ActionDatabaseFullName = ActionDatabaseFullName,
            ActiveDataContainerProviderAbbreviation = ActiveDataContainerProviderAbbreviation,
            ActiveDataContainerProviderName = ActiveDataContainerProviderName,
            BillingId = BillingId,
            BillingPoolIdentityId = BillingPoolIdentityId,
            BillingReference = BillingReference,
            CreationDateTimeUtc = CreationDateTimeUtc,
            DataContainerId = DataContainerId,
            EndFetchUtc = EndFetchUtc,
            FillBufferGetBytes = FillBufferGetBytes,
            FillCpuTimeMs = FillCpuTimeMs,
            FillDiskReadBytes = FillDiskReadBytes,
            FillElapsedTimeMs = FillElapsedTimeMs,
            FingerPrint = FingerPrint,
            GuiExternalIpV6Address = GuiExternalIpV6Address,
            GuiExternalIpV6Port = GuiExternalIpV6Port,
            InboundCorrelationIds = InboundCorrelationIds,
            ManagedThreadId = ManagedThreadId,
            Name = Name,
            OmitWhenEmpty = OmitWhenEmpty,
            ParameterValues = ParameterValues,
            RequestId = RequestId,
            TraceId = TraceId,
            RowCount = RowCount,
            SessionId = SessionId,
            SessionStartDateTimeUtc = SessionStartDateTimeUtc,
            Show = Show,
            SqlExecutionSteps = SqlExecutionSteps.Clone(owner, executionOptions),
            SqlStatement = SqlStatement,
            StartFetchUtc = StartFetchUtc,
            TaskId = TaskId,
            UserInformation = GetUserInformation(owner, executionOptions).Clone(owner, executionOptions)
        };
    }

    /// <summary>
    /// Returns the JSON representation of this object.
    /// </summary>
    /// <returns>See above.</returns>
    public string GetLogExecutionProfileJson(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // This records that the object was used for profile logging before it is serialized.
        _isUsedByLogExecutionProfile = true;
        // Null members are left out of the output, and the trailing newline gives one JSON entry
        // per line.
        return System.Text.Json.JsonSerializer.Serialize(this, JsonSerializerOptions) + "\n";
    }


    private readonly static JsonSerializerOptions JsonSerializerOptions = new ()
    {
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
        Encoder = BasicJsonUtility.DefaultJsonEncoder
    };


    public int GetNumberOfSqlExecutionStepsInTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SqlExecutionSteps.GetSqlExecutionStepsInTreeForRead(owner, executionOptions).Count();
    }


    public double? GetDurationOnIoMsInTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Sum over nullable doubles skips nulls and returns zero when the sequence is empty, so
        // this is never null in practice.
        return SqlExecutionSteps.GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions).Select(i => i.DurationOnIoMs).Sum(i => i);
    }


    public double? GetDurationOnSleepMsInTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SqlExecutionSteps.GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions).Select(i => i.DurationOnSleepMs).Sum(i => i);
    }


    public double? GetDurationOnCpuMsInTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SqlExecutionSteps.GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions).Select(i => i.DurationOnCpuMs).Sum(i => i);
    }

    public long? GetNumberOfSessionGalvodorInTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This counts every logged session I/O in the whole tree, including nested steps.
        return SqlExecutionSteps.GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions).Count();
    }

    public long? GetHeapBytesAllocated(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The total stays null unless at least one step reports a value, so a missing measurement
        // is not confused with a measured zero.
        long total = 0;
        bool found = false;

        // This walks only the top-level steps and not the whole tree, unlike the other totals.
        foreach (var executionStep in SqlExecutionSteps)
        {
            if (executionStep.HeapBytesAllocated.HasValue)
            {
                total += executionStep.HeapBytesAllocated.Value;
                found = true;
            }
        }

        return found ? total : null;
    }

    public long? GetThreadCpuTimeNs(GlobalState owner, ExecutionOptions executionOptions)
    {
        long total = 0;
        bool found = false;

        foreach (var executionStep in SqlExecutionSteps)
        {
            if (executionStep.ThreadCpuTimeNs.HasValue)
            {
                total += executionStep.ThreadCpuTimeNs.Value;
                found = true;
            }
        }

        return found ? total : null;
    }

    public long? GetRowsWrittenInTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        long total = 0;
        bool found = false;

        foreach (var executionStep in SqlExecutionSteps.GetSqlExecutionStepsInTreeForRead(owner, executionOptions))
        {
            // Only the outermost WriteResult steps are counted, because nested ones would count
            // the same rows again. For example, an outer write of 100 rows that contains an inner
            // write of 100 rows adds up to 100, not 200.
            if (executionStep.Kind == SqlExecutionStepKind.DataContainerWrite && executionStep.RowsOut.HasValue
                && !HasWriteResultAncestor(executionStep))
            {
                total += executionStep.RowsOut.Value;
                found = true;
            }
        }

        return found ? total : null;
    }

    /// <summary>
    /// This walks the Parent chain up to the root and returns false for a null step or a step
    /// without a parent.
    /// </summary>
    private static bool HasWriteResultAncestor(SqlExecutionStep? step)
    {
        for (var current = step?.Parent; current != null; current = current.Parent)
        {
            if (current.Kind == SqlExecutionStepKind.DataContainerWrite)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Completes the measurements, e.g. using data from the SQL execution steps.
    /// </summary>
    public void CompleteMeasurementsFromSqlExecutionSteps(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!FillCpuTimeMs.HasValue)
        {
            var threadCpuTimeNs = GetThreadCpuTimeNs(owner, executionOptions);

            if (threadCpuTimeNs.HasValue)
            {
                // The thread CPU time is converted from nanoseconds to milliseconds, for example
                // 2,500,000 ns becomes 2.5 ms.
                FillCpuTimeMs = threadCpuTimeNs.Value / 1000000d;
            }
        }

        if (!FillBufferGetBytes.HasValue)
        {
            // This sums the bytes received by session I/Os and stays unset when none of them
            // reports a value.
            long bufferGetBytes = 0;
            bool foundSessionIo = false;

            foreach (var sessionIo in SqlExecutionSteps.GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions))
            {
                if (sessionIo.BytesReceived.HasValue)
                {
                    bufferGetBytes += sessionIo.BytesReceived.Value;
                    foundSessionIo = true;
                }
            }

            if (foundSessionIo)
            {
                FillBufferGetBytes = bufferGetBytes;
            }
        }

        if (!FillDiskReadBytes.HasValue)
        {
            long diskReadBytes = 0;
            bool foundFileRead = false;

            foreach (var executionStep in SqlExecutionSteps.GetSqlExecutionStepsInTreeForRead(owner, executionOptions))
            {
                var executionFileReads = executionStep.FileReadsOrNull;
                
                if (executionFileReads != null)
                {
                    // This sums the bytes each step planned to read from files, and only steps
                    // that have a file-read record count toward the total.
                    diskReadBytes += executionFileReads.BytesToRead;
                    foundFileRead = true;
                }
            }

            if (foundFileRead)
            {
                FillDiskReadBytes = diskReadBytes;
            }
        }
    }

    /// <summary>
    /// Complete the Fingerprint as a SHA-256 encoded value.
    /// </summary>
    public void CompleteFingerPrint(GlobalState owner, ExecutionOptions executionOptions)
    {
        // An existing fingerprint is never recomputed, and no fingerprint is made without a
        // statement.
        if (!string.IsNullOrEmpty(FingerPrint) || string.IsNullOrEmpty(SqlStatement))
        {
            return;
        }


        // Parameter values are joined after a newline, so the same statement run with different
        // parameters gives a different hash.
        var fingerPrintValue =
            string.IsNullOrEmpty(ParameterValues)
            ? SqlStatement
            : SqlStatement + "\n" + ParameterValues;


        // The hash input is UTF-8 without a byte order mark, so the same text always gives the
        // same fingerprint.
        FingerPrint = Encryption.DetermineSha256Hash(owner, executionOptions, EncodingUtility.Utf8NoBom.GetBytes(fingerPrintValue));
    }

    public override string ToString()
    {
        // ToString cannot take parameters, so the owner and options come from the ambient context.
        var owner = ToStringContext.GlobalState;
        var executionOptions = ToStringContext.ExecutionOptions;

        var sb = new StringBuilder(128);

        sb.Append(Id);
        sb.Append(": ");
        sb.Append(GetNumberOfSqlExecutionStepsInTree(owner, executionOptions));
        sb.Append(" steps, ");

        var totalSessionGalvoDor = GetNumberOfSessionGalvodorInTree(owner, executionOptions);

        if (totalSessionGalvoDor.HasValue)
        {
            // When there are no I/Os, the output shows only the count and leaves out the all-zero
            // durations.
            if (totalSessionGalvoDor == 0L)
            {
                sb.Append(totalSessionGalvoDor);
                sb.Append(" session I/Os");
            }
            else
            {
                sb.Append(totalSessionGalvoDor);
                sb.Append(" session I/Os, I/O ");
                sb.Append(GetDurationOnIoMsInTree(owner, executionOptions));
                sb.Append(" ms, sleep ");
                sb.Append(GetDurationOnSleepMsInTree(owner, executionOptions));
                sb.Append(" ms, CPU ");
                sb.Append(GetDurationOnCpuMsInTree(owner, executionOptions));
                sb.Append(" ms");
            }
        }

        return sb.ToString();
    }
}
