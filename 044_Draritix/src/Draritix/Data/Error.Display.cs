/*
 * Writes one prepared customer-service logging message to central logging.
 * WriteMessageToCentralLoggingInternal first enriches the message's metrics, unless its code is in
 * the reduced-logging set. It then strips the stack trace and data according to the message code
 * and removes empty values. Finally it inserts the message through the data context's action
 * procedures. When there is no data context, when the insert reports failure, or when anything
 * throws, it falls back to PostToCentralLogging, which clears the message's exception and hands it
 * to the customer service client. Thread-abort and app-domain-unloaded exceptions end the call
 * with false before anything is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Error handling utility class.
/// </summary>
public partial class Error
{
    /// <summary>
    /// Write log message to text file when requested and going to central platform.
    /// </summary>
    /// <param name="owner">The assembly state affiliated with this execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Possibly null SQL execution step.</param>
    /// <param name="dataContext">Possibly null data context.</param>
    /// <param name="manager">Possibly null provider manager.</param>
    /// <param name="loggingMessage">Message to write.</param>
    public static bool WriteMessageToCentralLoggingInternal(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , DataContextBase dataContext
        , IProviderManager? manager
        , CustomerServiceLoggingMessage loggingMessage)
    {
        // A caller may pass only a data context. The manager is then taken from that context, so
        // the metrics enrichment and the fallback posts below still get a manager to attribute the
        // message to.
        if (manager == null && dataContext != null)
        {
            manager = dataContext.GetConnectionManager(owner, executionOptions);
        }
            
        // Metrics are written straight into the message's own Data when it is a Dictionary<string,
        // object>. Any other Data, including null, gets a fresh dictionary with initial capacity
        // 32 instead.
        var metrics =
            loggingMessage.Data as Dictionary<string, object> ??
            new Dictionary<string, object>(32);

        // Never reassigned in this method, so every PostToCentralLogging call below passes null
        // for forceWaitTillSent.
        bool? forceWaitTillSent = null;

        bool result;

        try
        {
            AssemblyInfo? biic;

            // The application assembly is only looked up once AssemblyInfo reports it is
            // initialized. Before that, and when no application assembly is found, the metrics
            // enrichment receives a null assembly info.
            if (AssemblyInfo.IsInitialized)
            {
                Assembly? applicationAssembly =
                    AssemblyInfo
                        .GetApplicationAssembly(owner, executionOptions, false);

                biic =
                    applicationAssembly != null ?
                        AssemblyInfo
                            .FromAssembly(owner, executionOptions, applicationAssembly)
                        : null;
            }
            else
            {
                biic = null;
            }

            // Enrichment runs for messages without a code and for every code outside
            // messageCodesReducedLogging. Reduced-logging codes skip it entirely, so their metrics
            // hold only what the caller already put there.
            if (loggingMessage.MessageCode == null ||
                !messageCodesReducedLogging.Contains(loggingMessage.MessageCode))
            {
                // A callback registered through Initialize replaces the built-in enrichment
                // completely. Note that the callback is not given the manager, while
                // SetUserbaseMetricsBasics is.
                if (SetUserbaseMetrics != null)
                {
                    SetUserbaseMetrics(owner, executionOptions, sqlExecutionStep, metrics, biic);
                }
                else
                {
                    // Passing false makes the built-in enrichment swallow failures group by group,
                    // so a broken metric source never stops the message from being logged.
                    SetUserbaseMetricsBasics(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        manager,
                        metrics,
                        biic,
                        false);
                }
            }

            // Reduce exceptions.
            var expensiveKeysToRemove = new HashSet<string>();

            // Null is passed for the exception, so only the message code decides here. A
            // DraritixLicenceException cannot trigger this branch through this call.
            if (IsMessageCodeWithNoStackDataLogging(
                owner,
                executionOptions,
                null
                , loggingMessage.MessageCode))
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , "Message with code '" + loggingMessage.MessageCode + "' which should no longer be logged with stack and data retrieved."
                    , "itgeneer030"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    ) ;

                // No-logging codes drop both the stack trace and all data; reduced codes drop the
                // stack trace, the reduced keys and all "draritix-trace-" keys.
                loggingMessage.StackTrace = null;
                // With Data set to null, the key-removal block below is skipped. The query string
                // sent to InsertInLogging is then built from a null dictionary.
                loggingMessage.Data = null;
            }
            else if (IsMessageCodeWithReducedLogging(
                     owner,
                     executionOptions,
                     null,
                     loggingMessage.MessageCode))
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , "Message with code '" + loggingMessage.MessageCode + "' which should have reduced logging retrieved."
                    , "itgeneer029"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                ) ;

                // Reduced logging keeps the data but drops the stack trace. The expensive keys are
                // removed further down, once all of them are known.
                loggingMessage.StackTrace = null;

                // Every code in ReducedLoggingParameterCodes is queued for removal, whether or not
                // the message actually carries it; removing an absent key is harmless.
                foreach (String _reducedKey in ReducedLoggingParameterCodes)
                {
                    expensiveKeysToRemove.Add(_reducedKey);
                }

                // The matching keys are copied out with ToArray, so the dictionary is not being
                // enumerated when they are removed later. When Data is null, the null-conditional
                // gives a null array.
                string?[]? traceKeysToRemove =
                    loggingMessage.Data?.Keys
                        .Where(x => x.StartsWith("draritix-trace-"))
                        .ToArray();

                if (traceKeysToRemove != null)
                {
                    foreach (var key in traceKeysToRemove)
                    {
                        expensiveKeysToRemove.Add(key);
                    }
                }
            }

            // Entries whose value is null or an empty string are dropped too. For example, Data
            // {"a": "", "b": null, "c": 1} keeps only "c". Keys are collected first and removed in
            // a second loop, because removing them while the LINQ query still enumerates Data
            // would throw.
            if (loggingMessage.Data != null)
            {
                foreach (String key in loggingMessage
                                           .Data
                                           .Where(x => x.Value is string { Length: 0 }
                                                       || x.Value == null)
                                           .Select(x => x.Key))
                {
                    expensiveKeysToRemove.Add(key);
                }

                foreach (String key in expensiveKeysToRemove)
                {
                    loggingMessage.Data.Remove(key);
                }
            }

            // The direct database insert needs the data context's action procedures. Without a
            // context the message goes straight to the customer service post in the else branch
            // below.
            bool sendToCentralLogging =
                dataContext != null;

            // Thread aborts and app-domain unloads return false at once, without an insert or a
            // post.
            if (loggingMessage.ExceptionRaised != null)
            {
                if (loggingMessage.ExceptionRaised is ThreadAbortException ||
                    loggingMessage.ExceptionRaised is AppDomainUnloadedException)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                        , "Special handling for ThreadAbortException. No message will be shown and any error will be ignored."
                        , "itgeneer031"
                        , level: LoggingLevel.Debug
                        , tags: LoggingTags.ExceptionHandlingTags
                        , providerName: loggingMessage.ProviderName
                        , partition: loggingMessage.Partition
                        , msgCode: loggingMessage.MessageCode
                        , parameter1: loggingMessage.UserMessageWithoutCode
                    ) ;

                    sendToCentralLogging = false;

                    return false;
                }
            }

            if (sendToCentralLogging)
            {
                // The remaining metrics are flattened into a URL query string by HttpHelper.
                // Draretro falls back to the process-wide value when the message carries none. The
                // result of the insert becomes the method's result unless the fallback below
                // replaces it.
                result =
                    dataContext!.ActionProcedures
                        .InsertInLogging(
                            owner,
                            executionOptions,
                            loggingMessage.Level,
                            null,
                            loggingMessage.ApplicationUser,
                            loggingMessage.MessageCode,
                            HttpHelper
                                .DictionaryToStringAsUrlQueryString(
                                    owner
                                    , executionOptions
                                    , (Dictionary<string, object>)loggingMessage.Data),
                            loggingMessage.GuiOsUser,
                            loggingMessage.GuiMachine,
                            loggingMessage.ApplicationNameVersion,
                            loggingMessage.GuiAction,
                            loggingMessage.SqlStatement,
                            loggingMessage.Parameters,
                            loggingMessage.RefTableCode,
                            loggingMessage.RefKey,
                            loggingMessage.TimeOccurredUtc,
                            loggingMessage.StackTrace,
                            loggingMessage.GuiIpV6AddressInternal,
                            loggingMessage.GuiIpV6AddressExternal,
                            loggingMessage.WindowTitle,
                            loggingMessage.Partition,
                            loggingMessage.ShownToUser,
                            loggingMessage.LastNK,
                            loggingMessage.DataContainerId,
                            loggingMessage.BillingId,
                            loggingMessage.BillingPoolIdentityId,
                            loggingMessage.BillingReference,
                            loggingMessage.PoolIdentity,
                            loggingMessage.IsApplicationManaged,
                            loggingMessage.UserMessageWithoutCode,
                            loggingMessage.ProviderName,
                            loggingMessage.Draretro
                            ?? Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions),
                            loggingMessage.LicenseCode,
                            loggingMessage.LicenseKeyIdentifier,
                            loggingMessage.IpV6AddressExternalSender,
                            loggingMessage.IpV6PortExternalSender,
                            loggingMessage.SessionId,
                            loggingMessage.Iuid,
                            loggingMessage.MessageUid,
                            loggingMessage.GuiModuleName,
                            loggingMessage.GuiModuleVersion,
                            loggingMessage.ClientId,
                            loggingMessage.PartyUid,
                            loggingMessage.RequestId,
                            loggingMessage.ManagedThreadId,
                            loggingMessage.TaskId);

                // When no provider took the insert, both branches post to the customer service and
                // use that outcome as the result. The only difference is that the warning trace is
                // skipped when the action procedures say logs go only to the customer service.
                if (!result)
                {
                    // The pattern match limits this check to procedures derived from
                    // ActionProceduresBase; any other implementation takes the warning path.
                    if (dataContext.ActionProcedures is ActionProceduresBase actionProcedures &&
                        actionProcedures.GetLogsOnlyToCustomerService(owner, executionOptions))
                    {
                        result = PostToCentralLogging(
                            owner,
                            executionOptions,
                            manager,
                            loggingMessage,
                            forceWaitTillSent
                            ) ;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                            , "Could not register message in central log since no provider handled it: " + loggingMessage.MessageCode + " " + loggingMessage.UserMessageWithoutCode
                            , "itgeneer032"
                            , level: LoggingLevel.Warning
                            , tags: LoggingTags.ExceptionHandlingTags
                            , providerName: loggingMessage.ProviderName
                            , partition: loggingMessage.Partition
                            , msgCode: loggingMessage.MessageCode
                            , parameter1: loggingMessage.UserMessageWithoutCode
                        ) ;

                        result = PostToCentralLogging(
                            owner,
                            executionOptions,
                            manager,
                            loggingMessage,
                            forceWaitTillSent
                            ) ;
                    }
                }
            }
            else
            {
                // With no data context there is nothing to insert through, so posting to the
                // customer service is the only route.
                DraritixTrace.WriteLine(owner, executionOptions
                    , "Posted message to central log without data context since it was not yet initialized."
                    , "itgeneer022"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    , providerName: loggingMessage.ProviderName
                    , partition: loggingMessage.Partition
                    , msgCode: loggingMessage.MessageCode
                    , parameter1: loggingMessage.UserMessageWithoutCode
                ) ;

                result = PostToCentralLogging(
                    owner,
                    executionOptions,
                    manager,
                    loggingMessage,
                    forceWaitTillSent
                    );
            }
        }
        catch (NotImplementedException)
        {
            // An action procedure that throws NotImplementedException is still covered by a
            // customer service post. The method then returns false whatever that post returned.
            DraritixTrace.WriteLine(owner, executionOptions
                , "Can not register message in central log since not implemented."
                , "itgeneer023"
                , level: LoggingLevel.Warning
                , tags: LoggingTags.ExceptionHandlingTags
                , providerName: loggingMessage.ProviderName
                , partition: loggingMessage.Partition
                , msgCode: loggingMessage.MessageCode
                , parameter1: loggingMessage.UserMessageWithoutCode
            ) ;

            PostToCentralLogging(
                owner,
                executionOptions,
                manager,
                loggingMessage,
                forceWaitTillSent
                ) ;

            // Not implemented, ignoring exception.
            return false;
        }
        catch (Exception ex)
        {
            DraritixTrace.WriteLine(owner, executionOptions
                , $"Ignored exception during logging message {loggingMessage.UserMessageWithoutCode}: {ex}"
                , loggingMessage.MessageCode
                , level: LoggingLevel.Warning
                , tags: LoggingTags.ExceptionHandlingTags
                , providerName: loggingMessage.ProviderName
                , partition: loggingMessage.Partition
                , msgCode: loggingMessage.MessageCode
                , parameter1: loggingMessage.UserMessageWithoutCode
            ) ;

            // Any other failure, including one from the insert or from the enrichment callback, is
            // traced with the message's own code and still posted. The method returns false so
            // callers can report that central registration did not complete.
            PostToCentralLogging(
                owner,
                executionOptions,
                manager,
                loggingMessage,
                forceWaitTillSent
                ) ;
            
            // Logging failed due to an exception, ignore the error.
            return false;
        }

        // Only reached when no exception was thrown. The value is the insert result, or the post
        // result when a fallback post ran.
        return result;
    }

    /// <summary>
    /// Post a message to central logging.
    /// </summary>
    /// <param name="owner">The assembly state affiliated with this execution.</param>
    /// <param name="executionOptions">Execution options to apply.</param>
    /// <param name="manager">Manager to attribute the message to.</param>
    /// <param name="loggingMessage">The message to log.</param>
    /// <param name="forceWaitTillSent">Wait till sent when not <code>null</code>, otherwise optimize.</param>
    /// <returns><code>true</code> when the message is sent, <code>false</code> otherwise.</returns>
    private static bool PostToCentralLogging(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager? manager,
        CustomerServiceLoggingMessage loggingMessage,
        bool? forceWaitTillSent
    )
    {
        // The caller's message object is modified: after this call its ExceptionRaised is null,
        // and only the remaining fields reach the customer service client.
        loggingMessage.ExceptionRaised = null;

        // The return value of SendEventLoggingMessageToCustomerService is passed through unchanged
        // as the send outcome.
        return
            CustomerServiceClientUtility.SendEventLoggingMessageToCustomerService(
                owner
                , executionOptions
                , manager
                , loggingMessage
                , forceWaitTillSent
                );
    }
}
