using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Cloud.Shared.Models;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

namespace AddressBlocking;

/// <summary>
/// Each event kind keeps its own de-duplication registry. The same key used for an audit event and
/// for a security event never suppresses one another. Entries live for the process lifetime in
/// static dictionaries.
/// </summary>
static class EventRegistrar
{
  private static readonly ConcurrentDictionary<string, DateTime> occurrenceDatesUtcPerDeduplicationKey = new ConcurrentDictionary<string, DateTime>();
  private static readonly ConcurrentDictionary<string, DateTime> occurrenceDatesUtcPerMessageKey = new ConcurrentDictionary<string, DateTime>();

  private static readonly ConcurrentDictionary<string, DateTime> occurrenceDatesUtcPerSecurityDeduplicationKey = new ConcurrentDictionary<string, DateTime>();
  private static readonly ConcurrentDictionary<string, DateTime> occurrenceDatesUtcPerSystemDeduplicationKey = new ConcurrentDictionary<string, DateTime>();

  /// <summary>
  /// Every trace written here is verbose and carries the server tag set. Only the message, code, id
  /// and up to four parameters vary between calls.
  /// </summary>
  private static void WriteTraceLine(GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode, string messageId = null, object parameter1 = null, object parameter2 = null, object parameter3 = null, object parameter4 = null)
  {
    DraritixTrace.WriteLine(owner, executionOptions, message, messageCode, LoggingLevel.Debug, null, messageId, null, null, LoggingTags.UniversalSqlServerTags, null, null, null, null, null, parameter1, parameter2, parameter3, parameter4, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
  }
  
  /// <summary>
  /// Creates an audit record for a specific event.
  /// 
  /// Only one event per IP address, user name and deduplication key will be registered.
  /// </summary>
  /// <param name="providerManager">Manager to use for local database administration.</param>
  /// <param name="userName">Name of the user executing the request.</param>
  /// <param name="success">If the operation was a success.</param>
  /// <param name="occurrenceDateUtc">Date/time of execution.</param>
  /// <param name="messageCode">Message code of the event.</param>
  /// <param name="requestUrl">URL of the request.</param>
  /// <param name="deduplicationKey">If a key is passed, only one event will be registered for the same deduplication key.</param>
  /// <param name="deduplicationLifeTimeSec">Life time of the event in de-duplication registry.</param>
  /// <param name="objectDefinition">Object definition of the impacted object.</param>
  /// <param name="sendSmtpMail">Whether the SMTP server needs to be used to send the request for approval.</param>
  /// <param name="requireApproval">If approval is required. It is assumed that this event only occurs when the operation takes place.</param>
  /// <param name="sendJsonEnvelope">Whether to send a JSON envelope as request data with the SCI. JSON structure from REST SCI provider will be used.</param>
  /// <param name="userEmailAddress">An applicable user email address, if any.</param>
  /// <param name="parameter1">Additional audit event parameter.</param>
  /// <param name="parameter2">Additional audit event parameter.</param>
  /// <param name="parameter3">Additional audit event parameter.</param>
  /// <param name="parameter4">Additional audit event parameter.</param>
  /// <param name="parameter5">Additional audit event parameter.</param>
  /// <param name="parameter6">Additional audit event parameter.</param>
  /// <param name="parameter7">Additional audit event parameter.</param>
  /// <param name="parameter8">Additional audit event parameter.</param>
  /// <param name="parameter9">Additional audit event parameter.</param>
  /// <param name="parameter10">Additional audit event parameter.</param>
  /// <param name="executionOptions">Execution options for this query.</param>
  /// <param name="owner">Global state.</param>
  /// <param name="tdsServerHelper">Helper instance to send custom events to the UniversalSQL Server.</param>
  /// <param name="config">Server configuration.</param>
  /// <param name="cancellationToken">Cancellation token to use.</param>
  /// <param name="messageResourceKey">The message resource key of the response text.</param>
  /// <param name="messageParameters">The message parameters.</param>
  /// <returns>Awaitable task.</returns>
  public static async Task RegisterAsync(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, TdsCloudServerHelper tdsServerHelper, IProviderManager providerManager, string userName, bool success, DateTime occurrenceDateUtc, string messageCode, string messageText, bool sendSmtpMail, bool sendJsonEnvelope, string userEmailAddress, bool requireApproval, string deduplicationKey, int? deduplicationLifeTimeSec, ObjectDefinition objectDefinition, string requestUrl, string sqlSelectStatement, ParameterList parameters, string parameter1, string parameter2, string parameter3, string parameter4, string parameter5, string parameter6, string parameter7, string parameter8, string parameter9, string parameter10, CancellationToken cancellationToken, string messageResourceKey=null, string[] messageParameters = null)
  {
    // The trace is written before any de-duplication decision, so suppressed calls still leave
    // this line.
    WriteTraceLine(owner, executionOptions, $"Register audit event for '{messageCode} - {messageText}'. De-duplication key '{deduplicationKey}' ({deduplicationLifeTimeSec:N0} sec).", "itgenevy031", null, messageCode, null, requestUrl, sendSmtpMail);
    
    // The client address and port are read only for the trace text below. They are not placed in
    // the model sent to the cloud service.
    IPAddress ipAddressFrom = ClientAddressHelper.GetRemoteClientIpAddress(owner, executionOptions, providerManager, tdsServerHelper);
    ushort? portFrom = ClientAddressHelper.GetRemoteClientPort(owner, executionOptions, providerManager, tdsServerHelper);
    string resultText = success ? "successful" : "FAILED";

    // A null or empty key skips de-duplication entirely, so every call is recorded.
    if (!string.IsNullOrEmpty(deduplicationKey))
    {
      // The registry key is built by BuildClientLabel from the client context and the caller's
      // key. The same de-duplication key from different clients can therefore be kept apart,
      // depending on that label.
      string key = ClientAddressHelper.BuildClientLabel(owner, executionOptions, providerManager, tdsServerHelper, deduplicationKey);
      
      // The lookup and the update must happen as one step. Without the lock, two concurrent calls
      // could both miss the key and both register the event. The single-call ConcurrentDictionary
      // operations cannot cover the read, compare and write together.
      lock (occurrenceDatesUtcPerDeduplicationKey)
      {
        // Is it too long ago?
        //
        if (occurrenceDatesUtcPerDeduplicationKey.TryGetValue(key, out DateTime occurrenceDateUtcOut))
        {
          // The difference uses the caller's occurrence time, not the current clock. If it is
          // older than the stored time, the result is negative and the event is always suppressed,
          // whatever the lifetime.
          double secondsSinceLastOccurrence = (occurrenceDateUtc - occurrenceDateUtcOut).TotalSeconds;

          // Suppresses the event when it falls inside the de-duplication window. Without a
          // lifetime the window is 3 seconds: a repeat 2.4 seconds after the stored time is
          // dropped, while one at 3.0 seconds is registered. A lifetime of 0 or less never
          // suppresses, because an equal timestamp gives 0 seconds, which is not below 0.
          if (secondsSinceLastOccurrence < (deduplicationLifeTimeSec??3))
          {
            WriteTraceLine(owner, executionOptions, $"No need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen {secondsSinceLastOccurrence:N0} seconds ago.", "itgenevy033");
            return;
          }
          else
          {
            WriteTraceLine(owner, executionOptions, $"Need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen too long ago: {secondsSinceLastOccurrence:N0} seconds.", "itgenevy035");
            // The stored time moves forward only when an event is actually registered. The window
            // therefore runs from the last registered event, not from the last suppressed repeat.
            // Steady repeats every 2 seconds with the 3-second default give one event about every
            // 4 seconds.
            occurrenceDatesUtcPerDeduplicationKey[key] = occurrenceDateUtc;
          }
        }
        else
        {
          WriteTraceLine(owner, executionOptions, $"Need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was not seen before.", "itgenevy037");
          occurrenceDatesUtcPerDeduplicationKey[key] = occurrenceDateUtc;
        }
      }
    }
    else
    {
      WriteTraceLine(owner, executionOptions, $"Need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; no de-duplication key provided.", "itgenevy039");
    }

    AuditEventModel auditEventModel = new AuditEventModel
    {
      MessageCode = messageCode,
      MessageText = messageText,
      MessageResourceKey = messageResourceKey,
      MessageParameters = messageParameters,
      OccurrenceDateUtc = occurrenceDateUtc,                      
      Success = success,
      DeduplicationKey = deduplicationKey,
      DeduplicationLifeTimeSec = deduplicationLifeTimeSec,
      RequireApproval = requireApproval,
      SendSmtpMail = sendSmtpMail,
      SendJsonEnvelope = sendJsonEnvelope,
      UserEmailAddress = userEmailAddress,
      TableFullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions),
      RequestUrl = requestUrl,
      SqlStatement = sqlSelectStatement,
      RequestId = executionOptions.RequestId,
      Parameter1 = parameter1,
      Parameter2 = parameter2,
      Parameter3 = parameter3,
      Parameter4 = parameter4,
      Parameter5 = parameter5,
      Parameter6 = parameter6,
      Parameter7 = parameter7,
      Parameter8 = parameter8,
      Parameter9 = parameter9,
      Parameter10 = parameter10
    };

    // The de-duplication entry is already stored before this call. If recording fails or is
    // cancelled, repeats within the window are still suppressed. The await sits outside the lock
    // because C# does not allow awaiting inside a lock block.
    await CloudServiceFacade.RecordAuditEvent(owner, executionOptions, config,
      tdsServerHelper, auditEventModel, userName, null, cancellationToken).ConfigureAwait(false);    
  }

