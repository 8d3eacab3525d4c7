using System.Net;
using Draritix.Basics;
using Draritix.Web.Core.IpValidation;
using MaxMind.Db;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// Country-edition specific state (loaded reader) and lookup entrypoints, on top of the shared lifecycle (<see cref="GeoIpDatabase" />).
///  The state is held in a process-wide singleton; entry points receive <see cref="GlobalState" />.
///  Everything specific to the Country edition -- name, file prefix, distribution path, build check --
///  is referenced from <see cref="Edition" />.
/// </summary>
public static partial class GeoIpCountryDatabase
{
    /// <summary>
    /// Source marker for a database obtained through the customer service.
    /// </summary>
    public const string SOURCE_CUSTOMER_SERVICE = "CustomerService";

    /// <summary>
    /// Source marker for a database downloaded from MaxMind.
    /// </summary>
    public const string SOURCE_MAXMIND = "MaxMind";

    /// <summary>
    /// Relative distribution path of this Country edition; see
    ///  <see cref="GeoIpDatabaseConfig.DistributionPrefix" />.
    /// </summary>
    public const string DISTRIBUTION_PATH = "/api/system/geoip/country/v1";

    /// <summary>
    /// Media type of distributed files that are downloaded by client tooling.
    /// </summary>
    public const string MEDIA_TYPE_DATABASE = "application/octet-stream";

    /// <summary>
    /// Stored file names are FILE_PREFIX followed by an eight-digit build stamp and an extension.
    /// Edition.FileNamePattern matches only these names.
    /// </summary>
    internal const string FILE_PREFIX = "GeoIP2-Country-";

    internal const string STORED_EXTENSION = ".mmdb";

    /// <summary>
    /// A build that fails its check keeps its stamp but is renamed to this extension, so that it is
    /// not loaded again.
    /// </summary>
    internal const string REJECTED_EXTENSION = ".rejected";

    /// <summary>
    /// This suffix marks a file still being written, and it keeps that file out of the name pattern
    /// until it is complete.
    /// </summary>
    internal const string STAGING_SUFFIX = ".staging";

    /// <summary>
    /// Country code the check address must be attributed to.
    /// </summary>
    internal const string SMOKE_EXPECTED = "NL";

    /// <summary>
    /// The shared database state of the Country edition.
    /// </summary>
    public static GeoIpDatabase Instance => _instance;

    /// <summary>
    /// The loaded database build; <see langword="null"/> without an usable build.
    /// </summary>
    public static Build? Current => (Build?)Instance.Current;

    /// <summary>
    /// The last MaxMind fetch; <see langword="null"/> without a fetch in this process.
    /// </summary>
    public static FetchState? LastFetch => Instance.LastFetch;

    /// <summary>
    /// The customer's own MaxMind registration to use for downloads. See <see cref="GeoIpDatabase.MaxMindCredentials" />.
    /// </summary>
    public static (string AccountId, string LicenseKey)? MaxMindCredentials
    {
        // The credentials are shared through the static on GeoIpDatabase, so setting them here
        // also affects other editions.
        get => GeoIpDatabase.MaxMindCredentials;
        set => GeoIpDatabase.MaxMindCredentials = value;
    }

