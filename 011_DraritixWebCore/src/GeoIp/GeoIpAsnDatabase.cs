namespace Draritix.Web.Core.GeoIp;

using System;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using MaxMind.Db;

using Microsoft.AspNetCore.Http;

using Draritix.Basics;

/// <summary>
/// Static API to the custom Geo IP ASN database.
/// </summary>
public static partial class GeoIpAsnDatabase
{
  /// <summary>
  /// Path on which the database is distributed over HTTP.
  /// </summary>
  public const string DISTRIBUTION_PATH = "/api/system/geoip/asn/v1";

  /// <summary>
  /// File name prefix of the database. Edition below uses it to build the second argument.
  /// </summary>
  internal const string UNUSABLE_PREFIX = "GeoLite2-ASN-";

  /// <summary>
  /// General information about the database.
  /// </summary>
  public static readonly GeoIpEdition Edition = new(
  "GeoLite2 ASN"
, $"{UNUSABLE_PREFIX}"
, "GeoLite2-ASN"
, DISTRIBUTION_PATH
,  build => 
            (((Build)build).Lookup(GeoIpEdition.SMOKE_IP_ADDRESS)?.Number ?? 0) <= 0
        ? $"The check address {GeoIpEdition.SMOKE_IP_ADDRESS} has no autonomous system in the build."
        : null
, (
	reader,
	buildDateUtc,
	databaseFile,
	fileSize) =>
            new Build(
              reader,
              buildDateUtc,
              databaseFile,
              fileSize)
			)

        ;

  /// <summary>
  /// One shared instance for the process. Start, Refresh, Stop, Reset and lookups all act on this
  /// same state.
  /// </summary>
  private static readonly GeoIpDatabase instance = new(Edition);

  /// <summary>
  /// Returns the singleton instance of this class.
  /// </summary>
  public static GeoIpDatabase Instance => instance;

  /// <summary>
  /// Returns the current build of the database.
  /// </summary>
  public static Build Current => (Build)Instance.Current;

  /// <summary>
  /// Looks up the autonomous system/organization for the specified IP address.
  /// </summary>
  /// <param name="owner">Owner of the execution for authorization management.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="config">Configuration of the Geo IP database.</param>
  /// <param name="ipAddress">IP address to retrieve the information for.</param>
  /// <returns>The autonomous system information, or null when none is found.</returns>
  /// <exception cref="DraritixSystemException">On no IP address specified.</exception>
  public static GeoIpAsn Lookup(
    GlobalState owner
  , ExecutionOptions executionOptions
  , GeoIpDatabaseConfig config
  , IPAddress ipAddress)
  {
    // A null address is refused with an error rather than read as "not found". That keeps a null
    // result meaning only that the database has no match.
    if (ipAddress is null)
    {
      throw new DraritixSystemException(
        owner
      , executionOptions
      , "itgenbsc012"
      , $"Missing IP address."
      );
    }

    // This can be null when no usable build is available, for example before Start or after Stop.
    // The null-conditional lookup below then returns null instead of throwing.
    var reader =
      ((Build)Instance.GetUsableBuild(
        owner
      , executionOptions
      , config
      ));

    var result =
      reader
        ?.Lookup(
          ipAddress
        );

    return result;
  }

  /// <summary>
  /// Writes the HTTP distribution response.
  /// </summary>
  /// <param name="owner">Owner of the execution for authorization management.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="httpContext">Context of the HTTP request to respond to.</param>
  /// <param name="config">Configuration of the Geo IP database.</param>
  /// <returns>Task for asynchronously processing the HTTP request.</returns>
  public static Task WriteDistributionAsync(
    GlobalState owner
  , ExecutionOptions executionOptions
  , HttpContext httpContext
  , GeoIpDatabaseConfig config)
  {
    // The database file is served to HTTP clients under DISTRIBUTION_PATH. All of the work is
    // passed on to the shared instance.
    return
      Instance.WriteDistributionAsync(
        owner
      , executionOptions
      , httpContext
      , config
      );
  }

  /// <summary>
  /// Connects to the ASN Geo IP database.
  /// </summary>
  /// <param name="owner">Owner of the execution for authorization management.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="config">Configuration of the Geo IP database.</param>
  public static void Start(
    GlobalState owner
  , ExecutionOptions executionOptions
  , GeoIpDatabaseConfig config)
  {
    // Must run before Lookup can return results. Until a usable build exists, Lookup returns null.
    Instance.Start(
      owner
    , executionOptions
    , config
    );
  }

  /// <summary>
  /// Resets the state of the shared instance, which all callers of this class use.
  /// </summary>
  internal static void Reset()
  {
    Instance.ResetForTest();
  }

  /// <summary>
  /// Container for state of the database.
  /// </summary>
  public sealed class Build : GeoIpDatabaseBuild
  {
    /// <summary>
    /// Creates the container for state of the database.
    /// </summary>
    /// <param name="reader">Reader instance of the MaxMind database.</param>
    /// <param name="buildDateUtc">Release Timestamp (UTC) of the underlying database (MaxMind calls this BuildDate).</param>
    /// <param name="databaseFile">File system location of the database.</param>
    /// <param name="fileSize">File system size of the database.</param>
    internal Build(
      Reader reader
    , DateTime buildDateUtc
    , string databaseFile
    , long fileSize
    ) : base(
        reader
      , buildDateUtc
      , databaseFile
      , fileSize
      )
    {
    }

    /// <summary>
    /// Looks up a single IP address.
    /// </summary>
    /// <param name="ipAddress">The IP address to look up.</param>
    /// <returns>The autonomous system information, or null when none is found.</returns>
    public GeoIpAsn Lookup(IPAddress ipAddress)
    {
      var effectiveIpAddress =
        ipAddress.IsIPv4MappedToIPv6
        ? ipAddress.MapToIPv4()
        : ipAddress
        ;

      // MaxMind.Db builds the record through the constructor marked with Constructor. A key that
      // is missing falls back to 0 for the number or null for the organisation.
      var asnRecord =
        Reader.Find<AsnRecord>(
          effectiveIpAddress
        );

      // A record with number 0 counts as not found. The database can hold entries without an
      // autonomous system, and callers then get null rather than an ASN of 0.
      return
          asnRecord is not null
          && asnRecord.Number is not 0
        ? new GeoIpAsn(
            asnRecord.Number
          , asnRecord.Organisation
          , BuildDateUtc
          )
        : null
        ;
    }
  }

  /// <summary>
  /// Object to deserialize using the DB driver the database information.
  /// </summary>
  /// <param name="number">Number of the autonomous system.</param>
  /// <param name="organisation">Organisation of the autonomous system.</param>
  [method: Constructor]
  public sealed class AsnRecord(
    [MapKey(
        "autonomous_system_number"
      , false
      )
    ]
    long number = 0
  , [MapKey(
        "autonomous_system_organization"
      , false
      )
    ]
		string organisation = null
  )
  {
    /// <summary>
    /// The unique number of the autonomous system.
    /// </summary>
    public long Number => number;

    /// <summary>
    /// Organiser of the autonomous system.
    /// </summary>
    public string Organisation => organisation;
  }
}
