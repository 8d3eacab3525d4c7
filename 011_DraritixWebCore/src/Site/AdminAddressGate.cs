using System.Linq;
using System.Net;
using Draritix.Basics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Restricts the administration pages to network addresses that may use them.
///
/// An address is admitted when it lies on the Draritix LAN (also when it arrived as an IPv4 address
/// mapped to IPv6), or when it falls in one of the allowed addresses or ranges. Other requests on the
/// guarded paths are refused with a 404 and a short refusal text, counted and logged at Information
/// level.
///
/// Registered as middleware:
/// <code>
/// app.UseAdminAddressGate(() => AdminStatus.AdminAllowedAddresses(cloudState));
/// </code>
/// </summary>
public static class AdminAddressGate
{
    /// <summary>
    /// The path guarded when no other paths are given.
    /// </summary>
    public static readonly PathString AdminPath = new PathString("/admin");

    /// <summary>
    /// The text shown to a refused request.
    /// </summary>
    public const string REFUSAL = "These pages are not available from your address.";
    
    private static long          _refused;



    /// <summary>
    /// Requests refused since the process started.
    /// </summary>
    public static long Refused => Interlocked.Read(ref _refused);

    
    
    /// <summary>
    /// Whether the address belongs on the Draritix LAN, also when it is an IPv4 address mapped to
    /// IPv6.
    /// </summary>
    public static bool IsDraritixLan(GlobalState owner, ExecutionOptions executionOptions, IPAddress address) =>
        NetworkUtility.IsDraritixLanExternalIpAddress(owner, executionOptions, address) ||
        (address.IsIPv4MappedToIPv6 && NetworkUtility.IsDraritixLanExternalIpAddress(owner, executionOptions, address.MapToIPv4()));

    /// <summary>
    /// Whether the address may use the administration pages, using the installation's LAN check.
    /// </summary>
    public static bool IsAdmitted(GlobalState owner, ExecutionOptions executionOptions, IPAddress? address,
        IReadOnlyCollection<string> allowed) =>
        IsAdmitted(address, allowed, a => IsDraritixLan(owner, executionOptions, a));

    /// <summary>
    /// Whether the address may use the administration pages, with the LAN check supplied by the caller.
    /// </summary>
    public static bool IsAdmitted(IPAddress? address, IReadOnlyCollection<string> allowed, Func<IPAddress, bool> isDraritixLan) =>
        address != null &&
        (isDraritixLan(address) ||
         (address.IsIPv4MappedToIPv6 && isDraritixLan(address.MapToIPv4())) ||
         IsListed(address, allowed));

    /// <summary>
    /// Whether the address is among the listed addresses or ranges. Each entry is compared against the
    /// address in its IPv6 form and, where available, in its IPv4 form. Empty entries are skipped.
    /// </summary>
    public static bool IsListed(IPAddress? address, IReadOnlyCollection<string> allowed)
    {
        // The address is compared in IPv6 form, so an IPv4 caller matches an IPv6-written entry
        // such as a mapped address or a /128 built from a single address.
        var mapped = address!.MapToIPv6();

        IPAddress? v4 = address!.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ? address :
                        address!.IsIPv4MappedToIPv6 ? address!.MapToIPv4() :
                        (IPAddress?)null;

        foreach (var entry in allowed)
        {
            // Null and whitespace-only entries become empty and are skipped, so a blank line in
            // the configuration admits nobody.
            var candidate = entry?.Trim() ?? string.Empty;

            if (candidate.Length != 0)
            {
                if (!candidate.Contains('/') && IPAddress.TryParse(candidate, out var single))
                {
                    // A single address becomes a network of one address in its IPv6 form.
                    candidate = single.MapToIPv6() + "/128";
                }

                // An entry that parses neither as an address nor as a network is ignored rather
                // than refusing or throwing, so one bad entry does not lock out the others.
                if (IPNetwork.TryParse(candidate, out var network))
                {
                    // The first matching entry admits; order and duplicates in the list do not
                    // change the result.
                    if (network.Contains(mapped) || (v4 != null && network.Contains(v4)))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The middleware, as a function rather than a registration: the allowed addresses are read when a
    /// request arrives. What 'UseAdminAddressGate' maps.
    /// </summary>
    public static Func<HttpContext, RequestDelegate, Task> Middleware(
        Func<IReadOnlyCollection<string>> allowed, IReadOnlyCollection<PathString> paths,
        Func<IPAddress, bool>? isDraritixLan = null) =>
        async (http, next) =>
    {
        // Matching is by whole path segments and ignores case, so "/Admin/x" is guarded while
        // "/administrator" is not.
        if (paths.Any(path => http.Request.Path.StartsWithSegments(path, StringComparison.OrdinalIgnoreCase)))
        {
            var owner = GlobalState.ForMethod(nameof(AdminAddressGate));
            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

            // A request without a remote address is refused, because the admission check requires
            // a non-null address.
            var address = http.Connection.RemoteIpAddress;

            // Without a supplied LAN check, the installation's own LAN check is used.
            var admitted = isDraritixLan == null
                ? IsAdmitted(owner, executionOptions, address, allowed())
                : IsAdmitted(address, allowed(), isDraritixLan);

            if (!admitted)
            {
                // Interlocked keeps the count exact when refused requests are handled on several
                // threads at once.
                Interlocked.Increment(ref _refused);

                // The address is logged in IPv6 form, so IPv4 callers appear as "::ffff:"
                // addresses; "-" stands for no address.
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Refused {http.Request.Path.Value} to {address?.MapToIPv6().ToString() ?? "-"}: neither the "
                    + $"Draritix LAN nor AdminAllowedAddresses.",
                    "itgenwea010",
                    LoggingLevel.Info);

                // A 404 rather than a 403 gives no sign that the pages exist.
                await ErrorAnswerWriter.WriteAsync(
                    owner, executionOptions, http,
                    ErrorAnswer.FromStatus(owner, executionOptions, http, 404, "itgenwea010", REFUSAL, null, new List<OnlineHelpTip>())).ConfigureAwait(false);

                // Returning without calling the next middleware ends the request here.
                return;
            }
        }

        // Paths outside the guarded ones pass through without any address check.
        await next(http).ConfigureAwait(false);
    };

    /// <summary>
    /// Refuses a request to the administration pages unless it comes from an admitted address.
    /// </summary>
    /// <param name="app">The pipeline.</param>
    /// <param name="allowed">What '<see cref="AdminStatus.AdminAllowedAddresses"/>' returns. Read with
    /// each request.</param>
    /// <param name="paths">Paths on the gate. Empty guards <see cref="AdminPath"/>.</param>
    /// <returns>The pipeline.</returns>
    public static IApplicationBuilder UseAdminAddressGate(
        this IApplicationBuilder app, Func<IReadOnlyCollection<string>> allowed, params PathString[] paths) =>
        app.Use(Middleware(allowed, paths.Length == 0 ? new[] { AdminPath } : paths));
}