    /// <summary>
    /// Attribution for an IP address; <see langword="null"/> for an unknown address or
    ///  without a usable country database.
    /// </summary>
    public static GeoIpCountry? Lookup(GlobalState owner, ExecutionOptions executionOptions, GeoIpDatabaseConfig? config, IPAddress ipAddress)
    {
        // The parameter is non-nullable but is still checked, because callers outside nullable
        // analysis can pass null. Unlike TryLookup, this entry point treats a missing address as
        // an error rather than as "no result".
        if (ipAddress == null)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgengip001"
                , "Missing IP address."
            );
        }

        // This can load or select a build on demand. Null here means no usable database, which
        // gives the same null result as an unknown address.
        var build = (Build?)Instance.GetUsableBuild(owner, executionOptions, config);
        return build?.Lookup(ipAddress);
    }

    /// <summary>
    /// Web validation entrypoint: the configuration is taken from the services of the HTTP request context.
    ///  Without an address or database the result is <see langword="false"/> with no country.
    /// </summary>
    public static bool TryLookup(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext, IPAddress? ipAddress, out GeoIpCountry? country)
    {
        // The out value is set before any early return, so callers always see null on failure.
        country = null;
        if (ipAddress == null)
        {
            return false;
        }

        // Every step is null-tolerant: a missing context, service or section gives a null config,
        // and the shared lifecycle then applies its defaults.
        var config = (httpContext?.RequestServices?.GetService(typeof(IpValidationOptions)) as IpValidationOptions)?.IpValidation?.GeoIpDatabase;
        var build = Instance.GetUsableBuild(owner, executionOptions, config)
            as Build;
        if (build == null)
        {
            return false;
        }

        // True only says a usable build existed. The country can still be null when the address is
        // not in the database.
        country = build.Lookup(ipAddress);
        return true;
    }

    internal static bool JudgeBuild(GeoIpDatabaseBuild build, GeoIpDatabaseConfig? config, DateTime nowUtc) => GeoIpDatabase.IsUsable(build, config, nowUtc);

    /// <summary>
    /// Describes the stored builds: file name, size in bytes, whether it is the current build and whether it is usable.
    /// </summary>
    public static IReadOnlyList<(string FileName, long SizeBytes, bool Current, bool Usable)> DescribeBuilds(GlobalState owner, ExecutionOptions executionOptions) => Instance.DescribeBuilds(owner, executionOptions);

    internal static (Build? Candidate, string? Diagnostics) EvaluateUpgradeFile(GlobalState owner, ExecutionOptions executionOptions, string filePath)
    {
        var (candidate, diagnostics) = Instance.DescribeDatabase(owner, executionOptions, filePath);
        // The shared lifecycle builds candidates through Edition.CreateBuild, which always returns
        // this edition's Build, so the cast holds.
        return ((Build?)candidate, diagnostics);
    }

    internal static void ApplyUpgrade(GlobalState owner, ExecutionOptions executionOptions, Build candidate) => Instance.Install(owner, executionOptions, candidate);

    /// <summary>
    /// Called from the distribution endpoint request handling; see <see cref="GeoIpDatabase.RefreshAsync" />.
    /// </summary>
    public static Task<string?> RefreshAsync(GlobalState owner, ExecutionOptions executionOptions, GeoIpDatabaseConfig? config, CancellationToken cancellationToken) => Instance.RefreshAsync(owner, executionOptions, config, cancellationToken);

    /// <summary>
    /// The stamp and path of the build to distribute; <see langword="null"/> when none can be served
    ///  (see <see cref="GeoIpDatabase.GetServableBuild" />).
    /// </summary>
    public static (string Stamp, string Path)? GetServableBuild(GlobalState owner, ExecutionOptions executionOptions, GeoIpDatabaseConfig? config) => Instance.GetServableBuild(owner, executionOptions, config);

    /// <summary>
    /// Determines whether a distribution request may be answered, based on the authorization header
    ///  and the client address.
    /// </summary>
    public static bool IsDistributionRequestAllowed(GlobalState owner, ExecutionOptions executionOptions, GeoIpDatabaseConfig? config, string? authorization, IPAddress? clientIpAddress) => GeoIpDatabase.IsDistributionRequestAllowed(owner, executionOptions, config, authorization, clientIpAddress);

    /// <summary>
    /// Logs a refused distribution request with its path and, when known, the client address.
    /// </summary>
    public static void TraceDistributionRefusal(GlobalState owner, ExecutionOptions executionOptions, string path, IPAddress? clientIpAddress) => Instance.TraceDistributionRefusal(owner, executionOptions, path, clientIpAddress);

    /// <summary>
    /// Writes the distribution response for the request.
    /// </summary>
    public static Task WriteDistributionAsync(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, GeoIpDatabaseConfig? config) => Instance.WriteDistributionAsync(owner, executionOptions, httpContext, config);

    /// <summary>
    /// Startup of this edition with the given configuration.
    /// </summary>
    public static void Start(GlobalState owner, ExecutionOptions executionOptions, GeoIpDatabaseConfig config) => Instance.Start(owner, executionOptions, config);

    internal static void Reset() => Instance.ResetForTest();

    /// <summary>
    /// This is declared after FILE_PREFIX and the other constants, but it is read lazily inside the
    /// check lambda, so its position relative to Edition does not matter.
    /// </summary>
    internal static readonly IPAddress SMOKE_ADDRESS = GeoIpEdition.SMOKE_IP_ADDRESS;

    /// <summary>
    /// The edition properties of this edition: name, file prefix, default edition identifier,
    ///  distribution path, build check and build factory.
    /// </summary>
    public static readonly GeoIpEdition Edition = new(
        "GeoIP2 Country",
        FILE_PREFIX,
        "GeoIP2-Country",
        DISTRIBUTION_PATH,
        check: b => {
            // The build check resolves the fixed check address through this build and fails the
            // build unless it lands in SMOKE_EXPECTED. A missing record or code yields a null iso,
            // which never matches, so the message then shows empty quotes.
            var iso = ((Build)b).Lookup(SMOKE_ADDRESS)?.IsoCode;
            return iso == SMOKE_EXPECTED
                ? null
                : $"The check address {SMOKE_ADDRESS} is placed in '{iso}' instead of '{SMOKE_EXPECTED}'.";
        },
        createBuild: (reader, stamp, path, size) => new Build(reader, stamp, path, size)
    );

    /// <summary>
    /// This has to stay below Edition. Static fields initialize in text order, so if it moved
    /// above, the constructor would get a null edition.
    /// </summary>
    private static readonly GeoIpDatabase _instance = new GeoIpDatabase(Edition);

    /// <summary>
    /// One loaded Country build: the shared lifecycle state plus MaxMind attribution lookup.
    /// </summary>
    public sealed class Build : GeoIpDatabaseBuild
    {
        internal Build(Reader reader, DateTime builtUtc, string filePath, long size) : base(reader, builtUtc, filePath, size)
        {
        }

        public GeoIpCountry? Lookup(IPAddress ipAddress)
        {
            // The check address is stored IPv4-mapped to IPv6, so it is mapped back to plain IPv4
            // first; the lookup then goes through the IPv4 part of the tree, the same as an
            // address that arrives as plain IPv4.
            var v6 = ipAddress.IsIPv4MappedToIPv6
                ? ipAddress.MapToIPv4()
                : ipAddress;
            // Null when the address is not covered by any network in the database, which happens
            // with private or reserved ranges, for example.
            var record = Reader.Find<CountryRecord>(v6);
            if (record == null)
            {
                return null;
            }

            // When there is no country, the registered country fills in the ISO code, so an
            // address with only registration data still gets a code. The EU flag comes only from
            // the country and defaults to false, so a missing country reads as "not in the EU"
            // rather than as unknown.
            return new GeoIpCountry(
                 record.Country?.IsoCode ?? record.RegisteredCountry?.IsoCode,
                 record.Country?.IsInEuropeanUnion ?? false,
                 record.Continent?.Code,
                 BuildDateUtc
            );
        }
    }

    /// <summary>
    /// The Country attribution fragment of this edition.
    /// </summary>
    public sealed class CountryRecord
    {
        private readonly CountryPart? _country;

        private readonly CountryPart? _registeredCountry;

        private readonly ContinentPart? _continent;

        [MaxMind.Db.Constructor]
        public CountryRecord(
            [MaxMind.Db.MapKey("country")] CountryPart? country = null
            , [MaxMind.Db.MapKey("registered_country")] CountryPart? registeredCountry = null
            , [MaxMind.Db.MapKey("continent")] ContinentPart? continent = null
)
        {
            _country = country;
            _registeredCountry = registeredCountry;
            _continent = continent;
        }

        public CountryPart? Country => _country;

        public CountryPart? RegisteredCountry => _registeredCountry;

        public ContinentPart? Continent => _continent;
    }

    public sealed class CountryPart
    {
        private readonly string? _isoCode;

        private readonly bool _isInEuropeanUnion;

        [MaxMind.Db.Constructor]
        public CountryPart(
            [MaxMind.Db.MapKey("iso_code")] string? isoCode = null
            , [MaxMind.Db.MapKey("is_in_european_union")] bool isInEuropeanUnion = false
)
        {
            _isoCode = isoCode;
            _isInEuropeanUnion = isInEuropeanUnion;
        }

        public string? IsoCode => _isoCode;

        public bool IsInEuropeanUnion => _isInEuropeanUnion;
    }

    public sealed class ContinentPart
    {
        private readonly string? _code;

        [MaxMind.Db.Constructor]
        public ContinentPart(
            [MaxMind.Db.MapKey("code")] string? code = null
)
        {
            _code = code;
        }

        public string? Code => _code;
    }
}