  public static async Task RegisterMarketingEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, TdsCloudServerHelper tdsServerHelper, IProviderManager providerManager, string userName, DateTime occurrenceDateUtc, string messageCode, string messageText, string deduplicationKey, int? deduplicationLifeTimeSec,
    string parameter1, string parameter2, string parameter3, string parameter4, string parameter5, string parameter6, string parameter7, string parameter8, string parameter9, string parameter10, CancellationToken cancellationToken)
  {
    WriteTraceLine(owner, executionOptions, $"Register marketing event for '{messageCode} - {messageText}'. De-duplication key '{deduplicationKey}' ({deduplicationLifeTimeSec:N0} sec).", "itgenevy041", null, messageCode);

    IPAddress ipAddressFrom = ClientAddressHelper.GetRemoteClientIpAddress(owner, executionOptions, providerManager, tdsServerHelper);
    ushort? portFrom = ClientAddressHelper.GetRemoteClientPort(owner, executionOptions, providerManager, tdsServerHelper);
    
    if (!string.IsNullOrEmpty(deduplicationKey))
    {
      string key = ClientAddressHelper.BuildClientLabel(owner, executionOptions, providerManager, tdsServerHelper, deduplicationKey);
      
      // This is a separate registry from the audit events, with the same 3-second default window.
      lock (occurrenceDatesUtcPerMessageKey)
      {
        // Is it too long ago?
        //
        if (occurrenceDatesUtcPerMessageKey.TryGetValue(key, out DateTime occurrenceDateUtcOut))
        {
          double secondsSinceLastOccurrence = (occurrenceDateUtc - occurrenceDateUtcOut).TotalSeconds;

          // The window rule matches the audit path: a repeat less than the lifetime after the last
          // registered event is dropped.
          if (secondsSinceLastOccurrence < (deduplicationLifeTimeSec??3))
          {
            WriteTraceLine(owner, executionOptions, $"No need to register event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen {secondsSinceLastOccurrence:N0} seconds ago.", "itgenevy043");
            return;
          }
          else
          {
            WriteTraceLine(owner, executionOptions, $"Need to register event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen too long ago: {secondsSinceLastOccurrence:N0} seconds.", "itgenevy045");
            occurrenceDatesUtcPerMessageKey[key] = occurrenceDateUtc;
          }
        }
        else
        {
          WriteTraceLine(owner, executionOptions, $"Need to register event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was not seen before.", "itgenevy047");
          occurrenceDatesUtcPerMessageKey[key] = occurrenceDateUtc;
        }
      }
    }
    else
    {
      WriteTraceLine(owner, executionOptions, $"Need to register event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; no de-duplication key provided.", "itgenevy049");
    }

    // Unlike the audit model, no occurrence time, success flag or de-duplication data is sent with
    // marketing events.
    MarketingEventModel marketingEventModel = new MarketingEventModel
    {
      MessageCode = messageCode,
      MessageText = messageText,
      RequestId = executionOptions.RequestId,
      Parameter1 = parameter1,
      Parameter2 = parameter2,
      Parameter3 = parameter3,
      Parameter4 = parameter4,
      Parameter5 = parameter5,
      Parameter6 = parameter6,
      Parameter7 = parameter7,
      Parameter8 = parameter8,
      Parameter9 = parameter9,
      Parameter10 = parameter10
    };

    await CloudServiceFacade.RecordMarketingEvent(owner, executionOptions, config,
      tdsServerHelper, marketingEventModel, userName, null, cancellationToken).ConfigureAwait(false);    
  }

  /// <summary>
  /// Creates an audit record for a specific event.
  /// 
  /// Only one event per IP address, user name and deduplication key will be registered.
  /// </summary>
  /// <param name="providerManager">Manager to use for local database administration.</param>
  /// <param name="userName">Name of the user executing the request.</param>
  /// <param name="success">If the operation was a success.</param>
  /// <param name="occurrenceDateUtc">Date/time of execution.</param>
  /// <param name="sourceMessageCode">Source message code of where the event occurred.</param>
  /// <param name="messageCode">Message code of the event.</param>
  /// <param name="messageDetails">Additional details not suitable for grouping.</param>
  /// <param name="requestUrl">URL of the request.</param>
  /// <param name="deduplicationKey">If a key is passed, only one event will be registered for the same deduplication key.</param>
  /// <param name="deduplicationLifeTimeSec">Life time of the event in de-duplication registry.</param>
  /// <param name="objectDefinition">Object definition of the impacted object.</param>
  /// <param name="parameter1">Additional audit event parameter.</param>
  /// <param name="parameter2">Additional audit event parameter.</param>
  /// <param name="parameter3">Additional audit event parameter.</param>
  /// <param name="parameter4">Additional audit event parameter.</param>
  /// <param name="parameter5">Additional audit event parameter.</param>
  /// <param name="parameter6">Additional audit event parameter.</param>
  /// <param name="parameter7">Additional audit event parameter.</param>
  /// <param name="parameter8">Additional audit event parameter.</param>
  /// <param name="parameter9">Additional audit event parameter.</param>
  /// <param name="parameter10">Additional audit event parameter.</param>
  /// <param name="executionOptions">Execution options for this query.</param>
  /// <param name="owner">Global state.</param>
  /// <param name="tdsServerHelper">Helper instance to send custom events to the UniversalSQL Server.</param>
  /// <param name="config">Server configuration.</param>
  /// <param name="cancellationToken">Cancellation token to use.</param>
  /// <returns>Awaitable task.</returns>
  public static async Task RegisterSecurityAsync(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, TdsCloudServerHelper tdsServerHelper, IProviderManager providerManager, string userName, bool success, DateTime occurrenceDateUtc, string sourceMessageCode, string messageCode, string messageText, string messageDetails, string deduplicationKey, int? deduplicationLifeTimeSec, ObjectDefinition objectDefinition, string requestUrl, string sqlSelectStatement, ParameterList parameters, string parameter1, string parameter2, string parameter3, string parameter4, string parameter5, string parameter6, string parameter7, string parameter8, string parameter9, string parameter10, CancellationToken cancellationToken)
  {
    WriteTraceLine(owner, executionOptions, $"Register security event for '{messageCode} - {messageText}'. De-duplication key '{deduplicationKey}' ({deduplicationLifeTimeSec:N0} sec).", "itgenevy061", null, messageCode, sourceMessageCode, requestUrl);
    
    IPAddress ipAddressFrom = ClientAddressHelper.GetRemoteClientIpAddress(owner, executionOptions, providerManager, tdsServerHelper);
    ushort? portFrom = ClientAddressHelper.GetRemoteClientPort(owner, executionOptions, providerManager, tdsServerHelper);
    string resultText = success ? "successful" : "FAILED";

    if (!string.IsNullOrEmpty(deduplicationKey))
    {
      string key = ClientAddressHelper.BuildClientLabel(owner, executionOptions, providerManager, tdsServerHelper, deduplicationKey);
      
      // The lock keeps the check and the update atomic for the security registry, as in the audit
      // path.
      lock (occurrenceDatesUtcPerSecurityDeduplicationKey)
      {
        // Is it too long ago?
        //
        if (occurrenceDatesUtcPerSecurityDeduplicationKey.TryGetValue(key, out DateTime occurrenceDateUtcOut))
        {
          double secondsSinceLastOccurrence = (occurrenceDateUtc - occurrenceDateUtcOut).TotalSeconds;

          // Repeats that fall within the lifetime, or within 3 seconds when none is given, are
          // dropped without contacting the cloud service.
          if (secondsSinceLastOccurrence < (deduplicationLifeTimeSec??3))
          {
            WriteTraceLine(owner, executionOptions, $"No need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen {secondsSinceLastOccurrence:N0} seconds ago.", "itgenevy063");
            return;
          }
          else
          {
            WriteTraceLine(owner, executionOptions, $"Need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen too long ago: {secondsSinceLastOccurrence:N0} seconds.", "itgenevy065");
            occurrenceDatesUtcPerSecurityDeduplicationKey[key] = occurrenceDateUtc;
          }
        }
        else
        {
          WriteTraceLine(owner, executionOptions, $"Need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was not seen before.", "itgenevy067");
          occurrenceDatesUtcPerSecurityDeduplicationKey[key] = occurrenceDateUtc;
        }
      }
    }
    else
    {
      WriteTraceLine(owner, executionOptions, $"Need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; no de-duplication key provided.", "itgenevy069");
    }

    // The de-duplication key and lifetime are forwarded as well, so the receiver sees the same
    // values used locally.
    SecurityEventModel securityEventModel = new SecurityEventModel
    {
      SourceMessageCode = sourceMessageCode,
      MessageCode = messageCode,
      MessageText = messageText,
      MessageDetails = messageDetails,
      OccurrenceDateUtc = occurrenceDateUtc,                      
      Success = success,
      DeduplicationKey = deduplicationKey,
      DeduplicationLifeTimeSec = deduplicationLifeTimeSec,
      TableFullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions),
      RequestUrl = requestUrl,
      SqlStatement = sqlSelectStatement,
      RequestId = executionOptions.RequestId,
      Parameter1 = parameter1,
      Parameter2 = parameter2,
      Parameter3 = parameter3,
      Parameter4 = parameter4,
      Parameter5 = parameter5,
      Parameter6 = parameter6,
      Parameter7 = parameter7,
      Parameter8 = parameter8,
      Parameter9 = parameter9,
      Parameter10 = parameter10
    };

    await CloudServiceFacade.RecordSecurityEvent(owner, executionOptions, config,
      tdsServerHelper, securityEventModel, userName, null, cancellationToken).ConfigureAwait(false);    
  }
  
  /// <summary>
  /// Creates a system event audit record for a specific event.
  /// 
  /// Only one event per de-duplication key will be registered.
  /// </summary>
  /// <param name="providerManager">Manager to use for local database administration.</param>
  /// <param name="userName">Name of the user executing the request.</param>
  /// <param name="success">If the operation was a success.</param>
  /// <param name="occurrenceDateUtc">Date/time of execution.</param>
  /// <param name="messageCode">Message code of the result.</param>
  /// <param name="messageText">Text of the message.</param>
  /// <param name="messageDetails">Additional details not suitable for grouping.</param>
  /// <param name="sourceMessageCode">Source message code of where the event occurred.</param>
  /// <param name="messageId">Identifier of the underlying message.</param>
  /// <param name="requestUrl">URL of the request.</param>
  /// <param name="deduplicationKey">Used to only register one event for each key.</param>
  /// <param name="deduplicationLifeTimeSec">Life time of the event in de-duplication registry.</param>
  /// <param name="objectDefinition">For which object did the event occur?</param>
  /// <param name="sqlSelectStatement">The executed SELECT statement.</param>
  /// <param name="parameter1">Additional audit event parameter.</param>
  /// <param name="parameter2">Additional audit event parameter.</param>
  /// <param name="parameter3">Additional audit event parameter.</param>
  /// <param name="parameter4">Additional audit event parameter.</param>
  /// <param name="parameter5">Additional audit event parameter.</param>
  /// <param name="parameter6">Additional audit event parameter.</param>
  /// <param name="parameter7">Additional audit event parameter.</param>
  /// <param name="parameter8">Additional audit event parameter.</param>
  /// <param name="parameter9">Additional audit event parameter.</param>
  /// <param name="parameter10">Additional audit event parameter.</param>
  /// <param name="executionOptions">Execution options for this query.</param>
  /// <param name="owner">Global state.</param>
  /// <param name="tdsServerHelper">Helper instance to send custom events to the UniversalSQL Server.</param>
  /// <param name="config">Server configuration.</param>
  /// <param name="cancellationToken">Cancellation token to use.</param>
  /// <returns>Awaitable task.</returns>
  public static async Task RegisterSecurityEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, TdsCloudServerHelper tdsServerHelper, IProviderManager providerManager, string userName, bool success, DateTime occurrenceDateUtc, string sourceMessageCode, string messageCode, string messageText, string messageDetails, string deduplicationKey, int? deduplicationLifeTimeSec, Guid? messageId, ObjectDefinition objectDefinition, string requestUrl, string sqlSelectStatement, ParameterList parameters, string parameter1, string parameter2, string parameter3, string parameter4, string parameter5, string parameter6, string parameter7, string parameter8, string parameter9, string parameter10, CancellationToken cancellationToken)
  {
    // This method registers system events despite its name. It uses the system registry, not the
    // security one.
    WriteTraceLine(owner, executionOptions, $"Register system event {sourceMessageCode} for '{messageCode} - {messageText}'. De-duplication key '{deduplicationKey}' ({deduplicationLifeTimeSec:N0} sec).", "itgenevy051", messageId?.ToString(), messageCode, sourceMessageCode, requestUrl);
    
    IPAddress ipAddressFrom = ClientAddressHelper.GetRemoteClientIpAddress(owner, executionOptions, providerManager, tdsServerHelper);
    ushort? portFrom = ClientAddressHelper.GetRemoteClientPort(owner, executionOptions, providerManager, tdsServerHelper);
    string resultText = success ? "successful" : "FAILED";

    if (!string.IsNullOrEmpty(deduplicationKey))
    {
      string key = ClientAddressHelper.BuildClientLabel(owner, executionOptions, providerManager, tdsServerHelper, deduplicationKey);
      string debugMessage = null;
      string failureReason = null;
         
      // In the system path, the trace for each decision is deferred to the finally block. One
      // trace line is therefore written whether the method registers, returns early or throws.
      try
      {
        lock (occurrenceDatesUtcPerSystemDeduplicationKey)
        {
          // Is it too long ago?
          //
          if (occurrenceDatesUtcPerSystemDeduplicationKey.TryGetValue(key, out DateTime occurrenceDateUtcOut))
          {
            double secondsSinceLastOccurrence = (occurrenceDateUtc - occurrenceDateUtcOut).TotalSeconds;

            if (secondsSinceLastOccurrence < (deduplicationLifeTimeSec??3))
            {
              debugMessage = $"No need to register {resultText} {sourceMessageCode} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen {secondsSinceLastOccurrence:N0} seconds ago.";
              failureReason = "itgenevy053";
              // Returning here still runs the finally block, so the suppression is traced before
              // the method exits without recording.
              return;
            }
            else
            {
              // The registry is updated before the message text is built. If building the text
              // throws, the key is still marked as seen.
              occurrenceDatesUtcPerSystemDeduplicationKey[key] = occurrenceDateUtc;
              debugMessage = $"Need to register {resultText} {sourceMessageCode} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was last seen too long ago: {secondsSinceLastOccurrence:N0} seconds.";
              failureReason = "itgenevy055";
            }
          }
          else
          {
            occurrenceDatesUtcPerSystemDeduplicationKey[key] = occurrenceDateUtc;
            debugMessage = $"Need to register {resultText} {sourceMessageCode} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {messageCode} {messageText}; de-duplication key '{deduplicationKey}' was not seen before.";
            failureReason = "itgenevy057";
          }
        }
      }
      catch (Exception)
      {
        debugMessage = "Registration failed.";
        failureReason = "itgenevy071";
        
        throw;
      }
      finally
      {
        // The message code slot carries whichever code the branch set. This includes the codes for
        // successful decisions, not only failures.
        WriteTraceLine(owner, executionOptions, debugMessage, failureReason, messageId?.ToString());        
      }
    }
    else
    {
      // In this trace the source message code replaces the message code used by the other methods.
      WriteTraceLine(owner, executionOptions, $"Need to register {resultText} event for IP address {ipAddressFrom}:{portFrom} and user name '{userName}': {sourceMessageCode} {messageText}; no de-duplication key provided.", "itgenevy059", messageId?.ToString());
    }

    // The message id travels with the model, so the cloud record can be matched to the trace lines
    // that carry the same id.
    SystemEventModel systemEventModel = new SystemEventModel
    {
      SourceMessageCode = sourceMessageCode,
      MessageCode = messageCode,
      MessageText = messageText,
      MessageDetails = messageDetails,
      MessageId = messageId,
      OccurrenceDateUtc = occurrenceDateUtc,                      
      Success = success,
      DeduplicationKey = deduplicationKey,
      DeduplicationLifeTimeSec = deduplicationLifeTimeSec,
      TableFullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions),
      RequestUrl = requestUrl,
      SqlStatement = sqlSelectStatement,
      RequestId = executionOptions.RequestId,
      Parameter1 = parameter1,
      Parameter2 = parameter2,
      Parameter3 = parameter3,
      Parameter4 = parameter4,
      Parameter5 = parameter5,
      Parameter6 = parameter6,
      Parameter7 = parameter7,
      Parameter8 = parameter8,
      Parameter9 = parameter9,
      Parameter10 = parameter10
    };

    await CloudServiceFacade.RecordSystemEvent(owner, executionOptions, config,
      tdsServerHelper, systemEventModel, userName, null, cancellationToken).ConfigureAwait(false);    
  }
}
