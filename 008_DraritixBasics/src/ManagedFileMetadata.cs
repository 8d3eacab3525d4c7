using System;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Information about a file on the server used in web service calls.
/// </summary>
public class ManagedFileMetadata
{
    /// <summary>
    /// Returns true if the path exists.
    /// </summary>
    public bool? Exists { get; set; }

    /// <summary>
    /// Number of deleted bytes.
    /// </summary>
    public long? TotalDeleteBytes { get; set; }

    /// <summary>
    /// Number of deleted characters.
    /// </summary>
    public long? TotalDeleteCharacters { get; set; }

    /// <summary>
    /// Number of written bytes.
    /// </summary>
    public long? TotalWriteBytes { get; set; }

    /// <summary>
    /// Number of written characters.
    /// </summary>
    public long? TotalWriteCharacters { get; set; }

    /// <summary>
    /// Number of read bytes.
    /// </summary>
    public long? TotalReadBytes { get; set; }

    /// <summary>
    /// Number of read characters.
    /// </summary>
    public long? TotalReadCharacters { get; set; }

    /// <summary>
    /// Number of delete registrations.
    /// </summary>
    public int NumberOfDeletes { get; set; }

    /// <summary>
    /// Number of read registrations.
    /// </summary>
    public int NumberOfReads { get; set; }

    /// <summary>
    /// Number of write registrations.
    /// </summary>
    public int NumberOfWrites { get; set; }

    /// <summary>
    /// Total number of call registrations.
    /// </summary>
    public int NumberOfActions { get; set; }

    /// <summary>
    /// Path to the requested file by the provider.
    /// </summary>
    public string FileName { get; }

    /// <summary>
    /// Grouping concept.
    /// </summary>
    public Guid Uid { get; }

    /// <summary>
    /// Internal process id of the .NET platform.
    /// </summary>
    public uint? CreateProcessId { get; private set; }

    /// <summary>
    /// Session id managed in .NET platform.
    /// </summary>
    public string CreateSessionId { get; private set; }

    /// <summary>
    /// Originating query.
    /// </summary>
    public long? CreateSqlExecutionStepId { get; set; }

    /// <summary>
    /// Symbolic provider name.
    /// </summary>
    public string CreateProviderName { get; set; }

    /// <summary>
    /// Source ID at the provider level.
    /// </summary>
    public string CreateDataContainerId { get; set; }

    /// <summary>
    /// Code at the tenant/customer level.
    /// </summary>
    public string CreatePartitionCode { get; set; }

    /// <summary>
    /// Resource catalog or user.
    /// </summary>
    public string CreateCatalogName { get; set; }

    /// <summary>
    /// Logical managed file system.
    /// </summary>
    public string CreateSchemaName { get; set; }

    /// <summary>
    /// Managed file (not a folder).
    /// </summary>
    public string CreateTableName { get; set; }

    /// <summary>
    /// Name used to authenticate with the provider.
    /// </summary>
    public string CreateCallSafeNameOverrule { get; set; }

    /// <summary>
    /// Cost object to bill against.
    /// </summary>
    public string CreateBillingId { get; set; }

    /// <summary>
    /// Primary external name or IP-address of a client connection.
    /// </summary>
    public string CreateGuiMachine { get; set; }

    /// <summary>
    /// Symbolic gateway provider name.
    /// </summary>
    public string CreateCallingProviderAlias { get; set; }

    /// <summary>
    /// Unique tenant/customer session identifier.
    /// </summary>
    public string CreateRequestId { get; set; }

    /// <summary>
    ///  Code at called provider.
    /// </summary>
    public string CreateGuiUser { get; set; }

    /// <summary>
    /// Name used on local machine (from which connection was initiated). 
    /// </summary>
    public string CreateGuiOsUser { get; set; }

    /// <summary>
    /// Maximum 128 char name of the calling module.
    /// </summary>
    public string CreateGuiModuleName { get; set; }

    /// <summary>
    /// Maximum 48 char version of the calling module.
    /// </summary>
    public string CreateGuiModuleVersion { get; set; }

