/*
 * Screens every request by its remote address. Paths on the built-in and configured probe lists
 * are answered 404 without reaching the rest of the pipeline, and each such hit is counted on a
 * registration for that address. Once the count reaches the hit threshold, later requests from the
 * address get a 503 until the registration expires. Requests that do reach the pipeline are
 * watched as well: distinct paths answered 404, or refused with 451 by an IP gate, are collected
 * per address in a one-minute window, and too many of them register the address for blocking. Both
 * dictionaries are static, so all instances share them and Snapshot reads them. Each request in
 * turn may sweep expired registrations, skips every check when trusted, meets the block check,
 * then probe matching, and only then calls the next delegate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core.Middleware;
using Draritix.Web.Core.Refusals;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.AttackPrevention
{
    /// <summary>
    /// Registers probes by attacking IP addresses on paths which are not existing and which are not supposed
    /// to exist. In the registration, the total number of probes in the cache are refused.
    /// 
    /// For instance:
    /// - /my-backup-file/.env
    /// - /resumes.php
    /// - /main.jsp
    /// - /api/gql
    /// - /graphql
    /// - /.s3cfg
    /// - /api/v1/users/signup
    /// - /app/eel.php
    /// 
    /// More information about request forwarding is at https://developer.mozilla.org/en-US/docs/Web/HTTP/Reference/Headers/X-Forwarded-For.
    /// </summary>
    public class AttackPreventionMiddleware
    {
        /// <summary>
        /// Block length in seconds, used when BlockDurationSec is negative; a registration created
        /// at 10:00:00 then expires at 10:05:00.
        /// </summary>
        private static readonly int DefaultBlockDurationInSec    = 300;
        /// <summary>
        /// Hit threshold, used when MaxHitsBeforeBlock is negative. A registration blocks once its
        /// HitCount is at least this value when a request starts; the probe that brings it there is
        /// itself still answered 404.
        /// </summary>
        private static readonly int DefaultMaxHitsBeforeBlock    = 10;

        /// <summary>
        /// Registrations per remote address, shared by all instances. An entry stays until a
        /// request from that address finds it expired or the 30-minute sweep removes it; while
        /// unexpired, an entry whose HitCount reaches the threshold blocks the address.
        /// </summary>
        private static readonly ConcurrentDictionary<IPAddress, AttackerRegistration>                attackingIpAddressStates      = new ConcurrentDictionary<IPAddress, AttackerRegistration>();

        /// <summary>
        /// Mutable burst state per remote address, as opposed to <see cref="attackingIpAddressStates"/> which holds the
        /// settled verdict. The set holds the distinct paths which answered 404 or were refused by an IP gate, seen
        /// within one observation interval.
        /// </summary>
        private sealed class IpAddressHitState
        {
            /// <summary>
            /// Start of the current one-minute window; it is reset together with the path set when
            /// a counted hit finds the window a minute old or older.
            /// </summary>
            public DateTime Start;
            /// <summary>
            /// Distinct paths in the window, compared ordinally without case, so '/Admin.php' and
            /// '/admin.php' count once. Read and changed only under a lock on the owning state, and
            /// it grows to at most the configured maximum plus one.
            /// </summary>
            public readonly HashSet<string> NotFoundPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Number of sweeps of ipAddressHitStates that got past the five-second rate limit; raised
        /// only with Interlocked and exposed through IpHitStatesSweepCount.
        /// </summary>
        private static long                      ipHitStatesSweepCount  = 0;
        /// <summary>
        /// Above this many tracked addresses, every counted downstream 404 or gate refusal first
        /// tries a sweep of old windows, and that sweep is itself limited to one per five seconds.
        /// </summary>
        private const int                        threshold4entriesCacheCountCleanup        = 10000;
        /// <summary>
        /// At or above this many tracked addresses, an address without a window is not tracked at
        /// all, so its downstream 404s are not counted until the count drops again.
        /// </summary>
        private const int                        threshold4entriesCacheCountRejectAddition = 100000;

        private readonly RequestDelegate _next;
        private readonly AttackPreventionMiddlewareOptions _options;
        /// <summary>
        /// Exact paths answered 404 as probes: the defaults plus AdditionalPaths, minus OwnPaths,
        /// looked up case-insensitively. The prefix, suffix and fragment sets below are scanned
        /// entry by entry, so for them the set only removes duplicates.
        /// </summary>
        private readonly HashSet<string> all404Paths;
        private readonly HashSet<string> all404PathPrefixes;
        private readonly HashSet<string> all404PathEnds;
        private readonly HashSet<string> all404PathFragments;
        /// <summary>
        /// Requests answered 503 by this instance; raised with Interlocked and passed to the block
        /// trace as its third argument.
        /// </summary>
        private long                _blockCount;

        // Matched on the exact path.
       private static readonly HashSet<string> default404Paths = new HashSet<string>([
            // secrets found in the wild
            "/.env", "/.aws/.credentials", "/.aws/config", "/.aws/credentials",
            "/.aws/credentials.ini", "/.aws/credentials.json", "/.aws/credentials.yml",
            "/.aws/credentials.py", "/.aws/credentials.properties", "/.aws/credentials.credentials",
            "/.git/config", "/.ssh/authorized_keys", "/.svn/entries", "/.env.example",
            "/.amplifyrc", "/.aws.env", "/.aws/.credentials.swp",
            "/.aws/config.bak", "/.aws/credentials.alpha", "/.aws/credentials.backup",
            "/.aws/credentials.bak", "/.aws/credentials.cfg", "/.aws/credentials.conf",
            "/.aws/credentials.copy", "/.aws/credentials.gpg", "/.aws/credentials.java",
            "/.aws/credentials.jpg", "/.aws/credentials.js", "/.aws/credentials.old",
            "/.aws/credentials.ph", "/.aws/credentials.rb", "/.aws/credentials.save",
            "/.aws/credentials.secret", "/.aws/credentials.shared", "/.aws/credentials.temp",
            "/.aws/credentials.tmp", "/.aws/credentials.go", "/.aws/config.yaml",
            "/.aws/configuration", "/.aws/credentials/admin/.env",
            "/.aws/credentials2", "/.aws/credentials3",
            "/.bash_history", "/.ds_store",
            "/.env.aws", "/.env.aws.backup", "/.env.backup", "/.env.backup.bak", "/.env.bak",
            "/.env.bak.backup", "/.env.development", "/.env.development.backup", "/.env.dist.backup",
            "/.env.live", "/.env.live.backup", "/.env.local", "/.env.local.backup",
            "/.env.prod", "/.env.prod.backup", "/.env.docker", "/.env.docker.backup",
            "/.env.docker.dev.backup", "/.env.mailer", "/.env.mailer.backup", "/.env.mailer_dsn",
            "/.env.mailer_url", "/.env.mailer_url.backup", "/.env.mailjet", "/.env.mailjet.backup",
            "/.env.mandrill", "/.env.mandrill.backup",
            "/.git/head", "/.jenkins.sh", "/.lesshst", "/.mysql_history",
            "/.s3cfg", "/.travis.sh", "/.venv", "/.wp-config.bak", "/.wp-config.swm",
            "/.wp-config.swn", "/.wp-config.swo", "/.wp-config.swp",
            "/.zsh_history", "/.zshenv", "//wp-includes/id3/license.txt",
            "//wp-includes/wlwmanifest.xml",
            "/@vite/env", "/_all_dbs", "/_ignition/execute-solution",
            "/about", "/actuator/dump", "/actuator/env", "/actuator/integrationgraph", "/actuator/logfile",
            "/admin/.env",
            "/api/.env", "/api/components/suggestions?recentlybrowsed", "/api/gql",
            "/api/graphql", "/api/jsonws", "/api/swagger.json", "/api/upload/wp-config.bak",
            "/api/v1/trade", "/api/v1/users/signup", "/api-docs/swagger.sjon",
            "/apps", "/appsettings.json", "/appspec.yaml", "/autoconfig", "/awsconfig.json",
            "/aws-credentials.sh", "/awstats/data", "/base.pl", "/beans", "/bin.tidy.infinity.json",
            "/blog/wp-login.php", "/blog/xmlrpc.php",
            "/build.bat", "/caches", "/cap.js", "/cap.js",
            "/configprops", "/crx/explorer/ui/namespace_editor.jsp",
            "/debug/default/view?panel=config", "/dispatcher/invalidate.cache",
            "/dns-query", "/dump", "/env", "/etc", "/etc/reports/diskusage.html", "/features", "/flyway",
            "/glpi/", "/glpi/files/", "/graphql", "/graphql/api", "/home",
            "/index.action", "/index.asp", "/inputs.php", "/integrationgraph",
            "/jbossws/services", "/jbossws/services", "/liquibase", "/localstart.aspx", "/loggers",
            "/login.action", "/main.aspx", "/main.jhtml", "/main.jsa", "/mappings", "/metrics",
            "/miscadmin", "/mysql.php.bak", "/owa", "/prometheus",
            "/repos?visibility=public", "/sap/admin/public/", "/server", "/Server.txt",
            "/server-info", "/server-status", "/siteloader", "/smokeping", "/stats/index.html",
            "/status", "/swagger.json", "/swagger/index.html", "/swagger/swagger-ui.html",
            "/swagger/v1/swagger.json", "/swagger-ui.html", "/system/help/support",
            "/telerik.web.ui.webresource.axd", "/telerik.web.ui.webresource.axd?type=rau",
            "/temporary_listen_address", "/threaddump", "/trace", "/user.php.old",
            "/v1/", "/v1/sys/seal-status", "/v2/_catalog", "/v2/api-docs", "/v3/api-docs", "/var",
            "/voyager", "/web.config", "/webjars/swagger-ui/index.html",
            "/wordpress/xmlrpc.php", "/wp-admin", "/wp-content/plugins/hellopress/wp_filemanager.php",
            "/wp-login.php", "/xmlrpc.php", "/xmlrpc.php",

            // commonly found in the wild
            "/.boto", "/.netrc", "/.npmrc", "/.pypirc", "/ai/credentials.json",
            "/debug/vars", "/aws.json", "/console", "/debug", "/secrets",
            "/sftp-config.json"], StringComparer.InvariantCultureIgnoreCase);

        // Matched on the start of the path.
        private static readonly HashSet<string> default404PathPrefixes = new HashSet<string>([
            "/.env", "/.children.1.json", "/.children.json", "/.git", "/.json/",
            "/autodiscover/", "/bin/wcm/contentfinder/connector/suggestions.json",
            "/bin/wcm/search/gql.json/", "/cdn-cgi/", "/cgi-bin/", "/crx/de/", "/dns-query/", "/ecp/",
            "/ews/", "/install/", "/jolokia/search", "/lib/phpunit/", "/owa/", "/phpunit/",
            "/sitecore/", "/struts2-showcase/", "/tmp/", "/upload",
            "/.anthropic/",
            "/.claude/", "/.codex/",
            "/.config/", "/.docker/", "/.kube/", "/.ssh/", "/@fs/", "/bedrock/", "/.svn/",
            "/_vti_pvt/", "/actuator/", "/.amazonq/", "/.auth/", "/.azure/", "/.bash", "/.bundle/", "/.cache",
            "/.capistrano", "/.circleci/", "/.cargo/", "/.changeset/", "/.claude",
            "/.composer", "/.cursor/", "/.dbeaver/", "/.dev.vars", "/.flaskenv", "/.gcloud/", "/.gcp/",
            "/.credentials", "/.docker", "/.firebase", "/.gemini/", "/.gem/", "/.irb_history", "/.lfsconfig",
            "/.junie/", "/.m2/", "/.my.cnf", "/.mcp.json", "/.netlify/", "/.next/", "/.nuget/",
            "/.node_repl_history", "/.nuxt/", "/.oci/", "/.passwd-s3fs", "/.pgpass",
            "/.profile", "/.psql_history", "/.secret", "/.sqlite_history", "/.stripe/",
            "/.terraform", "/.turbo/", "/.vault", "/.vercel/", "/.wp-cli/", "/.yarnrc", "/.zed/",
            "/.zsh", "/___proxy_subdomain_", "/_cat/", "/_cluster/", "/_nodes", "/_profiler",
            "/adminer", "/api/proc/", "/console/", "/containers/", "/debug/",
            "/docker/", "/etc/", "/ghost/", "/grafana/", "/jenkins", "/jmx-console",
            "/kibana", "/kubeconfig", "/logon/logonpoint/", "/mapi/", "/microsoft-server-activesync", "/myadmin",
            "/opt/", "/pgadmin", "/pma", "/proc/", "/rdweb/", "/root/",
            "/solr/", "/srv/", "/typo3", "/var/", "/vendor/", "/web-console", "/~"
        ], StringComparer.InvariantCultureIgnoreCase);

        // Matched on the end of the path.
        private static readonly HashSet<string> default404PathEnds = new HashSet<string>([
            "/.env", ".ftpconfig", ".git/config", "/.cgi", "/.env.local", "/.env.production", "/.env.staging",
            "/connectionstrings.config", "/wlwmanifest.xml", "jenkinsfile",
            "laravel.log", "web.config", "web.config.tmp",
            ".key", ".sql", ".yaml", ".yml", ".action", ".axd",
            ".backup", ".bak", ".cfg", ".conf", ".db", ".do", ".env", ".git", ".hcl",
            ".htaccess", ".htpasswd", ".ini", ".jks", ".jsp", ".kdbx", ".old", ".orig",
            ".ovpn", ".p12", ".pfx", ".ppk", ".properties", ".py", ".rb",
            ".save", ".sqlite", ".sqlite3", ".swp", ".tmp", ".toml", "_history",
            "composer.json", "composer.lock", "dockerfile",
            "package-lock.json", "package.json", "yarn.lock",
            ".7z", ".rar", ".tar", ".tar.gz", ".tgz"
        ], StringComparer.InvariantCultureIgnoreCase);

        // Matched anywhere in the path.
        private static readonly HashSet<string> default404PathFragments = new HashSet<string>([
            ".cgi", ".php", ".ssh/authorized_keys", "/.vscode/", "/phpinfo",
            "/wp-admin", "/wp-admin/", "/wp-config", "/wp-content/", "/wp-includes/", "/wp-login.php",
            "/?spx_key=", "?wms_capabilities",
            "/backup.", "/secrets.", "_backup.", "_secrets.", "docker-compose", "..%2f", "....//", "..;", "..\\",
            ".tfstate", ".tfvars", "/.aws/", "/.bzr/", "/.env", "/.git/", "/.hg/",
            "/.idea/", "/actuator", "/containers/json", "/etc/passwd",
            "/id_dsa", "/id_ecdsa", "/id_ed25519", "/id_rsa",
            "/meta-inf/", "/proc/self/", "/var/run/secrets/", "/wp-json",
            "_ignition", "aws-exports", "phpmyadmin", "/telescope"
        ], StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Length of the distinct-path window. A window opened at 10:00:00 is cleared by the first
        /// counted hit at or after 10:01:00, and sweeps drop windows of that age.
        /// </summary>
        private static readonly TimeSpan ipHitsNo404ObservationInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Least time between two sweeps of ipAddressHitStates; whichever thread wins the
        /// compare-exchange moves the sweep deadline this far ahead.
        /// </summary>
        private static readonly TimeSpan ipHitsEntriesCacheExpiry = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Distinct-path windows per remote address, shared by all instances; an entry is removed
        /// by a sweep or when its address gets registered for blocking.
        /// </summary>
        private static readonly ConcurrentDictionary<IPAddress, IpAddressHitState> ipAddressHitStates = new ConcurrentDictionary<IPAddress, IpAddressHitState>();

        /// <summary>
        /// Count of entries in ipAddressHitStates, kept by hand. It is raised only after a
        /// successful TryAdd and lowered only after a successful TryRemove, so both thresholds can
        /// be checked with a plain volatile read.
        /// </summary>
        private static int ipHitStatesCount;

        /// <summary>
        /// Tick count before which no sweep of ipAddressHitStates runs; it starts at zero, so the
        /// first call past the cleanup threshold sweeps.
        /// </summary>
        private static long ipHitStatesCacheExpiryAfterTicks;

        /// <summary>
        /// Least time between two sweeps of expired registrations.
        /// </summary>
        private static readonly TimeSpan blockExpiryCheckInterval = TimeSpan.FromMinutes(30);

        /// <summary>
        /// Tick count before which expired registrations are not swept; starting at zero, it lets
        /// the first request sweep and set the next deadline 30 minutes ahead.
        /// </summary>
        private static long blockExpiryCheckAfterTicks = 0;

        /// <summary>
        /// Threshold as last resolved by a constructor, kept for Snapshot, which has no options;
        /// with several instances, the one constructed most recently sets it.
        /// </summary>
        private static int MaxHitsBeforeBlockEffective = DefaultMaxHitsBeforeBlock;

        /// <summary>
        /// Read with Interlocked so that the 64-bit value is read whole on every platform.
        /// </summary>
        internal static long IpHitStatesSweepCount => Interlocked.Read(ref ipHitStatesSweepCount);

        internal static int IpHitStatesCount => Volatile.Read(ref ipHitStatesCount);

        public AttackPreventionMiddleware(RequestDelegate next, AttackPreventionMiddlewareOptions options)
        {
            GlobalState        gs = GlobalState.ForMethod(nameof(AttackPreventionMiddleware));
            ExecutionOptions   xo = AspNetCoreHelper.GetDefaultExecutionOptions(gs, null, ".ctor");

            // Both arguments are required; a missing one fails construction with its own message
            // code instead of failing on the first request.
            if (next == null)
            {
                throw new DraritixSystemException(gs, xo, "itgenack004", "Missing next request delegate.");
            }

            if (options == null)
            {
                throw new DraritixSystemException(gs, xo, "itgenack005", "Missing options for next request delegate.");
            }

            this._next                         = next;
            this._options                      = options;
            // Negative values fall back to the default, but zero is kept; with zero, any unexpired
            // registration with a HitCount of zero or more blocks, so an address is refused from
            // the request after its first counted probe.
            MaxHitsBeforeBlockEffective        = options.MaxHitsBeforeBlock >= 0 ? options.MaxHitsBeforeBlock : DefaultMaxHitsBeforeBlock;

            // Configured additions extend the defaults instead of replacing them, and an own static asset may
            // equal a default path, so it is removed from the defaults as well.
            this.all404Paths = new HashSet<string>(
                default404Paths.Concat(options.AdditionalPaths),
                StringComparer.InvariantCultureIgnoreCase);

            // Prefix matching uses StartsWith, so '/upload' also matches '/uploads/photo.png' and
            // '/.git' also matches '/.gitignore'.
            this.all404PathPrefixes = new HashSet<string>(
                default404PathPrefixes.Concat(options.AdditionalPathPrefixes),
                StringComparer.InvariantCultureIgnoreCase);

            // Suffix matching uses EndsWith, so '.yaml' catches '/config/app.yaml' at any depth.
            this.all404PathEnds = new HashSet<string>(
                default404PathEnds.Concat(options.AdditionalPathSuffixes),
                StringComparer.InvariantCultureIgnoreCase);

            // Fragment matching uses Contains, so '.php' catches '/index.php/x' and '/wp-config'
            // catches '/docs/wp-config.txt'.
            this.all404PathFragments = new HashSet<string>(
                default404PathFragments.Concat(options.AdditionalPathFragments),
                StringComparer.InvariantCultureIgnoreCase);

            // Own paths are removed only where they equal an entry exactly: an own '/about'
            // removes the exact '/about', and an own '/upload' would remove the prefix '/upload'.
            // Suffix and fragment entries are kept, so an own path ending in '.yaml' is still
            // answered 404.
            this.all404Paths.ExceptWith(options.OwnPaths);
            this.all404PathPrefixes.ExceptWith(options.OwnPaths);
            
            WriteTrace(gs, xo, "Configured attack monitoring.", "itgenack006", LoggingLevel.Debug);
        }

        /// <summary>
        /// Fills only the message, code, level, count, three free arguments and address of
        /// DraritixTrace.WriteLine; every other position is passed as null or false.
        /// </summary>
        private static void WriteTrace(GlobalState state, ExecutionOptions xo, string message, string messageCode, LoggingLevel level, long? count = null, object? argument1 = null, object? argument2 = null, object? argument3 = null, IPAddress? ipAddress = null)
        {
            DraritixTrace.WriteLine(state, xo, message, messageCode, level, null, null, null, count, null, null, null, null, null, null, argument1, argument2, argument3, null, null, null, null, null, null, null, null, null, null, ipAddress, null, false, null, null);
        }

        /// <summary>
        /// Removes expired blocks from memory, at most once per check interval.
        /// </summary>
        /// <param name="gs"></param>
        /// <param name="xo"></param>
        private void CleanAttackingIpAddressStates_IfTimeHasCome(GlobalState gs, ExecutionOptions xo)
        {
            // One clock reading serves both the deadline check and the expiry test of every entry
            // in this sweep.
            DateTime          now             = DateTime.UtcNow;
            long              expireAfterTicks = Interlocked.Read(ref blockExpiryCheckAfterTicks);

            // Quick exit for nearly every request: only after the deadline has passed does a
            // thread try to take the sweep.
            if (now.Ticks < expireAfterTicks)
            {
                return;
            }

            // Only the thread whose compare-exchange still finds the deadline it read moves it 30
            // minutes on and sweeps; concurrent callers see a changed value and return, so at most
            // one sweep runs per interval. Example: at 10:00 the initial zero becomes the ticks of
            // 10:30, and a request at 10:15 returns at the check above.
            if (Interlocked.CompareExchange(ref blockExpiryCheckAfterTicks, now.Add(blockExpiryCheckInterval).Ticks, expireAfterTicks) != expireAfterTicks)
            {
                return;
            }

            // Counted only for the trace, which is skipped when nothing had expired.
            int   removedCount = 0;

            // Enumerating a ConcurrentDictionary while other requests add or remove entries does
            // not throw; entries changed during the loop may or may not be seen.
            foreach (KeyValuePair<IPAddress, AttackerRegistration> item in attackingIpAddressStates)
            {
                // TryRemove removes only when the entry still holds the item found above.

                if (item.Value.Expiration < now && attackingIpAddressStates.TryRemove(item))
                {
                    removedCount++;
                }
            }

            if (removedCount > 0)
            {
                WriteTrace(
                    gs,
                    xo,
                    $"Swept {removedCount:N0} expired blocked IP-address(es) from memory; {attackingIpAddressStates.Count:N0} remain.",
                    "itgenack022", LoggingLevel.Debug, removedCount);
            }
        }

        /// <summary>
        /// Whether the request is the load-balancer health check of this node. The check is recognised by the
        /// missing <c>X-Forwarded-For</c> header and one of the configured health check paths, optionally
        /// followed by a single slash.
        /// </summary>
        internal static bool IsDraritixLoadBalancerHealthCheck(HttpRequest request, AttackPreventionMiddlewareOptions options)
        {
            // A request that came through a proxy carries X-Forwarded-For, so it is never taken
            // for the load balancer's own health check, whatever its path.
            if (request.Headers.ContainsKey(ForwardedHeadersDefaults.XForwardedForHeaderName))
            {
                return false;
            }

            // StartsWithSegments matches whole segments and ignores case: with a check path
            // '/health', both '/health' and '/health/' pass, '/health/x' leaves the remainder '/x'
            // and fails, and '/healthz' does not match at all.
            return options.LoadBalancerHealthCheckPaths.Any(checkPath =>
                request.Path.StartsWithSegments(new PathString(checkPath), StringComparison.OrdinalIgnoreCase, out PathString remainder)
                && (!remainder.HasValue || remainder.Value == "/"));
        }

        /// <summary>
        /// Tells whether the request was refused with status 451 by an IP gate, so that the address refused by a gate
        /// as well gets limited. The refusal is marked as such, or took place before an endpoint was selected.
        /// </summary>
        internal static bool IsRequestDeniedByFilter(HttpContext httpContext, int? statusCode)
        {
            // Only 451 counts; a 403 or any other status is never taken as a gate refusal.
            if (statusCode != 451)
            {
                return false;
            }

            // An explicit mark in HttpContext.Items decides first; a missing item or one that is
            // not a boolean falls through to the endpoint test.
            if (httpContext.Items["isIpBlocked"] is bool isIpBlocked && isIpBlocked)
            {
                return true;
            }

            // Without the mark, a 451 given before routing chose an endpoint is taken as a gate
            // refusal, and one given once an endpoint was chosen is not.
            return httpContext.GetEndpoint() == null;
        }

        /// <summary>
        /// The order of steps matters: the block check comes before probe matching, so a blocked
        /// address gets a 503 even on a probe path, and probe matching comes before the next
        /// delegate, so probes never reach the application.
        /// </summary>
        public async Task Invoke(HttpContext httpContext)
        {
            (GlobalState state, ExecutionOptions xo) = AspNetCoreHelper.GetRequestContext(httpContext);

            // Runs for every request, trusted ones included, but sweeps at most once per 30
            // minutes.
            this.CleanAttackingIpAddressStates_IfTimeHasCome(state, xo);

            // A trusted request is passed on without any checks.
            if (this._options.IsTrustedRequest?.Invoke(httpContext) == true)
            {
                // Trusted requests bypass blocking and probe matching, and their downstream 404s
                // are not counted either.
                await this._next(httpContext);
                return;
            }

            // Request.Path carries no query string, so the probe lists are only ever compared with
            // the path part.
            string? path = httpContext.Request.Path;

            // The address comes from the execution options resolved for this request; a request
            // without one fails with an exception before any check runs.
            IPAddress? ipAddressRequester = xo.GuiExternalIpV6Address
                                   ?? throw new DraritixSystemException(state, xo, "itgenack018", "The IP address is missing.");

            // A request that still shows the load balancer's address is either its health check or
            // lost its originating address on the way. Both cases only write a trace, and the
            // request goes on through the block and probe checks under the load balancer's
            // address.
            if (NetworkUtility.IsDraritixLoadBalancerIpAddress(state, xo, ipAddressRequester))
            {
                if (IsDraritixLoadBalancerHealthCheck(httpContext.Request, this._options))
                {
                    WriteTrace(state, xo, $"The load balancer '{ipAddressRequester}' checks the health of this node on '{path}'.", "itgenack025", LoggingLevel.Debug, ipAddress: ipAddressRequester);
                }
                else
                {
                    // The full header set is attached to the warning as its first argument for
                    // inspection.
                    string  headersAsString = AspNetCoreHelper.GetHeadersAsString(state, xo, httpContext, null);

                    WriteTrace(state, xo, $"The IP address '{ipAddressRequester}' is a proxy, but the originating IP address could not be determined.", "itgenack019", LoggingLevel.Warning, argument1: headersAsString, ipAddress: ipAddressRequester);
                }
            }

            int? port = xo.GuiExternalIpV6Port;

            if (ipAddressRequester != null)
            {
                // An existing registration is checked before probe matching, so a blocked address
                // is answered 503 even on a probe path and its hits are not counted further.
                if (attackingIpAddressStates.TryGetValue(ipAddressRequester, out AttackerRegistration? addressState))
                {
                    bool   blockAddress = false;

                    // An expired registration is dropped and the request is handled like one from
                    // an unregistered address, so a probe below starts a fresh registration.
                    if (addressState.Expiration < DateTime.UtcNow)
                    {
                        blockAddress = false;

                        // Removing twice by two concurrent requests would otherwise report the attack twice.

                        if (attackingIpAddressStates.TryRemove(ipAddressRequester, out AttackerRegistration? _))
                        {
                            string ip = ipAddressRequester.ToString();

                            WriteTrace(state, xo, $"Removed block on IP address {ip}: original path '{addressState.LastPath}' hit {addressState.HitCount}, expiry block when applied at {addressState.Expiration}, first hit {addressState.Registered}, last hit {addressState.LastHit} for attack registration ID '{addressState.Id}'.",
                                "itgenack015",
                                LoggingLevel.Debug,
                                addressState.HitCount,
                                argument1: addressState.Location,
                                ipAddress: ipAddressRequester);
                        }
                    }
                    else if (addressState.HitCount >= (this._options.MaxHitsBeforeBlock >= 0 ? this._options.MaxHitsBeforeBlock : DefaultMaxHitsBeforeBlock))
                    {
                        // Example with threshold 10: an unexpired registration at HitCount 10
                        // blocks, while one at HitCount 9 lets the request go on to probe
                        // matching, where a probe hits it again.
                        blockAddress = true;
                    }

                    if (blockAddress)
                    {
                        // The block is reported with the registration's expiry and the current
                        // time before the 503 is written.
                        IpAddressListClient.ReportBlock(ipAddressRequester, addressState.Expiration, "itgenack007", DateTime.UtcNow);

                        // Returning right after the 503 keeps the next delegate from running.
                        await this.OnAttackPreventionMiddlewareBlockedIpAddressAsync(state, xo, httpContext, "itgenack007", ipAddressRequester, path, addressState);
                        return;
                    }
                }

                // Probe matching tries exact paths first, then prefixes, suffixes and fragments,
                // and the first match decides the message code and with it the refusal reason.
                // '/.s3cfg' is found here as an exact path, while '/.git/index' is found next as a
                // prefix through '/.git'.
                if (this.all404Paths.Contains(path))
                {
                    await this.OnAttackPreventionMiddleware404Async(state, xo, httpContext, "itgenack009", ipAddressRequester, path);
                    return;
                }
                
                if (this.all404PathPrefixes.Any(x => path.StartsWith(x, StringComparison.InvariantCultureIgnoreCase)))
                {
                    await this.OnAttackPreventionMiddleware404Async(state, xo, httpContext, "itgenack010", ipAddressRequester, path);
                    return;
                }
                
                // '/db/dump.sql' has no listed exact path or prefix and matches here through the
                // suffix '.sql'.
                if (this.all404PathEnds.Any(x => path.EndsWith(x, StringComparison.InvariantCultureIgnoreCase)))
                {
                    await this.OnAttackPreventionMiddleware404Async(state, xo, httpContext, "itgenack013", ipAddressRequester, path);
                    return;
                }
                
                // '/index.php/x' has no listed exact path, prefix or suffix and is caught here
                // through the fragment '.php'.
                if (this.all404PathFragments.Any(x => path.Contains(x, StringComparison.InvariantCultureIgnoreCase)))
                {
                    await this.OnAttackPreventionMiddleware404Async(state, xo, httpContext, "itgenack012", ipAddressRequester, path);
                    return;
                }
            }

            // Only requests that passed every check reach the rest of the pipeline.
            try
            {
                await this._next(httpContext);
            }
            catch (Exception e)
            {
                // When the pipeline throws, a 451 gate refusal carried by the exception is still
                // counted before the exception propagates unchanged; a thrown 404 is not counted.
                if (ipAddressRequester != null && IsRequestDeniedByFilter(httpContext, e.GetHttpStatusCode(state, xo)))
                {
                    this.OnAttackPreventionMiddleware404(state, xo, ipAddressRequester, path);
                }

                throw;
            }

            // After a normal return, a 404 or a gate-refused 451 counts one path toward the
            // address's one-minute limit of distinct paths.
            if (ipAddressRequester != null
                && (httpContext.Response.StatusCode == 404 || IsRequestDeniedByFilter(httpContext, httpContext.Response.StatusCode)))
            {
                this.OnAttackPreventionMiddleware404(state, xo, ipAddressRequester, path);
            }
        }

        /// <summary>
        /// Blocks an address which got more than the configured number of distinct paths answered 404 or refused by
        /// an IP gate within one minute. The repetitive probing of one and the same path does not count towards it.
        /// Addresses of own infrastructure are never blocked this way.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="xo"></param>
        /// <param name="ipAddressRequester"></param>
        /// <param name="path"></param>
        private void OnAttackPreventionMiddleware404(GlobalState state, ExecutionOptions xo, IPAddress ipAddressRequester, string path)
        {
            // Zero or a negative maximum turns this counting off completely.
            int  maximumDistinctPaths = this._options.MaxDistinctNotFoundPathsPerMinute;

            if (maximumDistinctPaths <= 0
                || NetworkUtility.IsDraritixInfrastructureIpAddress(state, xo, ipAddressRequester))
            {
                return;
            }

            DateTime   utcNow = DateTime.UtcNow;

            // Past 10,000 tracked addresses, each call tries a sweep, which the sweep itself
            // limits to one per five seconds.
            if (Volatile.Read(ref ipHitStatesCount) > threshold4entriesCacheCountCleanup)
            {
                ClearOldIpAddressCacheEntries(utcNow);
            }

            if (!ipAddressHitStates.TryGetValue(ipAddressRequester, out IpAddressHitState? currentState))
            {
                // Once 100,000 addresses are tracked, a new address gets no window and this hit is
                // dropped.
                if (Volatile.Read(ref ipHitStatesCount) >= threshold4entriesCacheCountRejectAddition)
                {
                    return;
                }

                // The window starts with this first hit.
                IpAddressHitState createdState = new IpAddressHitState { Start = utcNow };

                // TryAdd guards a concurrent request to have created the state first, in which case that one
                // is used instead of overwriting it.

                if (ipAddressHitStates.TryAdd(ipAddressRequester, createdState))
                {
                    // The count is raised only by the thread whose TryAdd stored the state,
                    // matching the single decrement when it is removed.
                    Interlocked.Increment(ref ipHitStatesCount);

                    currentState = createdState;
                }
                else if (!ipAddressHitStates.TryGetValue(ipAddressRequester, out currentState))
                {
                    // The state another request added was removed again between its TryAdd and
                    // this lookup, by a sweep or a registration; this hit is then not counted.
                    return;
                }
            }

            int   distinctPathCount;

            // The lock makes the window reset and the path addition for one address happen as one
            // step, since HashSet is not thread-safe; different addresses do not contend.
            lock (currentState)
            {
                // A hit a minute or more after the window start opens a new window and drops the
                // old paths. Example: with a start of 10:00:00, a hit at 10:01:05 clears the set
                // and moves the start to 10:01:05.
                if (utcNow - currentState.Start >= ipHitsNo404ObservationInterval)
                {
                    currentState.Start = utcNow;
                    currentState.NotFoundPaths.Clear();
                }

                // Adding stops once the set exceeds the maximum, so the set holds at most the
                // maximum plus one paths and the test below stays true for the rest of the window.
                if (currentState.NotFoundPaths.Count <= maximumDistinctPaths)
                {
                    currentState.NotFoundPaths.Add(path);
                }

                distinctPathCount = currentState.NotFoundPaths.Count;
            }

            // Example with a maximum of 20: the 20th distinct path still returns here, while the
            // 21st gives a count of 21 and registers the address; repeating a path already in the
            // set never raises the count.
            if (distinctPathCount <= maximumDistinctPaths)
            {
                return;
            }

            // The window is dropped, so the address starts counting afresh.
            ClearOldIpAddressCacheEntries(ipAddressRequester);

            // Same fallback as in the constructor, resolved again from the options at the time of
            // the hit.
            int effectiveMaxHitsBeforeBlock = this._options.MaxHitsBeforeBlock >= 0 ? this._options.MaxHitsBeforeBlock : DefaultMaxHitsBeforeBlock;

            // A new registration expires one block duration from now under message code
            // itgenack027; an address that already has a registration keeps the stored one, which
            // is not replaced.
            AttackerRegistration addressState =
            attackingIpAddressStates.AddOrUpdate(
                ipAddressRequester,
                (i) => new AttackerRegistration(
                        state,
                        xo,
                        ipAddressRequester,
                        utcNow.AddSeconds(this._options.BlockDurationSec >= 0 ? this._options.BlockDurationSec : DefaultBlockDurationInSec),
                        "itgenack027",
                        path),
                (p, q) => q);

            // The registration is handed the same threshold that Invoke compares HitCount against
            // before answering 503.
            addressState.RaiseHitCount(effectiveMaxHitsBeforeBlock);

            // Logged at error level, with the distinct-path count as its count and the last path
            // as its first argument.
            WriteTrace(
                state,
                xo,
                $"Blocked IP address '{ipAddressRequester}' until {addressState.Expiration:yyyy-MM-dd HH:mm:ss} UTC after more than {maximumDistinctPaths:N0} distinct paths answered 404 or refused by an IP gate within one minute, the last '{path}'.",
                "itgenack031",
                LoggingLevel.Error,
                distinctPathCount,
                argument1: path,
                ipAddress: ipAddressRequester);

            // Each such registration is also recorded as a security event, with the address as
            // text and the distinct-path count.
            SecurityEventRegistration.Register(
                state,
                xo,
                "itgenack032",
                $"Blocked after more than {maximumDistinctPaths:N0} distinct paths answered 404 or refused by an IP gate within one minute, the last '{path}'.",
                ipAddressRequester.ToString(),
                distinctPathCount);
        }

        /// <summary>
        /// Sweeps windows at least one minute old from ipAddressHitStates, at most once per five
        /// seconds, by the same compare-exchange scheme as the registration sweep.
        /// </summary>
        private static void ClearOldIpAddressCacheEntries(DateTime utcNow)
        {
            long              expireAfterTicks = Interlocked.Read(ref ipHitStatesCacheExpiryAfterTicks);

            if (utcNow.Ticks < expireAfterTicks)
            {
                return;
            }

            // Only the winner of the compare-exchange moves the deadline five seconds on and
            // sweeps, so the sweep counter rises once for each sweep that actually runs.
            if (Interlocked.CompareExchange(ref ipHitStatesCacheExpiryAfterTicks, utcNow.Add(ipHitsEntriesCacheExpiry).Ticks, expireAfterTicks) != expireAfterTicks)
            {
                return;
            }

            Interlocked.Increment(ref ipHitStatesSweepCount);

            foreach (KeyValuePair<IPAddress, IpAddressHitState> item in ipAddressHitStates)
            {
                if (utcNow - item.Value.Start >= ipHitsNo404ObservationInterval)
                {
                    // Removal goes through the address overload, so the hand-kept count falls with
                    // each removal.
                    ClearOldIpAddressCacheEntries(item.Key);
                }
            }
        }

        /// <summary>
        /// Removes one address's window and lowers the count only when this call removed it, so two
        /// concurrent removals lower it only once.
        /// </summary>
        private static void ClearOldIpAddressCacheEntries(IPAddress ipAddress)
        {
            if (ipAddressHitStates.TryRemove(ipAddress, out IpAddressHitState? _))
            {
                Interlocked.Decrement(ref ipHitStatesCount);
            }
        }

        /// <summary>
        /// Answers a matched probe with 404 and, unless the address belongs to own infrastructure,
        /// adds a hit to its registration. Despite the Task return type, the work is synchronous
        /// and no body is written.
        /// </summary>
        private Task OnAttackPreventionMiddleware404Async(GlobalState state, ExecutionOptions xo, HttpContext httpContext, string messageCode, IPAddress ipAddressRequester, string path)
        {
            // An exact match gives the path itself as the reason, for instance '/.s3cfg';
            // itgenack010 gives 'prefix', itgenack013 gives 'suffix', and any other code gives
            // 'fragment'.
            string refusalReason = messageCode == "itgenack009"
                ? path ?? string.Empty
                : messageCode == "itgenack010" ? "prefix" : messageCode == "itgenack013" ? "suffix" : "fragment";

            // The refusal is recorded on the context under the kind 'probe' before the status is
            // set.
            RequestRefusal.Set(httpContext, "probe", refusalReason, messageCode);

            // A block on an address of own infrastructure would refuse every client behind it, so it is not registered.

            if (NetworkUtility.IsDraritixInfrastructureIpAddress(state, xo, ipAddressRequester))
            {
                WriteTrace(
                    state,
                    xo,
                    $"Probe on '{path}' arrived with the address '{ipAddressRequester}' of own infrastructure; answered 404 without registering it, since a block would refuse every client behind it. The originating address was lost before this node.",
                    "itgenack026",
                    LoggingLevel.Error,
                    argument1: messageCode,
                    argument2: path,
                    ipAddress: ipAddressRequester);

                // Recorded as a security event with no count, since no registration is made for
                // this address.
                SecurityEventRegistration.Register(
                    state,
                    xo,
                    "itgenack030",
                    "Probe on '" + path + "' arrived with an address of own infrastructure; the originating address was lost before this node.",
                    ipAddressRequester.ToString(),
                    null);

                // Still answered 404, so the probe gets no content either way.
                httpContext.Response.StatusCode = 404;

                return Task.CompletedTask;
            }

            // A first probe creates a registration that expires one block duration from now; later
            // probes call RegisterHit on the existing registration with the new path, and the
            // stored instance is kept.
            AttackerRegistration addressState =
            attackingIpAddressStates.AddOrUpdate(
                ipAddressRequester,
                (i) => new AttackerRegistration(
                        state,
                        xo,
                        ipAddressRequester,
                        DateTime.UtcNow.AddSeconds(this._options.BlockDurationSec >= 0 ? this._options.BlockDurationSec : DefaultBlockDurationInSec),
                        messageCode,
                        path),
                (p, existingState) =>
                {
                    existingState.RegisterHit(state, xo, path);
                    return existingState;
                });

            // Hits from the own load balancer's address get their own message and code
            // itgenack023, since, as the message states, reaching the threshold there refuses
            // every client behind it.
            string message = addressState.IsOwnLoadBalancerAddress
                ? $"Registered security issue on the OWN LOAD BALANCER address '{ipAddressRequester}': path '{path}' hit {addressState.HitCount}, expiry block when applied at {addressState.Expiration}, first hit {addressState.Registered}, last hit {addressState.LastHit} for attack registration ID '{addressState.Id}'. Once the hits reach the threshold, every client behind this load balancer is refused, including the health check that keeps this node in rotation."
                : $"Registered security issue IP address '{ipAddressRequester}': path '{path}' hit {addressState.HitCount}, expiry block when applied at {addressState.Expiration}, first hit {addressState.Registered}, last hit {addressState.LastHit} for attack registration ID '{addressState.Id}'.";

            // The level is error for a load balancer address and for a HitCount of one, and debug
            // otherwise, so later hits on the same registration stay at debug level.
            WriteTrace(
                state,
                xo,
                message,
                addressState.IsOwnLoadBalancerAddress ? "itgenack023" : "itgenack014",
                addressState.IsOwnLoadBalancerAddress || addressState.HitCount == 1 ? LoggingLevel.Error : LoggingLevel.Debug,
                addressState.HitCount,
                argument1: addressState.Location,
                argument2: addressState.LastPath,
                ipAddress: ipAddressRequester);

            // No body is written; the rest of the pipeline is skipped because Invoke returns right
            // after.
            httpContext.Response.StatusCode = 404;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the 503 answer for a blocked address and logs it. Every use of the nullable
        /// registration is null-conditional, except inside the load balancer branch, which is
        /// entered only when a registration is present.
        /// </summary>
        private async Task OnAttackPreventionMiddlewareBlockedIpAddressAsync(GlobalState state, ExecutionOptions xo, HttpContext httpContext, string? messageCode, IPAddress ipAddressRequester, string path, AttackerRegistration? attackingIpAddress)
        {
            // Counts every refused request of this instance, the first and each repeat alike.
            Interlocked.Increment(ref this._blockCount);

            // The refusal reason is 'own_load_balancer' for the own load balancer and the
            // registration's Location otherwise.
            RequestRefusal.Set(
                httpContext,
                "blocked",
                attackingIpAddress?.IsOwnLoadBalancerAddress == true ? "own_load_balancer" : attackingIpAddress?.Location,
                messageCode);

            // A block on an own load balancer address refuses every client behind it, including the health check
            // before which the node is put back in rotation, so an operator has to know at once.

            if (attackingIpAddress?.IsOwnLoadBalancerAddress == true)
            {
                // Only when TryTripCircuitBreaker returns true is the trace written at error level
                // and a security event registered; other refused requests on the same registration
                // trace at debug level.
                bool ownLoadBalancerBlockIsNew = attackingIpAddress.TryTripCircuitBreaker();

                WriteTrace(
                    state,
                    xo,
                    $"FAIL request from the OWN LOAD BALANCER address '{ipAddressRequester}', blocked till at least {attackingIpAddress.Expiration} since too many hits on for instance '{attackingIpAddress.LastPath}' for attack registration ID '{attackingIpAddress.Id}'. Every client behind this load balancer is refused for as long as the block lasts.",
                    "itgenack024",
                    ownLoadBalancerBlockIsNew ? LoggingLevel.Error : LoggingLevel.Debug,
                    attackingIpAddress.HitCount,
                    messageCode,
                    path,
                    this._blockCount,
                    ipAddressRequester);

                if (ownLoadBalancerBlockIsNew)
                {
                    SecurityEventRegistration.Register(
                        state,
                        xo,
                        "itgenack029",
                        $"Own load balancer blocked till at least {attackingIpAddress.Expiration:yyyy-MM-dd HH:mm:ss} UTC after hits on '{attackingIpAddress.LastPath}'; every client behind it is refused.",
                        ipAddressRequester?.ToString(),
                        attackingIpAddress.HitCount);
                }
            }
            else
            {
                // Same pattern for every other address, with TryMarkStoredWithBackend; a null
                // registration gives false and so only a debug trace.
                bool   blockIsNew = attackingIpAddress?.TryMarkStoredWithBackend() ?? false;

                WriteTrace(state, xo, $"FAIL request since IP address '{ipAddressRequester}' is blocked till at least {attackingIpAddress?.Expiration} since too many hits on for instance '{attackingIpAddress?.LastPath}' for attack registration ID '{attackingIpAddress?.Id}'.",
                    "itgenack011",
                    blockIsNew ? LoggingLevel.Error : LoggingLevel.Debug,
                    attackingIpAddress?.HitCount,
                    messageCode,
                    path,
                    this._blockCount,
                    ipAddressRequester);

                if (blockIsNew)
                {
                    SecurityEventRegistration.Register(
                        state,
                        xo,
                        "itgenack028",
                        $"Blocked till at least {attackingIpAddress?.Expiration:yyyy-MM-dd HH:mm:ss} UTC after hits on '{attackingIpAddress?.LastPath}' ({attackingIpAddress?.Location}).",
                        ipAddressRequester?.ToString(),
                        attackingIpAddress?.HitCount);
                }
            }
            
            // The error body carries a fresh UUIDv7, the message code, the translated message and
            // hint, the registration Id as text and the requested path.
            ApiErrorResponse
                     errorResponse
                            = new ApiErrorResponse(
                                state,
                                xo,
                                null,
                                Uuid7Utility.CreateNew(),
                                messageCode,
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(state, xo, "fenladex_web_ack007_msg"),
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(state, xo, "fenladex_web_ack007_hint"),
                                attackingIpAddress?.Id.ToString(),
                                null,
                                path);

            // Serialised once with the default JSON options; both the object and its text are
            // handed to ErrorAnswer.
            string
                    errorContent
                            = JsonSerializer.Serialize(
                                errorResponse,
                                AspNetCoreHelper.GetDefaultJsonSerializerOptions(state, xo));

            // Blocked addresses get 503 Service Unavailable, unlike the 404 given to probes.
            ErrorAnswer
                   errorAnswer
                            = ErrorAnswer.FromApiErrorResponse(
                                state, xo,
                                httpContext,
                                503, // Service Unavailable
                                errorResponse,
                                errorContent);

            await ErrorAnswerWriter.WriteAsync(state, xo, httpContext, errorAnswer);
        }

        /// <summary>
        /// Builds an overview from the shared registrations. Only unexpired ones are listed, each
        /// with its address in IPv6 form and whether its HitCount reaches the threshold, and at
        /// most top of them are returned: blocked ones first, then by hits, then by most recent
        /// hit.
        /// </summary>
        public static AttackPreventionState Snapshot(int top)
        {
            DateTime utcNow = DateTime.UtcNow;
            // Uses the static threshold, since Snapshot has no instance options.
            int blockThreshold = MaxHitsBeforeBlockEffective;

            List<AttackingAddressState> active = new List<AttackingAddressState>();

            foreach (KeyValuePair<IPAddress, AttackerRegistration> item in attackingIpAddressStates)
            {
                AttackerRegistration member = item.Value;

                if (member.Expiration < utcNow)
                {
                    continue; // Expired, so removed on its next hit and not of current interest.
                }

                // HitCount is read once, so the listed hits and the blocked flag agree.
                int hits = member.HitCount;

                active.Add(new AttackingAddressState(
                    item.Key.MapToIPv6().ToString(),
                    member.Registered,
                    member.LastHit,
                    member.Expiration,
                    hits,
                    hits >= blockThreshold,
                    member.Location,
                    member.LastPath,
                    member.IsOwnLoadBalancerAddress));
            }

            // Registered counts every unexpired registration, Blocked counts those at or above the
            // threshold, and LoadBalancerBlocked tells whether any blocked one is an own load
            // balancer; a negative top yields an empty list.
            return new AttackPreventionState(
                Registered: active.Count,
                Blocked: active.Count(item => item.Blocked),
                LoadBalancerBlocked: active.Any(item => item.Blocked && item.IsDraritixLoadBalancer),
                NotFoundWindows: AdminSite.EntriesOf(ipAddressHitStates),
                MaxHitsBeforeBlock: blockThreshold,
                Top: active
                    .OrderByDescending(item => item.Blocked)
                    .ThenByDescending(item => item.Hits)
                    .ThenByDescending(item => item.LastHitUtc)
                    .Take(Math.Max(0, top))
                    .ToList());
        }
    }
}
