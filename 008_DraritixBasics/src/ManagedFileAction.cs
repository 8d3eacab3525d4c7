using System;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// A managed file we created or deleted.
/// </summary>
public class ManagedFileAction
{
  /// <summary>
  /// Id of the process that caused us to get this file on our plate.
  /// </summary>
  public uint? ProcessId
  {
    get;
    private set;
  }

  /// <summary>
  /// Current session (primarily used for tagging in-memory data).
  /// </summary>
  public string SessionId
  {
    get;
    private set;
  }

  /// <summary>
  /// To be able to associate a cancel action to a execution step (dashboards!)
  /// </summary>
  public long? SqlExecutionStepId
  {
    get;
    set;
  }

  /// <summary>
  /// The data container - often a back-end server, database or something that requires managing partitions and target tables.
  /// </summary>
  public string DataContainerId
  {
    get;
    set;
  }

  /// <summary>
  /// Name of the underlying provider.
  /// </summary>
  public string ProviderName
  {
    get;
    set;
  }

  /// <summary>
  /// The code of the partition that contains the information.
  /// </summary>
  public string PartitionCode
  {
    get;
    set;
  }

  /// <summary>
  /// The catalog as used in Draritix SQL.
  /// </summary>
  public string CatalogName
  {
    get;
    set;
  }

  /// <summary>
  /// The scheme as used in Draritix SQL.
  /// </summary>
  public string SchemaName
  {
    get;
    set;
  }

  /// <summary>
  /// The object / table / entity from which the information will be retrieved.
  /// </summary>
  public string TableName
  {
    get;
    set;
  }

  /// <summary>
  /// Normalized name for this table.
  /// </summary>
  public string CallSafeNameOverrule
  {
    get;
    set;
  }

  /// <summary>
  /// The main billing identification.
  /// </summary>
  public string BillingId
  {
    get;
    set;
  }

  /// <summary>
  /// The computer from which Draritix is called.
  /// </summary>
  public string GuiMachine
  {
    get;
    set;
  }

  /// <summary>
  /// Name of the underlying provider.
  /// </summary>
  public string CallingProviderAlias
  {
    get;
    set;
  }

  /// <summary>
  /// Request id for web calls.
  /// </summary>
  public string RequestId
  {
    get;
    set;
  }

  /// <summary>
  /// Trace id for web calls.
  /// </summary>
  public string TraceId
  {
    get;
    set;
  }

  /// <summary>
  /// The correlation ids for chaining.
  /// </summary>
  public string InboundCorrelationIds
  {
    get;
    set;
  }

  /// <summary>
  /// Name of the user in the GUI client.
  /// </summary>
  public string GuiUser
  {
    get;
    set;
  }

  /// <summary>
  /// Name of the user in the operating system.
  /// </summary>
  public string GuiOsUser
  {
    get;
    set;
  }

  /// <summary>
  /// Name of the GUI module.
  /// </summary>
  public string GuiModuleName
  {
    get;
    set;
  }

  /// <summary>
  /// Version of the GUI module.
  /// </summary>
  public string GuiModuleVersion
  {
    get;
    set;
  }

  /// <summary>
  /// GUI action executed..
  /// </summary>
  public string GuiAction
  {
    get;
    set;
  }

  /// <summary>
  /// Used IPv4/IPv6 address.
  /// </summary>
  public IPAddress GuiExternalIpV6Address
  {
    get;
    set;
  }

  /// <summary>
  /// Used IPv4/IPv6 port.
  /// </summary>
  public ushort? GuiExternalIpV6Port
  {
    get;
    set;
  }


  /// <summary>
  /// Message code of exception which occurred when this action took place - or <i>null</i> if none.
  /// </summary>
  public string ExceptionCode { get; }

  /// <summary>
  /// Message text of exception which occurred when this action took place - or <i>null</i> if none.
  /// </summary>
  public string ExceptionText { get; }

  /// <summary>
  /// The size in bytes of the file when known at registration - may be <i>null</i>.
  /// </summary>
  public long? SizeBytes { get; }

  /// <summary>
  /// The size in characters of the file when known at registration - may be <i>null</i>.
  /// </summary>
  public long? SizeCharacters { get; }


  /// <summary>
  /// Unique identification.
  /// </summary>
  public Guid Uid { get; }

  /// <summary>
  /// Filename - may be <i>null</i>.
  /// </summary>
  public string FileName { get; }

  /// <summary>
  /// Action executed for the file.
  /// </summary>
  public ManagedFileStoreAction Action { get; }

  /// <summary>
  /// File type.
  /// </summary>
  public ManagedFileTypes Type { get; }

  /// <summary>
  /// Message code as specified during the registration - should be unique for use in changing behavior based on this code by developers.
  /// </summary>
  public string MessageCode { get; }

  /// <summary>
  /// Identity of the owner of the out-file.
  /// </summary>
  public string PoolIdentityId { get; }

  /// <summary>
  /// Type of the lifecycle.
  /// </summary>
  public ManagedFileLifeCycleTypes LifeCycleType { get; }

  /// <summary>
  /// UTC date before which the file must not be removed.
  /// </summary>
  public DateTime? DateDoNotRemoveBeforeUtc { get; }