    /// <summary>
    /// Call stack path at time of logging; normally the UI function. 
    /// </summary>
    public string CreateGuiAction { get; set; }

    /// <summary>
    /// IPV6 address in textual format.
    /// </summary>
    public IPAddress CreateGuiExternalIpV6Address { get; set; }

    /// <summary>
    /// Layer-4 port of the IPV6 address if applicable.
    /// </summary>
    public ushort? CreateGuiExternalIpV6Port { get; set; }

    /// <summary>
    /// Provider error code at creation logging.
    /// </summary>
    public string CreateExceptionCode { get; }

    /// <summary>
    /// Provider error text at creation logging.
    /// </summary>
    public string CreateExceptionText { get; }

    /// <summary>
    /// Size of the backup file during creation logging.
    /// </summary>
    public long? CreateSizeBytes { get; }

    /// <summary>
    /// Size of the backup file during creation logging.
    /// </summary>
    public long? CreateSizeCharacters { get; }

    /// <summary>
    /// Action recorded at creation.
    /// </summary>
    public ManagedFileStoreAction CreateAction { get; }

    /// <summary>
    /// Type of the file at creation.
    /// </summary>
    public ManagedFileTypes CreateType { get; }

    /// <summary>
    /// Provider message code at creation logging.
    /// </summary>
    public string CreateMessageCode { get; }

    /// <summary>
    /// User accessing the file at creation.
    /// </summary>
    public string CreatePoolIdentityId { get; }

    /// <summary>
    /// Type of the creation lifecycle.
    /// </summary>
    public ManagedFileLifeCycleTypes CreateLifeCycleType { get; }

    /// <summary>
    /// Point in time before which the file should not be removed.
    /// </summary>
    public DateTime? CreateDateDoNotRemoveBeforeUtc { get; }

    /// <summary>
    /// Time at which the backup was logged to the cloudwatch
    /// logging subsystem at creation.
    /// </summary>
    public DateTime CreateDateRegistered { get; }

    /// <summary>
    /// Internal process id of the .NET platform.
    /// </summary>
    public uint? ModifiedProcessId { get; private set; }

    /// <summary>
    /// Session id managed in .NET platform.
    /// </summary>
    public string ModifiedSessionId { get; private set; }

    /// <summary>
    /// Originating query.
    /// </summary>
    public long? ModifiedSqlExecutionStepId { get; set; }

    /// <summary>
    /// Symbolic provider name.
    /// </summary>
    public string ModifiedProviderName { get; set; }

    /// <summary>
    /// Source ID at the provider level.
    /// </summary>
    public string ModifiedDataContainerId { get; set; }

    /// <summary>
    /// Code at the tenant/customer level.
    /// </summary>
    public string ModifiedPartitionCode { get; set; }

    /// <summary>
    /// Resource catalog or user.
    /// </summary>
    public string ModifiedCatalogName { get; set; }

    /// <summary>
    /// Logical managed file system.
    /// </summary>
    public string ModifiedSchemaName { get; set; }

    /// <summary>
    /// Managed file (not a folder).
    /// </summary>
    public string ModifiedTableName { get; set; }

    /// <summary>
    /// Name used to authenticate with the provider.
    /// </summary>
    public string ModifiedCallSafeNameOverrule { get; set; }

    /// <summary>
    /// Cost object to bill against.
    /// </summary>
    public string ModifiedBillingId { get; set; }

    /// <summary>
    /// Primary external name or IP-address of a client connection.
    /// </summary>
    public string ModifiedGuiMachine { get; set; }

    /// <summary>
    /// Symbolic gateway provider name.
    /// </summary>
    public string ModifiedCallingProviderAlias { get; set; }

    /// <summary>
    /// Unique tenant/customer session identifier.
    /// </summary>
    public string ModifiedRequestId { get; set; }

    /// <summary>
    ///  Code at called provider.
    /// </summary>
    public string ModifiedGuiUser { get; set; }

    /// <summary>
    /// Name used on local machine (from which connection was initiated). 
    /// </summary>
    public string ModifiedGuiOsUser { get; set; }

