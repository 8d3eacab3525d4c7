/*
 * Builds the rows of three tables (recent logged errors, managed-file actions and per-file
 * summaries) as lazily yielded sparse arrays taken from a caller-supplied pool. Each method is an
 * iterator, so its permission check and data fetch run only when enumeration starts, and again on
 * every new enumeration. Errors stay visible without OS-property access but are narrowed to the
 * caller's own pool identity. The two file tables are empty without that access. Each row is one
 * CreateWithPooling call whose values are written out in a fixed order after the leading number
 * and the pool.
 */
using System;

using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using IPAddress = System.Net.IPAddress;


namespace Draritix.Data;

/// <summary>
/// Data dictionary provider related to runtime sessions, responder requests, software releases.
/// </summary>
public partial class DataDictionaryProvider
    : GenericServiceDataProvider
{
    /// <summary>
    /// Yields one seven-value row per recent logging message, in the order the message list holds
    /// them.
    /// </summary>
    private IEnumerable<ISparseArray> GetRecentErrors(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Read once per enumeration, before the loop, so every message in this pass is filtered by
        // the same decision.
        bool allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);
        // A null list yields an empty sequence rather than throwing, because of the check below.
        List<CustomerServiceLoggingMessage> errors = Error.GetRecentLoggingMessages(owner, executionOptions);

        if (errors != null)
        {
            foreach (CustomerServiceLoggingMessage message in errors)
            {
                // Without OS-property access, only messages whose PoolIdentity equals the caller's
                // PoolIdentityId pass. For example, with pool identity 12, a message from pool 12
                // is yielded and one from pool 40 is skipped. With access, all messages are
                // yielded.
                if (!allowAccessToOsProperties
                    && message.PoolIdentity != executionOptions.PoolIdentityId)
                {
                    // Skipping here moves to the next message without ending the sequence.
                    continue;
                }

                // The leading 7 is passed ahead of the pool and the seven values that follow; the
                // same leading number appears in GetOAuthFlows, while the other tables pass 35 and
                // 77.
                yield return SparseArray.CreateWithPooling(owner, executionOptions,
                    7,
                    sparseArrayPool,
                    message.MessageUid,
                    message.Level.ToString(),
                    message.MessageCode,
                    message.UserMessageWithoutCode,
                    message.RequestId,
                    message.TraceId,
                    message.PoolIdentity
                );
            }
        }
    }


    /// <summary>
    /// Yields one row per managed-file action, or nothing at all when OS-property access is not
    /// allowed.
    /// </summary>
    private IEnumerable<ISparseArray> GetStoreFileActions(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Checked before the utility is called, so a caller without access causes no file-action
        // lookup at all.
        if (!LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            // Ends the iterator with zero rows; callers see an empty table, not an error.
            yield break;
        }

        // The returned sequence is walked only as far as the consumer enumerates, because each row
        // is yielded as it is built.
        IEnumerable<ManagedFileAction> storeFileActions = ManagedFilesUtility.GetStoreFileActions(owner, executionOptions);

        // Row order follows the order the utility returns the actions in; nothing is sorted here.
        foreach (ManagedFileAction currentAction in storeFileActions)
        {
            // The 35 matches the count of values passed after the pool. Enum fields are passed as
            // their names via ToString. A null IPv6 address becomes a null value through the
            // null-conditional call, while its port is passed unchanged. Adding or removing a
            // value changes that count.
            yield return SparseArray.CreateWithPooling(owner, executionOptions,
                35,
                sparseArrayPool,
                currentAction.Uid,
                currentAction.DateRegistered,
                currentAction.PoolIdentityId,
                currentAction.FileName,
                currentAction.Action.ToString(),
                currentAction.Type.ToString(),
                currentAction.MessageCode,
                currentAction.LifeCycleType.ToString(),
                currentAction.DateDoNotRemoveBeforeUtc,
                currentAction.SizeBytes,
                currentAction.SizeCharacters,

                currentAction.ExceptionCode,
                currentAction.ExceptionText,

                currentAction.RequestId,
                currentAction.TraceId,

                currentAction.CallingProviderAlias,
                currentAction.BillingId,

                currentAction.GuiAction,
                currentAction.GuiOsUser,
                currentAction.GuiExternalIpV6Address?.GetDatabaseString(),
                currentAction.GuiExternalIpV6Port,
                currentAction.GuiUser,
                currentAction.GuiModuleName,
                currentAction.GuiModuleVersion,
                currentAction.GuiMachine,

                currentAction.ProviderName,
                currentAction.DataContainerId,
                currentAction.PartitionCode,
                currentAction.CatalogName,
                currentAction.SchemaName,
                currentAction.TableName,
                currentAction.CallSafeNameOverrule,

                currentAction.ProcessId,
                currentAction.SessionId,
                currentAction.SqlExecutionStepId
            );
        }
    }


    /// <summary>
    /// Yields one summary row per managed file, or nothing when OS-property access is not allowed.
    /// </summary>
    private IEnumerable<ISparseArray> GetFiles(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Same gate as the file-action table, so both file tables are hidden or shown together for
        // a given caller.
        if (!LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            // Returns an empty sequence before any store-file metadata is requested.
            yield break;
        }

        // Rows are produced one per metadata entry, in the order the utility yields them.
        IEnumerable<ManagedFileMetadata> storeFiles = ManagedFilesUtility.GetStoreFiles(owner, executionOptions);

        // Each file's row holds its own identity and counters followed by two blocks describing
        // its first and last actions.
        foreach (ManagedFileMetadata currentFile in storeFiles)
        {
            // The 77 matches the count of values after the pool: three identity values, ten
            // counters, then two blocks of 32 each. Those blocks carry the same fields in the same
            // order, except that the Modified block starts with Modified names, and unlike the
            // action table neither has a TraceId. Keep both blocks aligned when changing either.
            yield return SparseArray.CreateWithPooling(owner, executionOptions,
                77,
                sparseArrayPool,
                currentFile.Uid,
                currentFile.FileName,
                currentFile.Exists,

                currentFile.NumberOfActions,
                currentFile.NumberOfWrites,
                currentFile.NumberOfReads,
                currentFile.NumberOfDeletes,
                currentFile.TotalReadBytes,
                currentFile.TotalWriteBytes,
                currentFile.TotalDeleteBytes,
                currentFile.TotalReadCharacters,
                currentFile.TotalWriteCharacters,
                currentFile.TotalDeleteCharacters,

                // First action for file.
                currentFile.CreateDateRegistered,
                currentFile.CreatePoolIdentityId,

                currentFile.CreateAction.ToString(),
                currentFile.CreateType.ToString(),
                currentFile.CreateMessageCode,
                currentFile.CreateLifeCycleType.ToString(),
                currentFile.CreateDateDoNotRemoveBeforeUtc,
                currentFile.CreateSizeBytes,
                currentFile.CreateSizeCharacters,

                currentFile.CreateExceptionCode,
                currentFile.CreateExceptionText,

                currentFile.CreateRequestId,
                currentFile.CreateCallingProviderAlias,
                currentFile.CreateBillingId,

                currentFile.CreateGuiAction,
                currentFile.CreateGuiOsUser,
                currentFile.CreateGuiExternalIpV6Address?.GetDatabaseString(),
                currentFile.CreateGuiExternalIpV6Port,
                currentFile.CreateGuiUser,
                currentFile.CreateGuiModuleName,
                currentFile.CreateGuiModuleVersion,
                currentFile.CreateGuiMachine,

                currentFile.CreateProviderName,
                currentFile.CreateDataContainerId,
                currentFile.CreatePartitionCode,
                currentFile.CreateCatalogName,
                currentFile.CreateSchemaName,
                currentFile.CreateTableName,
                currentFile.CreateCallSafeNameOverrule,

                currentFile.CreateProcessId,
                currentFile.CreateSessionId,
                currentFile.CreateSqlExecutionStepId,

                // Last action for file.
                currentFile.ModifiedDateRegistered,
                currentFile.ModifiedPoolIdentityId,

                currentFile.ModifiedAction.ToString(),
                currentFile.ModifiedType.ToString(),
                currentFile.ModifiedMessageCode,
                currentFile.ModifiedLifeCycleType.ToString(),
                currentFile.ModifiedDateDoNotRemoveBeforeUtc,
                currentFile.ModifiedSizeBytes,
                currentFile.ModifiedSizeCharacters,

                currentFile.ModifiedExceptionCode,
                currentFile.ModifiedExceptionText,

                currentFile.ModifiedRequestId,
                currentFile.ModifiedCallingProviderAlias,
                currentFile.ModifiedBillingId,

                currentFile.ModifiedGuiAction,
                currentFile.ModifiedGuiOsUser,
                currentFile.ModifiedGuiExternalIpV6Address?.GetDatabaseString(),
                currentFile.ModifiedGuiExternalIpV6Port,
                currentFile.ModifiedGuiUser,
                currentFile.ModifiedGuiModuleName,
                currentFile.ModifiedGuiModuleVersion,
                currentFile.ModifiedGuiMachine,

                currentFile.ModifiedProviderName,
                currentFile.ModifiedDataContainerId,
                currentFile.ModifiedPartitionCode,
                currentFile.ModifiedCatalogName,
                currentFile.ModifiedSchemaName,
                currentFile.ModifiedTableName,
                currentFile.ModifiedCallSafeNameOverrule,

                currentFile.ModifiedProcessId,
                currentFile.ModifiedSessionId,
                currentFile.ModifiedSqlExecutionStepId
            );
        }
    }


}
