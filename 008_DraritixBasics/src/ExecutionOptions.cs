using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reflection;

namespace Draritix.Basics;

/// <summary>
/// Execution options: the per-call context that travels beside the owner. It carries
/// cancellation, the identity of the caller and its user interface, billing, partitions, cache
/// switches, the trace span and a key/value data bag.
/// </summary>
public class ExecutionOptions
{
    public ExecutionOptions()
        : this((ExecutionOptions)null, null)
    {
    }

    public ExecutionOptions(string name)
        : this((ExecutionOptions)null, name)
    {
    }

    public ExecutionOptions(GlobalState owner, ExecutionOptions parent)
        : this(parent, owner?.Name)
    {
    }

    /// <summary>
    /// Creates options for a nested call: everything of <paramref name="parent"/> is taken over,
    /// except the identifier, which is new.
    /// </summary>
    public ExecutionOptions(ExecutionOptions parent, string name)
    {
        Id   = Guid.NewGuid();
        Name = name;

        if (parent != null)
        {
            parent.CopyTo(this);
        }
    }

    /// <summary>
    /// Unique identifier of these options.
    /// </summary>
    public Guid Id { get; private set; }

    /// <summary>
    /// Name of the operation for which the options were made.
    /// </summary>
    public string Name { get; set; }

    public Guid? ParentId { get; private set; }

    /// <summary>
    /// The options are used for a short-lived call only.
    /// </summary>
    public bool IsTemporary { get; set; }

    public CancellationToken CancellationToken { get; set; }

    /// <summary>
    /// The maximum discretion level of the user the call runs for; null when unknown.
    /// </summary>
    public int? DiscretionLevelOfUser { get; set; }

    /// <summary>
    /// Maximum duration in seconds of a statement; null for the default.
    /// </summary>
    public int? TimeoutSec { get; set; }

    /// <summary>
    /// The partitions to use; null or empty for the default partitions.
    /// </summary>
    public string[] Partitions { get; set; }

    public bool ForcePartitionsOutOfContext { get; set; }

    public string GuiLanguage { get; set; }
    public string GuiAction { get; set; }
    public string GuiModuleName { get; set; }
    public string GuiModuleVersion { get; set; }
    public string GuiOsUser { get; set; }
    public string GuiUser { get; set; }
    public IPAddress GuiExternalIpV6Address { get; set; }
    public ushort? GuiExternalIpV6Port { get; set; }

    public string RequestId { get; set; }
    public string InboundCorrelationIds { get; set; }
    public string PoolIdentityId { get; set; }
    public string PoolIdentityIdUnauthenticated { get; set; }
    public Guid? PartyUid { get; set; }
    public string Iwid { get; set; }
    public string UserEmailAddress { get; set; }
    public string CallingProviderAlias { get; set; }
    public string SessionIdentification { get; set; }

    public string BillingId { get; set; }
    public string BillingReference { get; set; }
    public string BillingPoolIdentityId { get; set; }

    public string CallerClientIdentifier { get; set; }
    public string CallerClientInfo { get; set; }
    public int? CallerAudSid { get; set; }
    public int? CallerSid { get; set; }
    public int? CallerPort { get; set; }
    public string CallerContext { get; set; }
    public string CallerClientCharset { get; set; }
    public string CallerClientDriver { get; set; }
    public string CallerClientVersion { get; set; }
    public string CallerDatabase { get; set; }
    public string CallerEvent { get; set; }
    public DateTime? CallerLogonTime { get; set; }
    public string CallerProcess { get; set; }
    public string CallerProgram { get; set; }

    public SessionIOOrigin SessionIOOrigin { get; set; }

    /// <summary>
    /// Identifier of the SQL execution that the call is part of.
    /// </summary>
    public Guid? SqlExecutionId { get; set; }

    /// <summary>
    /// Identifier of the UniversalSQL statement that the call is part of; null outside a statement.
    /// </summary>
    public Guid? SqlStatementId { get; set; }

    /// <summary>
    /// Roles the call acts in for row-level security; null while no roles are set.
    /// </summary>
    public RlsAclRoleEnumerable ActiveRoles { get; set; }