    /// <summary>
    /// Maximum 128 char name of the calling module.
    /// </summary>
    public string ModifiedGuiModuleName { get; set; }

    /// <summary>
    /// Maximum 48 char version of the calling module.
    /// </summary>
    public string ModifiedGuiModuleVersion { get; set; }

    /// <summary>
    /// Call stack path at time of logging; normally the UI function. 
    /// </summary>
    public string ModifiedGuiAction { get; set; }

    /// <summary>
    /// IPV6 address in textual format.
    /// </summary>
    public IPAddress ModifiedGuiExternalIpV6Address { get; set; }

    /// <summary>
    /// Layer-4 port of the IPV6 address if applicable.
    /// </summary>
    public ushort? ModifiedGuiExternalIpV6Port { get; set; }

    /// <summary>
    /// Provider error code at last modification logging.
    /// </summary>
    public string ModifiedExceptionCode { get; set; }

    /// <summary>
    /// Provider error text at last modification logging.
    /// </summary>
    public string ModifiedExceptionText { get; set; }

    /// <summary>
    /// Size of the backup file during last modification logging.
    /// </summary>
    public long? ModifiedSizeBytes { get; set; }

    /// <summary>
    /// Size of the backup file during last modification logging.
    /// </summary>
    public long? ModifiedSizeCharacters { get; set; }

    /// <summary>
    /// Action recorded at last modification.
    /// </summary>
    public ManagedFileStoreAction ModifiedAction { get; set; }

    /// <summary>
    /// Type of the file at last modification.
    /// </summary>
    public ManagedFileTypes ModifiedType { get; set; }

    /// <summary>
    /// Provider message code at last modification logging.
    /// </summary>
    public string ModifiedMessageCode { get; set; }

    /// <summary>
    /// User accessing the file at last modification.
    /// </summary>
    public string ModifiedPoolIdentityId { get; set; }

    /// <summary>
    /// Type of the lifecycle at last modification.
    /// </summary>
    public ManagedFileLifeCycleTypes ModifiedLifeCycleType { get; set; }

    /// <summary>
    /// Point in time before which the file should not be removed.
    /// </summary>
    public DateTime? ModifiedDateDoNotRemoveBeforeUtc { get; set; }

