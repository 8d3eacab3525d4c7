using System.Net;
using System.Text.RegularExpressions;
using MaxMind.Db;

namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// Per MaxMind GeoIP edition (country, city, enterprise, ...) specific parts on top of the
///  shared lifecycle: name, file prefix, edition identifier, distribution path, build check and build factory.
///  Each edition has a sibling class with its own GeoIpEdition singleton.
///</summary>
public sealed class GeoIpEdition
{
    private readonly string _name;

    private readonly string _filePrefix;

    private readonly string _defaultEditionId;

    private readonly string _distributionPath;

    private readonly Func<GeoIpDatabaseBuild, string?> _check;

    private readonly Func<Reader, DateTime, string, long, GeoIpDatabaseBuild> _createBuild;

    private readonly Regex _fileNamePattern;

    /// <summary>
    /// The check returns null to pass or a reason to fail. The factory must return the edition's
    /// own build type, because edition code casts to it.
    /// </summary>
    public GeoIpEdition(string name, string filePrefix, string defaultEditionId, string distributionPath, Func<GeoIpDatabaseBuild, string?> check, Func<Reader, DateTime, string, long, GeoIpDatabaseBuild> createBuild)
    {
        _name = name;
        _filePrefix = filePrefix;
        _defaultEditionId = defaultEditionId;
        _distributionPath = distributionPath;
        _check = check;
        _createBuild = createBuild;
        // The prefix is escaped so that regex characters in it stay literal. The name must be
        // exactly prefix + eight digits + ".mmdb" or ".rejected", with nothing before or after.
        // For example, "GeoIP2-Country-20240102.mmdb" matches with stamp "20240102", but a name
        // ending in ".mmdb.staging" does not match.
        _fileNamePattern = new Regex("^" + Regex.Escape(filePrefix) + @"(\d{8})\.(mmdb|rejected)$", RegexOptions.CultureInvariant);
    }

    /// <summary>
    /// The name of the edition.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// The file prefix: followed by the build stamp and the extension.
    /// </summary>
    public string FilePrefix => _filePrefix;

    /// <summary>
    /// The default MaxMind edition identifier.
    /// </summary>
    public string DefaultEditionId => _defaultEditionId;

    /// <summary>
    /// Relative distribution path of this edition (see <see cref="GeoIpDatabaseConfig.DistributionPrefix" />).
    /// </summary>
    public string DistributionPath => _distributionPath;

    /// <summary>
    /// Edition specific build check; returns <see langword="null"/> when the build passes, otherwise
    ///  the reason it fails.
    /// </summary>
    public Func<GeoIpDatabaseBuild, string?> Check => _check;

    /// <summary>
    /// Edition specific factory of a build from a reader, build date, file path and size.
    /// </summary>
    public Func<Reader, DateTime, string, long, GeoIpDatabaseBuild> CreateBuild => _createBuild;

    internal Regex FileNamePattern => _fileNamePattern;

    /// <summary>
    /// The address is stored IPv4-mapped to IPv6, so the check always goes through the IPv4-mapped
    /// branch of Build.Lookup as well.
    /// </summary>
    internal static readonly IPAddress SMOKE_IP_ADDRESS = IPAddress.Parse("194.109.6.66").MapToIPv6();
}