    /// <summary>
    /// Whether results may be served from and kept in the operational data store.
    /// </summary>
    public bool UseOperationalDataStore { get; set; }

    /// <summary>
    /// The debugger of the PSQL execution of the call; null when it is not debugged. Readers take
    /// the kind they handle from it (the debug context, an I/O observer or recorder).
    /// </summary>
    public object PSqlDebugContext { get; set; }

    /// <summary>
    /// Whether the discretion types of derived columns are determined from their sources.
    /// </summary>
    public bool DerivesDiscretionTypes { get; set; }

    /// <summary>
    /// Whether an aggregate that the data container declines must fail instead of being computed
    /// from all rows.
    /// </summary>
    public bool RefuseAggregatePushdownFallback { get; set; }

    /// <summary>
    /// The session input and output of these options is internal use only.
    /// </summary>
    public bool SessionIOIsInternalOnly { get; set; }

    /// <summary>
    /// Source of the statement being executed, such as a PSQL statement source.
    /// </summary>
    public object StatementSource { get; set; }

    public bool RetrieveFromDiskCache { get; set; }
    public int? RetrieveFromDiskCacheMaxAgeSec { get; set; }
    public bool StoreInDiskCache { get; set; }
    public int? StoreAnswerInDiskCacheMaxAgeSec { get; set; }
    public bool RetrieveFromHttpMemoryCache { get; set; }
    public int? RetrieveFromHttpMemoryCacheMaxAgeSec { get; set; }
    public bool StoreInHttpMemoryCache { get; set; }
    public string DiskCachePrefix { get; set; }

    /// <summary>
    /// Folder of the disk cache of public data, shared by all users; null for the default.
    /// </summary>
    public string PublicDiskCacheRootDirectory { get; set; }

    /// <summary>
    /// Folder of the disk cache of data kept permanently; null for the default.
    /// </summary>
    public string PermanentDataCacheRootDirectory { get; set; }

    /// <summary>
    /// Folder of the disk cache of data loaded incrementally; null for the default.
    /// </summary>
    public string IncDataCacheRootDirectory { get; set; }

    /// <summary>
    /// Folder of the disk cache of the data of the user; null for the default.
    /// </summary>
    public string UserDiskCacheRootDirectory { get; set; }

    /// <summary>
    /// The current trace span of the call.
    /// </summary>
    public Activity TraceSpan { get; set; }

    /// <summary>
    /// Data attached to the options; shared with the options cloned from them.
    /// </summary>
    public ConcurrentDictionary<string, object> Data { get; private set; } = new ConcurrentDictionary<string, object>(StringComparer.Ordinal);

    public bool TryGetData(string key, out object value)
    {
        return Data.TryGetValue(key, out value);
    }

    public void SetData(GlobalState owner, ExecutionOptions executionOptions, string key, object value)
    {
        Data[key] = value;
    }

    /// <summary>
    /// Adds the identification of the call to the data of an exception, as a validation exception
    /// does when raised: the request, the trace, the session and the inbound correlation
    /// identifiers. Values the exception holds already are kept.
    /// </summary>
    public void DecorateException(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
    {
        if (exception == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(RequestId))
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-request-id", RequestId, false);
        }

        string traceId = TraceActivity.GetTraceId();

        if (traceId != null)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-trace-id", traceId, false);
        }