    /// <summary>
    /// Time at which the backup was logged to the cloudwatch
    /// logging subsystem at last modification.
    /// </summary>
    public DateTime ModifiedDateRegistered { get; set; }

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="owner">Owner of the resources used to end the laboring of this instance.</param>
    /// <param name="executionOptions">Environment information.</param>
    /// <param name="managedFileAction">First action started on a file.</param>
    public ManagedFileMetadata(GlobalState owner, ExecutionOptions executionOptions, ManagedFileAction managedFileAction)
    {
        // Counters and totals start at zero rather than null. The nullable totals use lifted
        // addition, so a total that is null stays null whatever is added. Starting at 0 keeps the
        // sums numeric; assigning null to a total through its public setter would stop it
        // counting.
        Uid = Uuid7Utility.CreateNew();
        FileName = managedFileAction.FileName;
        NumberOfActions = 0;
        NumberOfWrites = 0;
        NumberOfReads = 0;
        NumberOfDeletes = 0;
        TotalReadBytes = 0;
        TotalReadCharacters = 0;
        TotalWriteBytes = 0;
        TotalWriteCharacters = 0;
        TotalDeleteBytes = 0;
        TotalDeleteCharacters = 0;
        // Null means unknown. RegisterUpdate at the end of the constructor replaces it based on
        // the first action and whether it failed.
        Exists = null;

        // Create fields are copied once, from the first action only. Those with only a getter
        // cannot change after construction. The others keep their creation values unless set from
        // outside, because RegisterUpdate writes only the Modified fields.
        CreateProcessId = managedFileAction.ProcessId;
        CreateSessionId = managedFileAction.SessionId;
        CreateSqlExecutionStepId = managedFileAction.SqlExecutionStepId;
        CreateDateRegistered = managedFileAction.DateRegistered;
        CreateDateDoNotRemoveBeforeUtc = managedFileAction.DateDoNotRemoveBeforeUtc;
        CreateGuiExternalIpV6Address = managedFileAction.GuiExternalIpV6Address;
        CreateGuiExternalIpV6Port = managedFileAction.GuiExternalIpV6Port;
        CreateLifeCycleType = managedFileAction.LifeCycleType;
        CreateAction = managedFileAction.Action;
        CreateType = managedFileAction.Type;
        CreateSizeBytes = managedFileAction.SizeBytes;
        CreateSizeCharacters = managedFileAction.SizeCharacters;
        CreateMessageCode = managedFileAction.MessageCode;

        CreateBillingId = managedFileAction.BillingId;
        CreateCallSafeNameOverrule = managedFileAction.CallSafeNameOverrule;
        CreateCallingProviderAlias = managedFileAction.CallingProviderAlias;
        CreateCatalogName = managedFileAction.CatalogName;
        CreateDataContainerId = managedFileAction.DataContainerId;
        CreateProviderName = managedFileAction.ProviderName;
        CreateExceptionCode = managedFileAction.ExceptionCode;
        CreateExceptionText = managedFileAction.ExceptionText;
        CreateGuiAction = managedFileAction.GuiAction;
        CreateGuiMachine = managedFileAction.GuiMachine;
        CreateGuiModuleName = managedFileAction.GuiModuleName;
        CreateGuiModuleVersion = managedFileAction.GuiModuleVersion;
        CreateGuiOsUser = managedFileAction.GuiOsUser;
        CreateGuiUser = managedFileAction.GuiUser;
        CreatePartitionCode = managedFileAction.PartitionCode;
        CreatePoolIdentityId = managedFileAction.PoolIdentityId;
        CreateRequestId = managedFileAction.RequestId;
        CreateSchemaName = managedFileAction.SchemaName;
        CreateTableName = managedFileAction.TableName;

        // Update other fields.
        RegisterUpdate(owner, executionOptions, managedFileAction);
    }

