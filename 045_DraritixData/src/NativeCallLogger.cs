using System;
using System.Globalization;
using System.IO;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Logs a native call (a request to or from a platform, such as an HTTP call) to the trace and/or to disk.
/// Callers pass texts that are already anonymised where they may hold secrets.
/// </summary>
public static class NativeCallLogger
{
    /// <summary>
    /// Log a native call.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options of the statement being executed.</param>
    /// <param name="sqlExecutionStep">The current top level query operator.</param>
    /// <param name="nativeCallUid">Identification of the native call; one is made when null.</param>
    /// <param name="messageCode">Message code of the place logging the call.</param>
    /// <param name="callDirection">Direction of the call.</param>
    /// <param name="url">URL or action called.</param>
    /// <param name="startUtc">Start of the call.</param>
    /// <param name="endUtc">End of the call; null when unknown.</param>
    /// <param name="method">Method such as POST.</param>
    /// <param name="statusCode">Response status.</param>
    /// <param name="responsePayload">Body of the response.</param>
    /// <param name="requestPayload">Body of the request.</param>
    /// <param name="requestHttpHeaders">Request headers, readable.</param>
    /// <param name="responseHttpHeaders">Response headers, readable.</param>
    /// <param name="objectDefinition">Object definition as far as known.</param>
    /// <param name="partitionCode">Code of the partition.</param>
    /// <param name="callSafeNameOverrule">Name of the call; null to use the name of the object definition.</param>
    /// <param name="parameters">Parameters sent.</param>
    /// <param name="nativeRequestContents">Contents of the native request.</param>
    /// <param name="nativeResponseContents">Contents of the native response.</param>
    /// <param name="additionalContext">Textual additional context of the call.</param>
    /// <param name="success">Did the call succeed?</param>
    /// <param name="remoteCorrelationIds">Remote side correlation ids.</param>
    /// <param name="userLogOnCode">Log on code of the user on whose behalf the call was made.</param>
    /// <param name="logNativeCallsToDisk">Write the call to disk.</param>
    /// <param name="logNativeCallsToTrace">Write the call to the trace.</param>
    /// <param name="logNativeCallsToDiskFileNamePath">File the calls are appended to; null for a file per call in the native call log folder.</param>
    /// <param name="errorMessage">Message of the error from the platform.</param>
    /// <param name="exception">Exception of the call.</param>
    public static void Log(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Guid? nativeCallUid,
        string messageCode,
        CallDirection callDirection,
        string url,
        DateTime startUtc,
        DateTime? endUtc,
        string method,
        string statusCode,
        object responsePayload,
        object requestPayload,
        string requestHttpHeaders,
        string responseHttpHeaders,
        ObjectDefinition objectDefinition,
        string partitionCode,
        string callSafeNameOverrule,
        ParameterList parameters,
        string nativeRequestContents,
        string nativeResponseContents,
        string additionalContext,
        bool success,
        string remoteCorrelationIds,
        string userLogOnCode,
        bool logNativeCallsToDisk,
        bool logNativeCallsToTrace,
        string logNativeCallsToDiskFileNamePath,
        string errorMessage = null,
        Exception exception = null)
    {
        if (!logNativeCallsToDisk && !logNativeCallsToTrace)
        {
            return;
        }

        Guid uid = nativeCallUid ?? Uuid7Utility.CreateNew();
        string callName = callSafeNameOverrule ?? objectDefinition?.CallSafeName;
        double? durationMs = endUtc.HasValue ? (endUtc.Value - startUtc).TotalMilliseconds : null;
        string summary = $"Native call {uid} '{callName}' {callDirection} {method} {url}: status {statusCode}, {(success ? "success" : "failure")}{(durationMs.HasValue ? $", {durationMs.Value:N0} ms" : null)}{(string.IsNullOrEmpty(additionalContext) ? null : $", {additionalContext}")}{(exception == null ? null : $", {exception.GetType().Name}: {exception.Message}")}{(string.IsNullOrEmpty(errorMessage) ? null : $", {errorMessage}")}.";

        if (logNativeCallsToTrace)
        {
            DraritixTrace.WriteLine(owner, executionOptions, summary, messageCode, success ? LoggingLevel.Info : LoggingLevel.Warning, startUtc, uid, durationMs, null, null, null, objectDefinition?.TableName, partitionCode, null, remoteCorrelationIds);

            DraritixTrace.WriteSensitiveLine(owner, executionOptions, $"Native call {uid} request: {requestPayload}; response: {responsePayload}", messageCode);
        }

        if (logNativeCallsToDisk)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(summary);
            sb.AppendLine($"Started (UTC): {startUtc.ToString("O", CultureInfo.InvariantCulture)}");
            sb.AppendLine($"User: {userLogOnCode}");
            sb.AppendLine($"Partition: {partitionCode}");
            sb.AppendLine($"Remote correlation ids: {remoteCorrelationIds}");
            sb.AppendLine($"Request headers:{Environment.NewLine}{requestHttpHeaders}");
            sb.AppendLine($"Request:{Environment.NewLine}{nativeRequestContents ?? requestPayload?.ToString()}");
            sb.AppendLine($"Response headers:{Environment.NewLine}{responseHttpHeaders}");
            sb.AppendLine($"Response:{Environment.NewLine}{nativeResponseContents ?? responsePayload?.ToString()}");
            sb.AppendLine();

            string fileNamePath = logNativeCallsToDiskFileNamePath;

            if (string.IsNullOrEmpty(fileNamePath))
            {
                string folder = Helpers.Environment.GetNativeCallLogFolder(owner, executionOptions);
                fileNamePath = Path.Combine(folder, $"{startUtc.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture)}-{uid}-{messageCode}.txt");
            }

            FileBasicUtility.AppendAllTextToFile(owner, executionOptions, fileNamePath, sb.ToString(), false, Encoding.UTF8, ignoreError: true);
        }
    }
}
