using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Draritix.Basics;

/// <summary>
/// Start diagnostics for services run by systemd, written to standard error.
///
/// Lines are written only when the INVOCATION_ID environment variable is set, so manual runs remain silent.
/// Each marker after the start line states the milliseconds elapsed since the start line, measured by a
/// stopwatch, next to the UTC wall clock.
///
/// All writes flush synchronously, so the markers remain available when start-up hangs.
/// </summary>
public static class ServiceStartConsole
{
    /// <summary>
    /// The systemd invocation identifier environment variable.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_INVOCATION_ID = "INVOCATION_ID";

    // Stopwatch timestamp of the first start line call; zero until set.
    private static long bootstrapTimestamp=0;

    /// <summary>
    /// Writes the systemd invocation's start line: process, version, process identifier, user name,
    /// machine name, invocation identifier, runtime, process architecture and base directory.
    /// Written only when started by systemd, so developer runs stay silent.
    /// </summary>
    public static void WriteStartLine()
    {
        // Only the first call sets the origin; later calls keep it, so spans always measure from
        // the earliest start line, even when it was skipped for a manual run.
        Interlocked.CompareExchange(ref bootstrapTimestamp, Stopwatch.GetTimestamp(), 0);

        string? invocationIdentifier=Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_INVOCATION_ID);

        // Outside systemd nothing is written, though the origin above is already set.
        if (string.IsNullOrEmpty(invocationIdentifier)) {
            return;
        }

        Assembly? entryAssembly=Assembly.GetEntryAssembly();

        string processName=entryAssembly?.GetName().Name??"(unknown)";

        string? applicationName=entryAssembly?.GetCustomAttribute<AssemblyProductAttribute>()
                                             ?.Product;

        // The informational version wins over the assembly version, and either may be absent,
        // leaving "(unknown)".
        string version=entryAssembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()
                                    ?.InformationalVersion
                      ??entryAssembly?.GetName()
                                       .Version?.ToString()
                      ??"(unknown)";

        int processIdentifier=Environment.ProcessId;

        // The product name is shown only when it adds something, for example "Portal
        // (Draritix.Web)" but just "Draritix.Web" when both match.
        string processLabel=string.IsNullOrEmpty(applicationName)||applicationName==processName
            ? processName
            : $"{applicationName} ({processName})";

        WriteBootstrapLine(
            "itgensup001",
            $"{processLabel} {version} starts as process {processIdentifier} of user {Environment.UserName} on {Environment.MachineName}, systemd invocation {invocationIdentifier}, {RuntimeInformation.FrameworkDescription} {RuntimeInformation.ProcessArchitecture}, folder {AppContext.BaseDirectory}.",
            writeSpanMilliseconds: false);
    }

    /// <summary>
    /// Marker that the execution options are ready.
    /// </summary>
    public static void WriteExecutionOptionsReady()
    {
        WriteBootstrapLine("itgensup002", "Execution options ready.");
    }

    /// <summary>
    /// Marker of the build of the host.
    /// </summary>
    public static void WriteHostBuilding()
    {
        WriteBootstrapLine("itgensup003", "Building host.");
    }

    /// <summary>
    /// Marker of the host start. Registers on the application-started token a marker written once the
    /// host has started.
    /// </summary>
    /// <param name="applicationStarted">The host's application-started cancellation token.</param>
    public static void WriteHostStarting(CancellationToken applicationStarted)
    {
        WriteBootstrapLine("itgensup004", "Starting host.");

        // A token that can never be cancelled would never fire, so no callback is registered for
        // it.
        if (applicationStarted.CanBeCanceled) {
            applicationStarted.Register(
                static () => WriteBootstrapLine("itgensup005", "Host started."));
        }
    }

    // Written only for a systemd invocation, so developer runs stay silent.
    static void WriteBootstrapLine(string serviceCode, string text)
    {
        // The environment is read again on each marker, so markers follow the variable as it is
        // now, not as it was at the start line.
        if (!string.IsNullOrEmpty(
                Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_INVOCATION_ID))) {
            WriteBootstrapLine(serviceCode, text, writeSpanMilliseconds: true);
        }
    }

    // Synchronous flush, so nothing is left buffered when the process is killed at its start-up timeout.
    // A closed stream is not worth crashing the bootstrap over.
    static void WriteBootstrapLine(string serviceCode, string text, bool writeSpanMilliseconds)
    {
        long origin=Interlocked.Read(ref bootstrapTimestamp);

        // Without a start line the origin is zero and no span is added. Ticks are scaled to
        // milliseconds, for example 2,500,000 ticks at 1,000,000 per second give 2,500 ms.
        string span=writeSpanMilliseconds&&origin!=0L
            ? string.Format(
                CultureInfo.InvariantCulture,
                " {0:N0} ms after the start line.",
                (Stopwatch.GetTimestamp()-origin)*1000L/Stopwatch.Frequency)
            : string.Empty;

        try {
            TextWriter errors=Console.Error;

            errors.WriteLine(
                $"{serviceCode} {DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)} UTC {text}{span}");

            // Flushed at once so the line survives a kill at the start-up timeout.
            Console.Error.Flush();
        }
        catch (IOException) {
        }
        catch (ObjectDisposedException) {
        }
    }
}