    /// <summary>
    /// Register another update.
    /// </summary>
    /// <param name="owner">Owner of the resources used to end the laboring of this instance.</param>
    /// <param name="executionOptions">Environment information.</param>
    /// <param name="managedFileAction">First action started on a file.</param>
    public void RegisterUpdate(GlobalState owner, ExecutionOptions executionOptions, ManagedFileAction managedFileAction)
    {
        // The total is raised before the action kind is checked. An unsupported action therefore
        // leaves NumberOfActions one higher than the sum of reads, writes and deletes. The
        // Modified fields keep their earlier values, because the throw comes before they are
        // copied. The constructor calls this method last, so a new instance already has
        // NumberOfActions 1 and Modified fields equal to the Create fields. If the first action is
        // unsupported, the constructor throws and no instance is returned.
        NumberOfActions++;

        // A missing size counts as zero in the totals, so the action is still counted. Example: a
        // write of 100 bytes followed by a write with SizeBytes null gives TotalWriteBytes 100 and
        // NumberOfWrites 2.
        var sizeBytes = managedFileAction.SizeBytes ?? 0;
        var sizeCharacters = managedFileAction.SizeCharacters ?? 0;

        // Exactly one branch runs per call. NumberOfReads + NumberOfWrites + NumberOfDeletes
        // equals NumberOfActions only while every action is Write, Read or Delete.
        if (managedFileAction.Action == ManagedFileStoreAction.Write)
        {
            TotalWriteBytes = TotalWriteBytes + sizeBytes;
            TotalWriteCharacters = TotalWriteCharacters + sizeCharacters;

            NumberOfWrites++;
            // A write with no exception code marks the file as existing. A write with any
            // exception code resets Exists to unknown (null), even if an earlier action had set it
            // to true. A failed write never sets it to false.
            Exists = String.IsNullOrEmpty(managedFileAction.ExceptionCode) ? true : null;
        }
        else if (managedFileAction.Action == ManagedFileStoreAction.Read)
        {
            TotalReadBytes = TotalReadBytes + sizeBytes;
            TotalReadCharacters = TotalReadCharacters + sizeCharacters;

            NumberOfReads++;
            // A read follows the same rule as a write. Success sets true, and any exception code
            // resets to null rather than false.
            Exists = String.IsNullOrEmpty(managedFileAction.ExceptionCode) ? true : null;
        }
        else if (managedFileAction.Action == ManagedFileStoreAction.Delete)
        {
            // Delete totals add the size reported with the delete action. They do not come from
            // earlier writes, so they need not match TotalWriteBytes.
            TotalDeleteBytes = TotalDeleteBytes + sizeBytes;
            TotalDeleteCharacters = TotalDeleteCharacters + sizeCharacters;

            NumberOfDeletes++;
            // Only a delete without an exception code sets Exists to false. A failed delete leaves
            // the state unknown (null) rather than keeping the previous value.
            Exists = String.IsNullOrEmpty(managedFileAction.ExceptionCode) ? false : null;
        }
        else
        {
            // Any other action value is rejected with code itgenmfa001. Per-kind counters and
            // totals are not touched in that case.
            throw new DraritixSystemException(owner, executionOptions, 
            "itgenmfa001", $"Unsupported action '{managedFileAction.Action}'.");

        }

        // Always - even when reading just modification information.

        ModifiedProcessId = managedFileAction.ProcessId;
        // Every supported action overwrites all Modified fields, reads included, so they always
        // describe the most recent action. Earlier modification details are not kept anywhere in
        // this class.
        ModifiedSessionId = managedFileAction.SessionId;
        ModifiedSqlExecutionStepId = managedFileAction.SqlExecutionStepId;
        // The registration time is taken from the action as given. Calls are not ordered here, so
        // an action registered out of order still becomes the "last" modification.
        ModifiedDateRegistered = managedFileAction.DateRegistered;
        ModifiedDateDoNotRemoveBeforeUtc = managedFileAction.DateDoNotRemoveBeforeUtc;
        ModifiedGuiExternalIpV6Address = managedFileAction.GuiExternalIpV6Address;
        ModifiedGuiExternalIpV6Port = managedFileAction.GuiExternalIpV6Port;
        ModifiedLifeCycleType = managedFileAction.LifeCycleType;
        ModifiedAction = managedFileAction.Action;
        ModifiedType = managedFileAction.Type;
        // The raw nullable sizes are stored here. Unlike the totals, a missing size stays null
        // instead of becoming 0.
        ModifiedSizeBytes = managedFileAction.SizeBytes;
        ModifiedSizeCharacters = managedFileAction.SizeCharacters;
        ModifiedMessageCode = managedFileAction.MessageCode;

        ModifiedBillingId = managedFileAction.BillingId;
        ModifiedCallSafeNameOverrule = managedFileAction.CallSafeNameOverrule;
        ModifiedCallingProviderAlias = managedFileAction.CallingProviderAlias;
        ModifiedCatalogName = managedFileAction.CatalogName;
        ModifiedDataContainerId = managedFileAction.DataContainerId;
        ModifiedProviderName = managedFileAction.ProviderName;
        // The exception code and text are copied as they are. A successful action after a failed
        // one replaces the earlier error with the new, possibly empty, values.
        ModifiedExceptionCode = managedFileAction.ExceptionCode;
        ModifiedExceptionText = managedFileAction.ExceptionText;
        ModifiedGuiAction = managedFileAction.GuiAction;
        ModifiedGuiMachine = managedFileAction.GuiMachine;
        ModifiedGuiModuleName = managedFileAction.GuiModuleName;
        ModifiedGuiModuleVersion = managedFileAction.GuiModuleVersion;
        ModifiedGuiOsUser = managedFileAction.GuiOsUser;
        ModifiedGuiUser = managedFileAction.GuiUser;
        ModifiedPartitionCode = managedFileAction.PartitionCode;
        ModifiedPoolIdentityId = managedFileAction.PoolIdentityId;
        ModifiedRequestId = managedFileAction.RequestId;
        ModifiedSchemaName = managedFileAction.SchemaName;
        ModifiedTableName = managedFileAction.TableName;
    }
}