        if (!string.IsNullOrEmpty(owner?.SessionId))
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-session-id", owner.SessionId, false);
        }

        if (!string.IsNullOrEmpty(InboundCorrelationIds))
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-inbound-correlation-ids", InboundCorrelationIds, false);
        }
    }

    /// <summary>
    /// Copies these options into <paramref name="target"/>, keeping the identifier of the target.
    /// </summary>
    private void CopyTo(ExecutionOptions target)
    {
        Guid id     = target.Id;
        string name = target.Name;

        foreach (PropertyInfo property in typeof(ExecutionOptions).GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (property.CanRead && property.GetSetMethod(true) != null && property.GetIndexParameters().Length == 0)
            {
                property.SetValue(target, property.GetValue(this));
            }
        }

        target.Id       = id;
        target.Name     = name ?? Name;
        target.ParentId = Id;
    }

    /// <summary>
    /// Copy of the options for a nested operation <paramref name="name"/>.
    /// </summary>
    public ExecutionOptions Clone(GlobalState owner, ExecutionOptions executionOptions, string name = null)
    {
        return new ExecutionOptions(executionOptions ?? this, name);
    }

    /// <summary>
    /// Copy of the options for the user interface action <paramref name="guiAction"/>.
    /// </summary>
    public ExecutionOptions CloneWithGuiAction(GlobalState owner, ExecutionOptions executionOptions, string guiAction, string cause)
    {
        ExecutionOptions result = Clone(owner, executionOptions, cause);
        result.GuiAction = guiAction;
        return result;
    }

    /// <summary>
    /// Starts a trace span for a call to an outside service, such as a web request.
    /// </summary>
    public TraceActivityScope StartActivityExternalTransactionLocked(GlobalState owner, string serviceName, string name, string naturalKey, string type, string subType = null)
    {
        TraceActivityScope scope = TraceActivity.Start(owner, this, $"{serviceName} {name}", ActivityKind.Client);
        scope.SetLabel("service", serviceName);
        scope.SetLabel("naturalKey", naturalKey);
        scope.SetLabel("type", type);
        scope.SetLabel("subType", subType);
        return scope;
    }

    /// <summary>
    /// Ends a span started by <see cref="StartActivityExternalTransactionLocked"/>, with the
    /// exception that ended the call and whether it succeeded, when known.
    /// </summary>
    public void EndActivityExternalTransactionLocked(GlobalState owner, TraceActivityScope scope, Exception exception = null, bool? success = null)
    {
        if (scope == null)
        {
            return;
        }

        if (exception != null)
        {
            scope.CaptureException(exception, true);
        }

        if (success.HasValue)
        {
            scope.SetLabel("success", success.Value);
        }

        scope.Dispose();
    }

    /// <summary>
    /// Starts a span for an operation within the call, such as a request or a step of a query.
    /// Span attributes are not localized.
    /// </summary>
    /// <param name="name">Friendly name of the span.</param>
    /// <param name="type">Type of the span, such as "request".</param>
    /// <param name="subType">Subtype of the span, such as "http".</param>
    /// <param name="action">Action of the span.</param>
    /// <param name="originCode">Message code of the site which starts the span.</param>
    public SpanInformation StartActivityLocked(GlobalState owner, string name, string type, string subType = null, string action = null, string originCode = null)
    {
        TraceActivityScope scope = TraceActivity.Start(owner, this, name, ActivityKind.Internal, originCode);
        scope.SetLabel("type", type);
        scope.SetLabel("subType", subType);
        scope.SetLabel("action", action);
        return new SpanInformation(scope);
    }

    /// <summary>
    /// Ends a span started by <see cref="StartActivityLocked"/>; nothing happens without a span.
    /// </summary>
    public void EndActivitySpanLocked(GlobalState owner, SpanInformation span)
    {
        span?.Scope.Dispose();
    }

    /// <summary>
    /// Keeps the Elastic APM transaction of the call in the data of these options.
    /// </summary>
    public void SetElasticApmTransactionLocked(GlobalState owner, Elastic.Apm.Api.ITransaction transaction)
    {
        Data[nameof(Elastic.Apm.Api.ITransaction)] = transaction;
    }

    /// <summary>
    /// Makes the activity of <paramref name="transaction"/> the trace span of these options; none
    /// without a transaction.
    /// </summary>
    public void SetActivityTransactionLocked(GlobalState owner, TraceActivityScope transaction)
    {
        TraceSpan = transaction?.Activity;
    }

    /// <summary>
    /// The Elastic APM transaction of the call kept by <see cref="SetElasticApmTransactionLocked"/>;
    /// null when there is none.
    /// </summary>
    public Elastic.Apm.Api.ITransaction GetActivityTransactionUnlocked(GlobalState owner)
    {
        return Data.TryGetValue(nameof(Elastic.Apm.Api.ITransaction), out object transaction) ? transaction as Elastic.Apm.Api.ITransaction : null;
    }

    /// <summary>
    /// Registers the exception on the Elastic APM transaction when it is to be sent with the error;
    /// nothing happens without a transaction.
    /// </summary>
    public void RegisterActivityExceptionUnlocked(GlobalState owner, Elastic.Apm.Api.ITransaction transaction, Exception exception, bool sendTransactionOnError)
    {
        if (transaction != null && sendTransactionOnError)
        {
            transaction.CaptureException(exception);
        }
    }

    private static ExecutionOptions current;

    /// <summary>
    /// The execution options of the process, for code that is not handed options by its caller.
    /// </summary>
    public static ExecutionOptions Current => GetDefaultExecutionOptionsWithoutWaiting(GlobalState.ForProperty(nameof(Current)), ref current, nameof(Current));

    public static ExecutionOptions GetDefaultExecutionOptions(GlobalState owner)
    {
        return GetDefaultExecutionOptions(owner, null, null, false, null);
    }

    public static ExecutionOptions GetDefaultExecutionOptions(GlobalState owner, Assembly assembly)
    {
        return GetDefaultExecutionOptions(owner, null, assembly, false, null);
    }

    /// <summary>
    /// The default options: the user interface language, the name and version of the module and
    /// the user of the operating system.
    /// </summary>
    /// <param name="parent">Options to take over; null for none.</param>
    /// <param name="assembly">Assembly of the module; null for the entry assembly.</param>
    /// <param name="excludeIpV6AddressLookup">Whether to leave out the lookup of the external address.</param>
    /// <param name="operation">Name of the operation.</param>
    public static ExecutionOptions GetDefaultExecutionOptions(GlobalState owner, ExecutionOptions parent, Assembly assembly, bool excludeIpV6AddressLookup = false, string operation = null, string methodName = null, bool isTemporary = false)
    {
        ExecutionOptions result = new ExecutionOptions(parent, operation ?? methodName ?? owner?.Name);
        result.IsTemporary = isTemporary;

        if (parent == null)
        {
            AssemblyName assemblyName = (assembly ?? Assembly.GetEntryAssembly() ?? typeof(ExecutionOptions).Assembly).GetName();

            result.GuiLanguage      = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            result.GuiModuleName    = assemblyName.Name;
            result.GuiModuleVersion = assemblyName.Version?.ToString();
            result.GuiOsUser        = Environment.UserName;

            if (!excludeIpV6AddressLookup)
            {
                result.GuiExternalIpV6Address = BaseSystemHelper.GetIpV6AddressUserExternal(owner, result);
            }
        }

        return result;
    }

    public static ExecutionOptions GetDefaultExecutionOptions(GlobalState owner, ExecutionOptions parent, bool isTemporary)
    {
        return GetDefaultExecutionOptions(owner, parent, null, false, null, null, isTemporary);
    }

    public static ExecutionOptions GetDefaultExecutionOptions(GlobalState owner, string operation = null, string methodName = null)
    {
        return GetDefaultExecutionOptions(owner, null, null, false, operation, methodName);
    }

    /// <summary>
    /// The default options without the lookups that may wait, made once and kept in <paramref name="cache"/>.
    /// </summary>
    public static ExecutionOptions GetDefaultExecutionOptionsWithoutWaiting(GlobalState owner, ref ExecutionOptions cache, string name = null)
    {
        ExecutionOptions result = Volatile.Read(ref cache);

        if (result == null)
        {
            result = GetDefaultExecutionOptions(owner, null, null, true, name);
            result = Interlocked.CompareExchange(ref cache, result, null) ?? result;
        }

        return result;
    }

    public static ExecutionOptions GetDefaultExecutionOptionsWithoutWaiting(GlobalState owner)
    {
        return GetDefaultExecutionOptions(owner, null, null, true, null);
    }

    /// <summary>
    /// Empty options for use while the software starts, when the defaults cannot be made yet.
    /// </summary>
    public static ExecutionOptions GetEmptyExecutionOptionsForBootstrapping(GlobalState owner, string name)
    {
        return new ExecutionOptions(name);
    }

    public override string ToString() => $"{Name} ({Id})";
}