  /// <summary>
  /// Date of the registration in the manager.
  /// </summary>
  public DateTime DateRegistered { get; }
  /// <summary>
  /// Creates an instance of the action on a managed file.
  /// </summary>
  /// <param name="owner">Container of global information.</param>
  /// <param name="executionOptions">Execution identification and preferences.</param>
  /// <param name="sqlExecutionStep">The time position in which the file was registered - will be used for stopping execution</param>
  /// <param name="fileName">Physical name under which the file is stored.</param>
  /// <param name="action">Action executed for the file.</param>
  /// <param name="type">File type.</param>
  /// <param name="messageCode">Message code as specified during the registration - should be unique for use in changing behavior based on this code by developers.</param>
  /// <param name="poolIdentityId">Identity of the owner of the out-file.</param>
  /// <param name="lifeCycleType">The time span during which the file must be usable and stored. </param>
  /// <param name="dateDoNotRemoveBeforeUtc">UTC date before which the file must not be removed.</param>
  /// <param name="sizeBytes">The size in bytes of the file when known at registration - may be <i>null</i>. </param>
  /// <param name="sizeCharacters">The size in characters of the file when known at registration - may be <i>null</i>.</param>
  /// <param name="fileException">An exception which occurred when manipulating this file.</param>
  /// <param name="providerName">Name of the underlying provider.</param>
  /// <param name="dataContainerId">The data container - often a back-end server, database or something that requires managing partitions and target tables.</param>
  /// <param name="dataContainerAlias">The data container alias.</param>
  /// <param name="partitionCode">The partition code pointed at (can only be one).</param>
  /// <param name="catalogName">The catalog as used in Draritix SQL.</param>
  /// <param name="schemaName">The scheme as used in Draritix SQL.</param>
  /// <param name="tableName">The object / table / entity from which the information will be retrieved.</param>
  /// <param name="callSafeNameOverrule">Normalized name for this table.</param>
  public ManagedFileAction(
    GlobalState owner
    , ExecutionOptions         executionOptions
    , SqlExecutionStep?        sqlExecutionStep
    , string                   fileName
    , ManagedFileStoreAction   action
    , ManagedFileTypes         type
    , string                   messageCode
    , string                   poolIdentityId
    , ManagedFileLifeCycleTypes lifeCycleType
    , DateTime?                dateDoNotRemoveBeforeUtc
    , long?                    sizeBytes
    , long?                    sizeCharacters
    , Exception?               fileException
    , string?                  providerName
    , string?                  dataContainerId
    , string?                  dataContainerAlias
    , string?                  partitionCode
    , string?                  catalogName
    , string?                  schemaName
    , string?                  tableName
    , string?                  callSafeNameOverrule
  )
  {
    // Each action gets a fresh id and registration time, so two actions on the same file name, for
    // example a create and a later delete, stay distinct records.
    Uid                  = Uuid7Utility.CreateNew();
    // Taken in UTC at construction, not supplied by the caller, so the registration date always
    // reflects when this record was built.
    DateRegistered       = DateTime.UtcNow;
    FileName             = fileName;
    Action               = action;
    Type                 = type;
    MessageCode          = messageCode;
    PoolIdentityId       = poolIdentityId;
    LifeCycleType        = lifeCycleType;
    DateDoNotRemoveBeforeUtc         = dateDoNotRemoveBeforeUtc;
    SizeBytes            = sizeBytes;
    SizeCharacters       = sizeCharacters;
    // Both exception fields stay null when no exception is given; a non-null ExceptionCode or
    // ExceptionText therefore marks a failed action.
    ExceptionCode        = fileException?.GetMessageCode(owner, executionOptions, "itgenmfm001") ;
    // The full message text is captured here at registration, so the record keeps its error
    // details even if the exception object is dropped afterwards.
    ExceptionText        = fileException?.GetAllMessages(owner, executionOptions, false, null);
    RequestId            = executionOptions.RequestId;
    // The trace id comes from the current trace activity rather than from executionOptions, so it
    // depends on the ambient context of the thread building this record.
    TraceId              = TraceActivity.GetTraceId();
    InboundCorrelationIds     = executionOptions.InboundCorrelationIds;
    // An alias for the data container takes precedence; only a null or empty alias falls back to
    // the caller's provider alias, so an empty string never overrides it.
    CallingProviderAlias = !String.IsNullOrEmpty(dataContainerAlias) ? dataContainerAlias : executionOptions.CallingProviderAlias;
    BillingId            = executionOptions.BillingId;
    GuiAction            = executionOptions.GuiAction;
    GuiOsUser            = executionOptions.GuiOsUser;
    GuiExternalIpV6Address    = executionOptions.GuiExternalIpV6Address;
    GuiExternalIpV6Port       = executionOptions.GuiExternalIpV6Port;
    GuiUser              = executionOptions.GuiUser;
    GuiModuleName        = executionOptions.GuiModuleName;
    GuiModuleVersion     = executionOptions.GuiModuleVersion;
    // The machine is the one running this code, which may differ from the GUI client that issued
    // the call despite the property name.
    GuiMachine           = DeviceInfoUtility.MachineNameFull;
    DataContainerId      = dataContainerId;
    ProviderName         = providerName;
    PartitionCode        = partitionCode;
    CatalogName          = catalogName;
    SchemaName           = schemaName;
    TableName            = tableName;
    CallSafeNameOverrule = callSafeNameOverrule;
    // ProcessId and SessionId have private setters and are fixed here; later code cannot reassign
    // which process or session produced this action.
    ProcessId            = BaseSystemHelper.GetCurrentProcessId(owner, executionOptions);
    SessionId            = owner.SessionId;
    // A null step leaves the id null, so the action cannot be linked to a cancel on an execution
    // step.
    SqlExecutionStepId   = sqlExecutionStep?.Id;
  }
}
