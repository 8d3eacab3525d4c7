using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;


namespace Draritix.Basics;

/// <summary>
/// Enabled remote logging with a local queue to send outside each sealed 
/// CustomerServiceEnvelope.
/// </summary>
public static partial class CustomerServiceClientUtility
{
  /// <summary>
  /// Send the package to the Customer Service.
  /// </summary>
  /// <param name="owner">Properties of Draritix SQL execution.</param>
  /// <param name="executionOptions">Execution options, may be <code>null</code>.</param>
  /// <param name="manager">Authorization provider manager.</param>
  /// <param name="envelope">Package to send.</param>
  /// <returns>Whether the package was sent or queued.</returns>
  public static bool SendPackagedMessageToCustomerService<T>(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    IBasicProviderManager? manager,
    CustomerServiceEnvelope<T> envelope)
    where T: IMeasurable
  {
    // Envelope, message and addressee url are required. Each missing one raises its own error code
    // before anything is registered or sent.
    if (envelope is null)
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgencsy009", // errorCode: "itgencsy009"
        "Envelope missing for registration.");
    }

    var message = envelope.Message;

    if (message is null)
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgencsy007", // errorCode: "itgencsy007"
        "Message missing for registration.");
    }

    if (envelope.AddresseeUrl is null)
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgencsy217", // errorCode: "itgencsy217"
        "Addressee url missing for registration.");
    }

    // Audit messages are recorded in the local history before sending, on both the direct and the
    // queued path, and even if sending later fails. Without a manager they are only traced.
    if (message is CustomerServiceLoggingMessage csm && csm.Level == LoggingLevel.Audit)
    {
      if (manager is not null)
      {
        var history = CustomerServiceLoggingMessagesHistory.GetCurrentHistory(owner, executionOptions, manager);
        history?.RegisterCustomerServiceLoggingMessage(owner, executionOptions, csm);
      }
      else
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,

          // reason
          "Could not register audit message. Manager not set.",

          "itgencsy240",
          LoggingLevel.Warning,
          tags: LoggingTags.CustomerServiceLoggerTags);
      }
    }

    // Seal immediately at Send: close the envelope and compute SealedEstimatedBytesCount once with the final
    // Message and all final properties (SqlStatementId, OuterQueryId, LocalCorrelationId, ...), so any later
    // ToString calls reuse the sealed cache instead of redoing the StringBuilder of a growing object.
    envelope.Seal(owner, executionOptions);

    // On the direct path the method returns true whatever the Customer Service answers. Answers
    // are only traced, never turned into a failure.
    if (envelope.WaitTillSent)
    {
      // Send directly by the caller's thread instead of enqueueing and waiting for the single
      // outbound-queue handler task. This avoids queueing when the call site is already running
      // at background import priority (the queue handler does not know the caller's priority) and
      // avoids the >= 10000 queued envelopes drop behaviour. HTTP requests of concurrent callers are already
      // in-flight in parallel, so no serialization is needed here.
      var delayMs = (DateTime.UtcNow - envelope.CreatedUtc).TotalMilliseconds;
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"Directly send envelope with one message of {envelope.SealedEstimatedBytesCount:N0} bytes created at {envelope.CreatedUtc} (UTC), delay is {delayMs:N0} ms.",
        "itgencsy127",
        LoggingLevel.Info,
        delayMs: delayMs,
        bytesCount: envelope.SealedEstimatedBytesCount,
        tags: LoggingTags.CustomerServiceLoggerTags);

      if (message is CustomerServiceLoggingMessage singleMessage)
      {
        // A single logging message is wrapped in a request of one element, so the server receives
        // the same shape as for a batch.
        var csmr = new CustomerServiceLoggingMessagesRequest(new[] { singleMessage });

        var dtStart = DateTime.UtcNow;
        var txt = SendMessageToCustomerServiceUrl(
          owner,
          executionOptions,
          manager,
          envelope.AddresseeUrl,
          csmr,
          envelope.Iuid,
          envelope.DataContainerId, 
          envelope.IsChangingCustomerServiceState,
          envelope.IsRestartable);
        var dtEnd = DateTime.UtcNow;
        // A null response text becomes an empty response object, not null. That case is logged as
        // an unknown answer with an empty code. The "empty answer" branch is reached only when
        // deserialization itself yields null.
        var response = txt is not null
          ? _deserializeObjectWithErrorDetail<CustomerServiceLoggingMessagesResponse>(owner, executionOptions, txt, BasicJsonUtility.DefaultJsonSerializerSettings)
          : new CustomerServiceLoggingMessagesResponse();
        double elapsedMs = (dtEnd - dtStart).TotalMilliseconds;

        if (response is not null)
        {
          var code = response.MessageCode;
          var text = response.MessageText;

          // Only these two codes count as accepted. Any other code, including an empty one, is
          // traced as a warning.
          if (code == "itgenlcr020" || code == "itgenlcr028")
          {
            var durationMs = response.ActionDurationOnServerMs;

            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"{response.MessageCode} {response.MessageText} ({durationMs:N0} ms, local {elapsedMs:N0} ms, {response.RowsSuccessful:N0} rows successful).",
              "itgencsy128",
              LoggingLevel.Info,
              bytesCount: response.RowsSuccessful,
              delayMs: durationMs,
              tags: LoggingTags.CustomerServiceLoggerTags);

            if (response.RowsFailed != 0)
            {
              DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Warning, {response.RowsFailed} rows failed.",
                "itgencsy129",
                LoggingLevel.Warning,
                delayMs: durationMs,
                bytesCount: response.RowsFailed,
                tags: LoggingTags.CustomerServiceLoggerTags);
            }
          }
          else
          {
            // Everything else
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Warning, Unknown answer with code '{code}': '{text}' (local {elapsedMs:N0} ms).",
              "itgencsy130",
              LoggingLevel.Warning,
              delayMs: elapsedMs,
              tags: LoggingTags.CustomerServiceLoggerTags);
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Warning, empty answer from Customer Service (local {elapsedMs:N0} ms).",
            "itgencsy305",
            LoggingLevel.Warning,
            delayMs: elapsedMs,
            tags: LoggingTags.CustomerServiceLoggerTags);
        }
      }
      else if (message is SessionStatisticsRequest)
      {
        var dtStart = DateTime.UtcNow;
        var txt = SendMessageToCustomerServiceUrl(
          owner,
          executionOptions,
          manager,
          envelope.AddresseeUrl,
          message,
          envelope.Iuid,
          envelope.DataContainerId,
          envelope.IsChangingCustomerServiceState,
          envelope.IsRestartable);
        var dtEnd = DateTime.UtcNow;
        var response = txt is not null
          ? _deserializeObjectWithErrorDetail<SessionStatisticsResponse>(owner, executionOptions, txt, BasicJsonUtility.DefaultJsonSerializerSettings)
          : new SessionStatisticsResponse();
        double elapsedMs = (dtEnd - dtStart).TotalMilliseconds;

        // A null response also lands in the else branch through the null-conditional access.
        if (response?.MessageCode == "itgenlcr031")
        {
          var durationMs = response.ActionDurationOnServerMs;

          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"{response.MessageCode} {response.MessageText} ({durationMs:N0} ms, local {elapsedMs:N0} ms, {response.RowsSuccessful:N0} rows successful).",
            "itgencsy131",
            LoggingLevel.Info,
            bytesCount: response.RowsSuccessful,
            delayMs: durationMs,
            tags: LoggingTags.CustomerServiceLoggerTags);

          if (response.RowsFailed != 0)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Warning, {response.RowsFailed} rows failed.",
              "itgencsy132",
              LoggingLevel.Warning,
              delayMs: durationMs,
              bytesCount: response.RowsFailed,
              tags: LoggingTags.CustomerServiceLoggerTags);
          }
        }
        else
        {
          // Everything else
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Warning, Unknown answer {response?.MessageCode} (local {elapsedMs:N0} ms).",
            "itgencsy133",
            LoggingLevel.Warning,
            delayMs: elapsedMs,
            tags: LoggingTags.CustomerServiceLoggerTags);
        }
      }
      else
      {
        // Unknown type, simply transfer the message.
        var dtStart = DateTime.UtcNow;
        // The answer is discarded because its type is unknown for this message. Only the elapsed
        // time is traced.
        _ = SendMessageToCustomerServiceUrl(
          owner,
          executionOptions,
          manager,
          envelope.AddresseeUrl,
          message,
          envelope.Iuid,
          envelope.DataContainerId,
          envelope.IsChangingCustomerServiceState,
          envelope.IsRestartable);
        var dtEnd = DateTime.UtcNow;
        double elapsedMs = (dtEnd - dtStart).TotalMilliseconds;

        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"Warning, message without specific type: '{message.GetType().FullName}' (local {elapsedMs:N0} ms).",
          "itgencsy134",
          LoggingLevel.Warning,
          delayMs: elapsedMs,
          tags: LoggingTags.CustomerServiceLoggerTags);
      }
    }
    else
    {
      // Check queue length for performance reasons, maximum length 10000.
      var queueLength = queue.Count;

      // Both limits are checked against values read before this envelope is added, and concurrent
      // callers can pass the check together, so the queue may go slightly past 10000 envelopes.
      // The byte limit is 1024 * 1048576 / 16 = 67,108,864 bytes (64 MiB). Only non-audit logging
      // messages are dropped; audit messages and other message types are always enqueued, even
      // above both limits.
      if (queueLength >= 10000 || Interlocked.Read(ref queueApproximateSizeBytes) >= 1024 * 1048576 / 16)
      {
        // Drop non-audit messages when the logging messages are queued up (DoS).
        if (message is CustomerServiceLoggingMessage csmAlready && csmAlready.Level != LoggingLevel.Audit)
        {
          // The drop counter is kept for the whole process. Only the 1st, 1000th, 2000th, ... drop
          // is traced, so a flood of drops does not add a flood of trace lines.
          var counterCurrent = Interlocked.Increment(ref droppedLoggingMessages);

          if (counterCurrent == 1 || counterCurrent % 1000 == 0)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Dropped a logging message for Draritix Customer Service, {counterCurrent:N0} since start: {queueLength:N0} envelopes wait in the queue already.",
              "itgencsy320",
              LoggingLevel.Warning,
              bytesCount: counterCurrent,
              tags: LoggingTags.CustomerServiceLoggerTags);
          }

          return false;
        }
      }

      // The byte total is raised before the enqueue so the limit check above never lags behind the
      // queue. An envelope without a size estimate adds 0 bytes.
      Interlocked.Add(ref queueApproximateSizeBytes, envelope.SealedEstimatedBytesCount.GetValueOrDefault());
      queue.Enqueue(envelope);
      // This is derived from the count read before the enqueue. Concurrent enqueues and the
      // handler's dequeues make it an upper estimate, hence "at most" in the trace.
      var totalQueueLength = queueLength + 1;

      EnsureCustomerServiceThreadStarted(owner, executionOptions, manager, envelope.ForceSend, envelope.WaitTillSent);

      // The enumeration is a moment-in-time view of the concurrent queue, so the handler may
      // dequeue concurrently without an exception. Non-logging messages and messages without a
      // label are left out of the synopsis.
      var eightMessages = queue.Take(L).Select(n => n.Message as CustomerServiceLoggingMessage)
        .Select(n => n?.Label).Where(n => n is not null);
      var eightMessagesSynopsis = StringifyFormat.JoinNull(", ", eightMessages);
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"At most {totalQueueLength:N0} Customer Service envelopes left to process after adding one with approximate size of {envelope.SealedEstimatedBytesCount:N0} bytes: {eightMessagesSynopsis}",
        "itgencsy135",
        LoggingLevel.Info,
        bytesCount: envelope.SealedEstimatedBytesCount,
        tags: LoggingTags.CustomerServiceLoggerTags);
    }

    // True is also returned for audit messages queued beyond the limits. False only means a
    // non-audit logging message was dropped.
    return true;
  }

  /// <summary>
  /// Start the sender thread if needed.
  /// </summary>
  private static void EnsureCustomerServiceThreadStarted(
      GlobalState owner,
      ExecutionOptions? executionOptions,
      IBasicProviderManager? manager,
      bool forceSend,
      bool waitTillDone,
      int? maxWaitMs = null)
  {
    if (manager is not null && !string.IsNullOrEmpty(manager.GetPoolIdentity(owner, executionOptions)))
    {
      // The options are cloned before PoolIdentityId is filled in, so the caller's
      // ExecutionOptions are never changed by this method.
      executionOptions = executionOptions.Clone(owner, executionOptions, "EnsureCustomerServiceThreadStarted"); 

      if (string.IsNullOrEmpty(executionOptions.PoolIdentityId))
      {
        executionOptions.PoolIdentityId = manager.GetPoolIdentity(owner, executionOptions);
      }
    }

    if (forceSend || queueProcessingTask is null
        || queueProcessingTask.IsCompleted || queueProcessingTask.IsFaulted || queueProcessingTask.IsCanceled)
    {
      // Increase head count by one free one, or with "forceSend=true".
      if (sendSemaphore.FreeCount > 0 || forceSend)
      {
        singleSenderSemaphore.Wait(owner, executionOptions, "itgencsy271");

        try
        {
          // No handler present or with Faulted or Canceled status
          if (forceSend || queueProcessingTask is null
              || queueProcessingTask.IsCompleted || queueProcessingTask.IsFaulted || queueProcessingTask.IsCanceled)
          {
            // Head count is not maximum due to previous wait. Or force it by event or by other message after timeout.
            if (sendSemaphore.FreeCount > 0 || forceSend)
            {
              DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Start outbound logging message queue handler. Force send = {forceSend}",
                "itgencsy136",
                LoggingLevel.Info,
                tags: LoggingTags.CustomerServiceLoggerTags);

              // The previous token source is kept aside and not disposed at once. The old handler
              // may still be running and observing its token.
              var previousCancellationTokenSource = cancellationTokenSource;
              var oldLogger = queueProcessingTask;
              cancellationTokenSource = new CancellationTokenSource();

              // Take snapshot of thread-specific data like the SQL statement for which messages are sent.
              // Suppress flow so we don't screw up the current executionContext,
              // and don't hold a ref to the execution context for the thread lifetime.
              //
              // See https://learn.microsoft.com/en-us/dotnet/api/system.threading.executioncontext.suppressflow.
              AsyncFlowControl? asyncFlowControl = ExecutionContext.IsFlowSuppressed()
                ? null
                : ExecutionContext.SuppressFlow();

              try
              {
                // StartNew with an async lambda yields a Task<Task>. Unwrap makes queueProcessingTask complete
                // only when ProcessCustomerServiceMessages has finished, not when it reaches its
                // first await. The IsCompleted checks above rely on that.
                queueProcessingTask = Task.Factory.StartNew(
                  () => SendCustomerServiceMessagesAsync(owner, executionOptions, manager, forceSend, waitTillDone, maxWaitMs ?? 2500, nameof(EnsureCustomerServiceThreadStarted), cancellationTokenSource.Token),
                  cancellationTokenSource.Token,
                  TaskCreationOptions.LongRunning,
                  TaskScheduler.Default)
                .Unwrap();
              }
              finally
              {
                asyncFlowControl?.Undo();
              }

              if (oldLogger is not null && !oldLogger.IsCompleted)
              {
                // The old source is disposed only after the old handler ends. A running handler
                // never sees a disposed token source.
                oldLogger.ContinueWith(
                  t =>
                  {
                    previousCancellationTokenSource.Dispose();
                  },
                  TaskScheduler.Default); // ContinueWith returns a Task that should be ignored.
              }
              else
              {
                // When there was no old handler or it has already completed, nothing can still use
                // the old token, so it is disposed at once.
                previousCancellationTokenSource.Dispose();
              }
            }
          }
        }
        finally
        {
          singleSenderSemaphore.Release(owner, executionOptions, "itgencsy272");
        }
      }
    }

    // queueProcessingTask is read once into a local because another caller may replace it at any time.
    var stackHandler = queueProcessingTask;
    if (stackHandler is null)
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"No active sender.",
        "itgencsy138",
        LoggingLevel.Info,
        tags: LoggingTags.CustomerServiceLoggerTags);
    }
    else if(waitTillDone)
    {
      // The wait defaults to 2500 ms. Task.Wait returns after the timeout even if the handler is
      // still running. If the handler faulted or was canceled, it throws an AggregateException.
      var localMaxWaitMillis = maxWaitMs ?? 2500;

      if (!stackHandler.IsCompleted)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"Sender has status '{stackHandler.Status}', wait till done for at most  {localMaxWaitMillis:N0} ms.",
          "itgencsy137",
          LoggingLevel.Info,
          tags: LoggingTags.CustomerServiceLoggerTags,
          durationMs: localMaxWaitMillis);

        stackHandler.Wait(localMaxWaitMillis);

        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"Sender has status '{stackHandler.Status}' after wait of {localMaxWaitMillis:N0} ms.",
          "itgencsy225",
          LoggingLevel.Info,
          tags: LoggingTags.CustomerServiceLoggerTags,
          durationMs: maxWaitMs);
      }
    }
  }
  /// <summary>
  /// Transforms data from the provider into a measurement for Draritix.SessionStatistics.
  /// </summary>
  /// <param name="owner">Draritix SQL execution owner.</param>
  /// <param name="executionOptions">Execution options, may be <code>null</code>.</param>
  /// <param name="loggedSessionIo">Data about a provider.</param>
  /// <param name="ipV6AddressExternalSender">Remote IPv6 address of sender in dual mode or <code>null</code> if not available.</param>
  /// <returns>Transformed data.</returns>
  private static SessionStatistic CreateSessionStatistics(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    LoggedSessionIO loggedSessionIo,
    IPAddress? ipV6AddressExternalSender)
  {
    // Draretro and DataContainerId are registered only when non-empty. Iuid is always registered,
    // including when empty or null.
    if (!String.IsNullOrEmpty(loggedSessionIo.Draretro))
    {
      RegisterDraretro(owner, executionOptions, loggedSessionIo.Draretro);
    }

    RegisterIuid(owner, executionOptions, loggedSessionIo.Iuid);

    if (!String.IsNullOrEmpty(loggedSessionIo.DataContainerId))
    {
      RegisterDataContainerId(owner, executionOptions, loggedSessionIo.DataContainerId);
    }

    // SortingOrder takes the provider entry's Id, so statistics keep the order in which provider
    // activity was logged.
    return new SessionStatistic
    {
      Action = loggedSessionIo.Action,
      BillingId = loggedSessionIo.BillingId,
      BillingPoolIdentityId = loggedSessionIo.BillingPoolIdentityId,
      BillingReference = loggedSessionIo.BillingReference,
      BytesReceived = loggedSessionIo.BytesReceived,
      BytesSent = loggedSessionIo.BytesSent,
      CallSafeName = loggedSessionIo.CallSafeName,
      ClientId = loggedSessionIo.ClientId,
      DataContainerAlias = loggedSessionIo.DataContainerAlias,
      DataContainerId = loggedSessionIo.DataContainerId,
      DurationOnClockMs = loggedSessionIo.DurationOnClockMs,
      DurationOnCpuMs = loggedSessionIo.DurationOnCpuMs,
      DurationOnIoMs = loggedSessionIo.DurationOnIoMs,
      DurationOnSleepMs = loggedSessionIo.DurationOnSleepMs,
      ErrorMessage = loggedSessionIo.ErrorMessage,
      ErrorMessageCode = loggedSessionIo.ErrorMessageCode,
      ExecutableName = loggedSessionIo.ExecutableName,
      ExecutionDateUtc = loggedSessionIo.ExecutionDateUtc,
      FromApplicationCache = loggedSessionIo.FromApplicationCache,
      FromDiskCache = loggedSessionIo.FromDiskCache,
      FromMemoryCache = loggedSessionIo.FromMemoryCache,
      GuiAction = loggedSessionIo.GuiAction,
      GuiModuleName = loggedSessionIo.GuiModuleName,
      GuiModuleVersion = loggedSessionIo.GuiModuleVersion,
      GuiIpV6AddressExternal = loggedSessionIo.GuiIpV6AddressExternal,
      GuiIpV6PortExternal = loggedSessionIo.GuiIpV6PortExternal,
      Draretro = loggedSessionIo.Draretro,
      InboundCorrelationIds = loggedSessionIo.InboundCorrelationIds,
      IpV6AddressExternalSender = ipV6AddressExternalSender,
      Iuid= loggedSessionIo.Iuid,
      LicenseContractCode = loggedSessionIo.LicenseContractCode,
      LicenseKeyIdentifier = loggedSessionIo.LicenseKeyIdentifier,
      MachineNameFull = loggedSessionIo.MachineNameFull,
      ManagedThreadId = loggedSessionIo.ManagedThreadId,
      ParameterListText = loggedSessionIo.ParameterListText,
      Partition = loggedSessionIo.Partition,
      PoolIdentity = loggedSessionIo.PoolIdentity,
      ProcessId = loggedSessionIo.ProcessId,
      ProviderName = loggedSessionIo.ProviderName,
      ProviderObjectId = loggedSessionIo.ProviderObjectId,
      PublicQueryParameters = loggedSessionIo.PublicQueryParameters,
      RecursionLevel = loggedSessionIo.RecursionLevel,
      RemoteCorrelationIds = loggedSessionIo.RemoteCorrelationIds,
      RequestId = loggedSessionIo.RequestId,
      TraceId = loggedSessionIo.TraceId,
      UserAgent= loggedSessionIo.UserAgent,
      RoundTrips = loggedSessionIo.RoundTrips,
      RowCount = loggedSessionIo.RowCount,
      SessionId = loggedSessionIo.SessionId,
      SortingOrder = loggedSessionIo.Id,
      SqlExecutionId = loggedSessionIo.SqlExecutionId,
      SqlExecutionStepId = loggedSessionIo.SqlExecutionStepId,
      SqlStatementId = loggedSessionIo.SqlStatementId,
      Successful = loggedSessionIo.Successful,
      TaskId= loggedSessionIo.TaskId,
      Uid = loggedSessionIo.Uid,
      Url = loggedSessionIo.Url,
      UserName = loggedSessionIo.UserName,
      IsInternalOnly = loggedSessionIo.IsInternalOnly,
      IsSharedEnvironment = loggedSessionIo.IsSharedEnvironment,
      ProtocolKind = (int)loggedSessionIo.ProtocolKind == 0 ? null : loggedSessionIo.ProtocolKind.ToString(),
      ProtocolForm = (int)loggedSessionIo.ProtocolForm == 0 ? null : loggedSessionIo.ProtocolForm.ToString()
    };
  }
}
