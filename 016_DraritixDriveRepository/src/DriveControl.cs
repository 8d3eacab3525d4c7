using Draritix.Basics;

using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Drive.Repository
{
    /// <remarks>
    /// This is the controlling endpoint of Draritix Drive. The engine runs as a thread of
    /// the application; the answers (status, search, web address) are asked over a local
    /// named pipe.
    /// </remarks>
    public static class DriveControl
    {
        /// <remarks>
        /// The most calls one answer holds; a larger maximum asked by an app is capped.
        /// </remarks>
        public const int MaximumCallsPerAnswer = 2000;

        /// <summary>
        /// The pause before a failed connection is offered again.
        /// </summary>
        private static readonly TimeSpan AcceptFailureBackoff = TimeSpan.FromSeconds(1);

        public static string PipeName
        {
            // One pipe per Windows user.
            get => "Draritix.Drive.Control." + Environment.UserName;
        }

        /// <summary>
        /// Serves the control pipe of the engine to the app, on its own thread: the app asks
        /// status, search results and web addresses over named pipes.
        /// </summary>
        /// <param name="insight">The engine the app asks for.</param>
        public static void StartServing(IDriveInsight insight, Func<bool> reloadLicense = null)
        {
            // A background thread does not keep the process alive on exit.
            Thread thread = new Thread(
                () => ServePipe(insight, reloadLicense))
            {
                IsBackground = true,
                Name        = "Draritix Drive control"
            };

            thread.Start();

            DriveTrace.Write(
                "itgendrv019",
                LoggingLevel.Debug,
                $"Serving the control pipe '{PipeName}' to the app.");
        }

        // A failing control pipe must never escape its thread. The failure is logged and
        // the control pipe stops serving.
        private static void ServePipe(IDriveInsight insight, Func<bool> reloadLicense)
        {
            // Catches everything because the serving thread is a background thread; an escaping
            // exception would end the process.
            try
            {
                DoServePipe(insight, reloadLicense);
            }
            catch (Exception ex)
            {
                DriveTrace.Handled(
                    "itgendrv020",
                    ex,
                    "The control pipe stops serving and the app receives no answers anymore.");
            }
        }

        private static void DoServePipe(IDriveInsight insight, Func<bool> reloadLicense)
        {
            // Offer a new pipe instance per connection (WATB1339).
            bool acceptFailing = false;

            while (true)
            {
                NamedPipeServerStream pipe = null;

                try
                {
                    // MaxAllowedServerInstances lets a new instance be offered while earlier
                    // connections are still answered on their own tasks. CurrentUserOnly together
                    // with the per-user name keeps other users off the pipe.
                    pipe = new NamedPipeServerStream(
                      PipeName,
                      PipeDirection.InOut,
                      NamedPipeServerStream.MaxAllowedServerInstances,
                      PipeTransmissionMode.Byte,
                      PipeOptions.Asynchronous | PipeOptions.CurrentUserOnly);

                    pipe.WaitForConnection();
                    // Reset only after a successful accept, so a run of failures is logged once
                    // rather than every second.
                    acceptFailing = false;
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    // A pipe that can no longer be offered - broken pipe, access or resource
                    // failure (WATB1369). Answered apps keep their answer; the next accept is
                    // tried after a pause, so the control pipe stays alive with the engine.
                    pipe?.Dispose();

                    // Only the first failure of a run is logged; later ones within the run only
                    // sleep and retry.
                    if (!acceptFailing)
                    {
                        DriveTrace.Handled(
                            "itgendrv155",
                            ex,
                            $"A connection on the control pipe '{PipeName}' could not be accepted; " +
                            $"the pipe is offered again every {AcceptFailureBackoff.TotalMilliseconds:N0} ms.");
                    }

                    acceptFailing = true;

                    // Without the pause, a persistent failure would spin the thread at full speed.
                    Thread.Sleep(AcceptFailureBackoff);
                    continue;
                }

                // The connection is answered on its own task: a slow search must neither
                // block the hearing of the next app nor the engine behind the control pipe.
                _ = Task.Run(() => AnswerConnection(pipe, insight, reloadLicense));
            }
        }

        private static void AnswerConnection(NamedPipeServerStream pipe, IDriveInsight insight, Func<bool> reloadLicense)
        {
            // Disposing the pipe here closes the connection for the client whether the answer was
            // written or not.
            using (pipe)
            {
                // Stays "unknown" if reading fails before the command is known, so the failure log
                // still names something.
                string command    = "unknown";
                long   startStamp = Stopwatch.GetTimestamp();

                // Server instrumentation of the answering connection (WATB1345): the
                // context of the request is not known while it is read.
                using TraceActivityScope span = DriveTrace.StartSpan(
                    "Drive control request",
                    "itgendrv021",
                    System.Diagnostics.ActivityKind.Server);

                try
                {
                    using StreamReader reader = new StreamReader(pipe, Encoding.UTF8, false, 4096, leaveOpen: true);
                    using StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false), 4096, leaveOpen: true)
                    {
                        AutoFlush = true
                    };

                    // One request per connection: only the first line is read, and a closed pipe
                    // before any line is read as an empty request and answered with "{}".
                    Request request = JsonSerializer.Deserialize<Request>(reader.ReadLine() ?? "{}") ?? new Request();

                    // A JSON "command": null shows as "none" in logs and tags and falls to the
                    // default answer.
                    command = request.Command ?? "none";

                    // The command is tagged on the activity of this service call (WATB1345).
                    span.Activity?.SetTag("draritix.drive.command", command);

                    // Unknown or empty commands answer "{}", so the client deserializes default
                    // objects rather than failing. Search is capped at 500 hits and calls at
                    // MaximumCallsPerAnswer; zero or negative values become 1, so a client leaving
                    // Maximum at 0 still gets one hit.
                    string answer = request.Command switch
                    {
                        "status"    => JsonSerializer.Serialize(WithTraceFile(insight.GetStatus())),
                        "search"    => JsonSerializer.Serialize(
                            new SearchAnswer
                            {
                                Hits = new List<DriveSearchHit>(
                                    insight.Search(request.Query ?? string.Empty, Math.Clamp(request.Maximum, 1, 500)))
                            }),
                        "weburl"    => JsonSerializer.Serialize(new WebAddressAnswer { Address = insight.GetWebAddress(request.Query ?? string.Empty) }),
                        "activity"  => JsonSerializer.Serialize(insight.GetActivity()),
                        "calls"     => JsonSerializer.Serialize(insight.GetCalls(
                                           TimeSpan.FromSeconds(Math.Clamp(request.Seconds, 1, 3600)),
                                           Math.Clamp(request.Maximum, 1, MaximumCallsPerAnswer),
                                           request.Marker)),
                        "license.reload" => JsonSerializer.Serialize(new LicenseAnswer { A = reloadLicense == null || reloadLicense() }),
                        "trace.apply" => JsonSerializer.Serialize(new TraceAnswer { Applied = ApplyTrace(request.Trace) }),
                        _           => "{}"
                    };

                    writer.WriteLine(answer);

                    // Auditing: answering a control request proves the engine is alive and
                    // tells what the app asks for (WATB1366).
                    DriveTrace.Write(
                        "itgendrv022",
                        LoggingLevel.Debug,
                        $"Answered control request '{command}' with {answer.Length:N0} characters.",
                        answer.Length,
                        Stopwatch.GetElapsedTime(startStamp).TotalMilliseconds);
                }
                catch (Exception ex)
                {
                    DriveTrace.Fail(span, ex);

                    DriveTrace.Handled(
                        "itgendrv023",
                        ex,
                        $"Control request '{command}' failed; the app receives no answer.");
                }
            }
        }

        // The answer reports where the engine writes the engine protocol (WATB1366): a
        // support ticket must be able to attach the protocol without searching.
        private static DriveStatus WithTraceFile(DriveStatus status)
        {
            // Mutates and returns the same status object given by the engine.
            status.TraceFile = DriveTrace.CurrentFile;

            return status;
        }

        // The app changes the trace state through the engine (WATB1366): the answer tells
        // whether the settings were applied; a rejected setting leaves the engine as it is.
        private static bool ApplyTrace(DriveTraceSettings settings)
        {
            // A request without settings is reported as not applied rather than as a failure.
            if (settings == null)
            {
                return false;
            }

            try
            {
                DriveTrace.ApplySettings(settings);

                return true;
            }
            catch (Exception ex) when (ex is ValidationException or IOException or UnauthorizedAccessException)
            {
                DriveTrace.Handled(
                    "itgendrv143",
                    ex,
                    "The trace settings of the app are not applied; the engine traces on as before.");

                return false;
            }
        }

        /// <summary>Asks the engine to apply the technical trace settings of the app (WATB1366).</summary>
        /// <returns>Whether the engine applied the settings; <c>null</c> if no answer came.</returns>
        public static async Task<bool?> ApplyTraceSettingsAsync(DriveTraceSettings settings, TimeSpan timeout, CancellationToken cancellationToken)
        {
            string answer = await Send(new Request { Command = "trace.apply", Trace = settings }, timeout, cancellationToken);

            // Null means no answer; an answer of "{}" deserializes to Applied false.
            return answer == null ? null : JsonSerializer.Deserialize<TraceAnswer>(answer)?.Applied;
        }

        private sealed class TraceAnswer
        {
            public bool Applied { get; set; }
        }

        public static async Task<DriveStatus> GetStatusAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            string answer = await Send(new Request { Command = "status" }, timeout, cancellationToken);

            return answer == null ? null : JsonSerializer.Deserialize<DriveStatus>(answer);
        }

        public static async Task<IReadOnlyList<DriveSearchHit>> SearchAsync(string query, int maximum, TimeSpan timeout, CancellationToken cancellationToken)
        {
            string answer = await Send(
                new Request { Command = "search", Query = query, Maximum = maximum },
                timeout,
                cancellationToken);

            return answer == null ? null : JsonSerializer.Deserialize<SearchAnswer>(answer)?.Hits;
        }

        public static async Task<string> GetWebAddressAsync(string path, TimeSpan timeout, CancellationToken cancellationToken)
        {
            string answer = await Send(new Request { Command = "weburl", Query = path }, timeout, cancellationToken);

            return answer == null ? null : JsonSerializer.Deserialize<WebAddressAnswer>(answer)?.Address;
        }

        public static async Task<DriveActivity> GetActivityAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            string answer = await Send(new Request { Command = "activity" }, timeout, cancellationToken);

            return answer == null ? null : JsonSerializer.Deserialize<DriveActivity>(answer);
        }

        /// <summary>
        /// The calls of the calls window, changed since the known marker (WATB1369, WATB1372).
        /// </summary>
        public static async Task<DriveActivityCalls> GetCallsAsync(
            int seconds,
            int maximum,
            long knownMarker,
            TimeSpan timeout,
            CancellationToken cancellationToken)
        {
            string answer = await Send(
                new Request { Command = "calls", Seconds = seconds, Maximum = maximum, Marker = knownMarker },
                timeout,
                cancellationToken);

            return answer == null ? null : JsonSerializer.Deserialize<DriveActivityCalls>(answer);
        }

        /// <summary>
        /// Makes the engine load its license again.
        /// </summary>
        /// <returns>Whether the engine reloaded the license; <c>null</c> if no answer came.</returns>
        public static async Task<bool?> ReloadLicenseAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            string answer = await Send(new Request { Command = "license.reload" }, timeout, cancellationToken);

            return answer == null ? null : JsonSerializer.Deserialize<LicenseAnswer>(answer)?.A;
        }

        private sealed class Request
        {
            public string Command          { get; set; } = string.Empty;

            public string Query            { get; set; }

            public int    Maximum          { get; set; }

            // The period of the calls in seconds (WATB1369).
            public int    Seconds          { get; set; }

            // The marker of the last answer (WATB1372).
            public long   Marker           { get; set; } = -1;

            // The technical trace settings of the app (WATB1366).
            public DriveTraceSettings Trace { get; set; }
        }

        private sealed class SearchAnswer
        {
            public List<DriveSearchHit> Hits { get; set; } = new List<DriveSearchHit>();
        }

        private sealed class WebAddressAnswer
        {
            public string Address { get; set; }
        }

        private sealed class LicenseAnswer
        {
            public bool A { get; set; }
        }

        // Call on the control pipe with timeout and cancellation (WATB1339).
        private static async Task<string> Send(Request request, TimeSpan timeout, CancellationToken cancellationToken)
        {
            long startStamp = Stopwatch.GetTimestamp();

            using CancellationTokenSource cancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            try
            {
                // The timeout spans connect, write and read together, not each step.
                cancellation.CancelAfter(timeout);

                using NamedPipeClientStream pipe = new NamedPipeClientStream(
                    ".",
                    PipeName,
                    PipeDirection.InOut,
                    PipeOptions.Asynchronous | PipeOptions.CurrentUserOnly);

                await pipe.ConnectAsync(cancellation.Token);

                using StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false), 4096, leaveOpen: true)
                {
                    AutoFlush = true
                };

                using StreamReader reader = new StreamReader(pipe, Encoding.UTF8, false, 4096, leaveOpen: true);

                await writer.WriteLineAsync(JsonSerializer.Serialize(request).AsMemory(), cancellation.Token);

                // Null when the engine closes the pipe without writing; the callers read that as
                // "no answer came".
                return await reader.ReadLineAsync(cancellation.Token);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // The app gave up on the answer (e.g. trace.apply on closing the settings): a
                // user action, not an engine problem (WATB1369).
                double elapsedMilliseconds = Stopwatch.GetElapsedTime(startStamp).TotalMilliseconds;

                DriveTrace.Write(
                    "itgendrv154",
                    LoggingLevel.Debug,
                    $"Control request '{request.Command}' given up by the caller after {elapsedMilliseconds:N0} ms.",
                    null,
                    elapsedMilliseconds);

                return null;
            }
            catch (Exception ex) when (ex is OperationCanceledException or IOException or TimeoutException)
            {
                // An app asking while the engine is not answering keeps the last status; not a
                // failure of Draritix Drive (ntbin 79054).
                DriveTrace.Write(
                    "itgendrv024",
                    LoggingLevel.Debug,
                    $"No answer of the engine to control request '{request.Command}' within {timeout.TotalMilliseconds:N0} ms: {ex.GetType().Name}.",
                    null,
                    timeout.TotalMilliseconds);

                return null;
            }
        }
    }
}
