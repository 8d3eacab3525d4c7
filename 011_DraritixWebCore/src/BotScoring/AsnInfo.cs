using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Web.Core.GeoIp;

using MaxMind.Db;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// The autonomous system of an IP address and its organisation, as far as the installed
/// database knows.
/// </summary>
/// <param name="Number">The autonomous system number, zero when unknown.</param>
/// <param name="Organisation">The registered organisation of the system, for instance
/// Hetzner Online GmbH.</param>
/// <param name="Kind">The kind of the system, derived from <see cref="Number"/>.</param>
public sealed record AsnInfo(long Number, string Organisation, AsnKind Kind)
{
    /// <summary>
    /// The autonomous system of an unroutable address: private, loopback or simply not in
    /// the database. The value carries no information; it is not a finding about the client
    /// but a lack of one.
    /// </summary>
    public static AsnInfo Unknown { get; } = new AsnInfo(0, null, AsnKind.Unknown);

    /// <summary>
    /// The kind as text.
    /// </summary>
    public string KindName => Kind switch
    {
        AsnKind.Residential => "residential",
        AsnKind.Datacenter => "datacenter",
        _ => "unknown",
    };
}

/// <summary>
/// The autonomous system database, opened as an MMDB reader from a local file, or the
/// distributed GeoIP ASN database when no file is configured.
/// </summary>
/// <remarks>
/// <para>
/// The file is <see cref="FileAccessMode.MemoryMapped"/> rather than loaded, and an upgrade
/// of the database on the disk is picked up once the timer below gets to it, without
/// restarting the web site.
/// <br />
/// Without a configured path and without a configured source nothing is opened and
/// <see cref="Lookup"/> returns <see cref="AsnInfo.Unknown"/>.
/// </para>
/// </remarks>
public sealed class AsnDatabase : IDisposable
{
    /// <summary>
    /// The built-in list of cloud, hosting and backbone autonomous systems.
    /// </summary>
    /// <remarks>
    /// <para>
    /// An autonomous system not listed classifies as residential, and
    /// <see cref="BotScoringConfig.DatacenterAsns"/> in the configuration replaces this list.
    /// </para>
    /// </remarks>
    private static readonly long[] DefaultDatacenterAsns =
    [
        16509,  // AMAZON‑02
        14618,  // AMAZON‑AES
        8987,   // AMAZONEXPANSION‑AS-AP
        15169,  // GOOGLE
        396982, // GOOGLE‑CLOUD
        19527,  // GOOGLE‑2
        36040,
        8075,   // Microsoft
        8068,   // Microsoft
        8069,   // Microsoft
        31898,
        14061,  // Digital Ocean
        16276,  // OVH
        24940,  // Hetzner Online
        213230, // Hetzner Online
        12876,
        63949,  // Linode
        20473,  // Choopa
        45102,  // Alibaba-CN-NET
        37963,  // Hangzhou Alibaba Advertising Co.,Ltd.
        132203, // Tencent
        45090,  // Shenzhen Tencent Computer Systems
        51167,  // Contabo GmbH
        60781,  // LeaseWeb Netherlands B.V.
        16265,  // LEASEWEB-NL LeaseWeb Netherlands B.V.
        28753,  // LEASEWEB-DE LeaseWeb Deutschland GmbH
        9009,   // M247
        13335,  // Cloudflare
        209242, // Cloudflare
        54113,  // FASTLY
        46606,  // Unified Layer
        26496,
        36352,  // ColoCrossing
        62567,  // DIGITAL OCEAN-ASN
        8100,   // QuadraNet
        40021,
        207990,
        141039,
        57523,  // Chang Way Technologies
        211252, // Delis LLC
        202425, // IP Volume inc
        395954, // Leaseweb USA, Inc.
        397423, // Tier.net LLC
        35916,
        53667,  // FranTech Solutions (BuyVM)
        136907, // HUAWEI CLOUDS
        55990,  // Huawei Cloud Service data center
        49981,  // WorldStream
        50673,  // Serverius Holding B.V.
    ];

    /// <summary>
    /// Null when only a source of the distributed database is configured; then no timer runs and
    /// CheckFile returns at once.
    /// </summary>
    private readonly string _path;
    private readonly GeoIpDatabaseConfig _geoIpConfig;
    private readonly FrozenSet<long> _datacenterAsns;
    private readonly Timer _reloadTimer;

    /// <summary>
    /// Replaced whole by CheckFile and read with Volatile.Read, so a lookup sees either the old
    /// reader or the new one, never a half-built one.
    /// </summary>
    private Reader _reader;
    private DateTime _loadedTimestamp = DateTime.MinValue;
    /// <summary>
    /// One while a check runs, zero otherwise; the guard that lets only one timer callback load at
    /// a time.
    /// </summary>
    private int _reloading;

    /// <summary>
    /// Opens the configured database, if any, and sets up the periodic check of its file;
    /// when no path is configured but a source of the ASN database is, the distributed
    /// GeoIP ASN database is started instead.
    /// </summary>
    public AsnDatabase(GlobalState owner, ExecutionOptions executionOptions, BotScoringConfig config)
    {
        _path = string.IsNullOrWhiteSpace(config.AsnDatabasePath) ? null : config.AsnDatabasePath;
        // An empty configured list counts as none, so the built-in list applies rather than
        // classifying every system as residential.
        IEnumerable<long> datacenterAsns = config.DatacenterAsns is { Count: > 0 } configured ? configured : DefaultDatacenterAsns;
        _datacenterAsns = datacenterAsns.ToFrozenSet();

        if (_path is not null)
        {
            CheckFile(owner, executionOptions);

            // At least ten seconds; a configured 3 gives 10 000 ms, a configured 60 gives 60 000
            // ms.
            int interval = Math.Max(10, config.AsnReloadIntervalSec) * 1000;
            // The timer callback has no caller, so it makes its own owner and execution options
            // for tracing.
            _reloadTimer = new Timer(_ => CheckFile(GlobalState.ForMethod($"{nameof(AsnDatabase)}.{nameof(CheckFile)}"), AspNetCoreHelper.GetDefaultExecutionOptions(GlobalState.ForMethod(nameof(AsnDatabase)), null)), null, interval, interval);
        }
        else if (!string.IsNullOrEmpty(config.AsnDatabase?.Source))
        {
            _geoIpConfig = config.AsnDatabase;
            GeoIpAsnDatabase.Start(owner, executionOptions, _geoIpConfig);
        }
    }

    /// <summary>
    /// <c>true</c> when a database is open; false when no path is configured or the file could
    /// not be read, in which case every address classifies as unknown.
    /// </summary>
    public bool IsLoaded => Volatile.Read(in _reader) is not null || _geoIpConfig is not null && GeoIpAsnDatabase.Current is not null;

    /// <summary>
    /// The autonomous system of an address, <see cref="AsnInfo.Unknown"/> when the address
    /// is not routed, not in the database, or no database is open at all.
    /// </summary>
    /// <remarks>
    /// A mapped address is looked up by its IPv4 form.
    /// </remarks>
    public AsnInfo Lookup(IPAddress ipAddress)
    {
        // Read once, so the whole lookup uses one reader even if a reload swaps it meanwhile.
        Reader reader = Volatile.Read(in _reader);

        if (ipAddress is null)
        {
            return AsnInfo.Unknown;
        }

        if (reader is null)
        {
            return LookupDistributed(ipAddress);
        }

        try
        {
            IPAddress toFind = ipAddress.IsIPv4MappedToIPv6 ? ipAddress.MapToIPv4() : ipAddress;

            GeoIpAsnDatabase.AsnRecord record = reader.Find<GeoIpAsnDatabase.AsnRecord>(toFind);

            // Number zero is treated like no record, so an entry without a number never classifies
            // as residential.
            if (record is null || record.Number == 0)
            {
                return AsnInfo.Unknown;
            }

            return new AsnInfo(record.Number, record.Organisation, Classify(record.Number));
        }
        catch (Exception exception) when (exception is InvalidDatabaseException or ObjectDisposedException or ArgumentException)
        {
            // A reader disposed by a late swap, or a broken file, yields unknown rather than
            // failing the request.
            return AsnInfo.Unknown;
        }
    }

    private AsnInfo LookupDistributed(IPAddress ipAddress)
    {
        if (_geoIpConfig is null)
        {
            return AsnInfo.Unknown;
        }

        try
        {
            GlobalState owner = GlobalState.ForMethod($"{nameof(AsnDatabase)}.{nameof(LookupDistributed)}");
            ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, null);
            GeoIpAsn asn = GeoIpAsnDatabase.Lookup(owner, executionOptions, _geoIpConfig, ipAddress);

            return asn is null ? AsnInfo.Unknown : new AsnInfo(asn.Number, asn.Organisation, Classify(asn.Number));
        }
        catch (Exception exception) when (exception is InvalidDatabaseException or ObjectDisposedException or ArgumentException)
        {
            return AsnInfo.Unknown;
        }
    }

    /// <summary>
    /// The kind of an autonomous system: unknown for zero, datacenter when it is in the
    /// datacenter list, residential otherwise.
    /// </summary>
    public AsnKind Classify(long number)
    {
        // Zero is the number of AsnInfo.Unknown and never counts as either kind, even if listed.
        if (number == 0)
        {
            return AsnKind.Unknown;
        }

        return _datacenterAsns.Contains(number) ? AsnKind.Datacenter : AsnKind.Residential;
    }

    /// <summary>
    /// Releases the file held open.
    /// </summary>
    public void Dispose()
    {
        _reloadTimer?.Dispose();

        // The exchange makes a second Dispose, or a lookup after it, see null instead of a
        // disposed reader.
        Interlocked.Exchange(ref _reader, null)?.Dispose();
    }

    private void CheckFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The timer does not wait for a run to finish; a check started while another one
        // still runs is skipped.
        if (_path is null || Interlocked.Exchange(ref _reloading, 1) == 1)
        {
            return;
        }

        try
        {
            Reader next;

            try
            {
                if (!File.Exists(_path))
                {
                    // Warns only while nothing is loaded; a file removed after a load keeps the
                    // last reader and stays silent.
                    if (_reader is null)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"The ASN database '{_path}' of the bot score does not exist; the autonomous system of a client stays unknown.", "itgenbsc007", LoggingLevel.Warning, sourceReference: _path);
                    }

                    return;
                }

                DateTime timestamp = File.GetLastWriteTimeUtc(_path);

                // An unchanged write time means the loaded file is current; with no reader yet,
                // the file is opened whatever its time.
                if (_reader is not null && timestamp == _loadedTimestamp)
                {
                    return;
                }

                // The reader is built before the swap, so a file that fails to open leaves the
                // current reader in place.
                next = new Reader(_path, FileAccessMode.MemoryMapped);
                Reader previous = Interlocked.Exchange(ref _reader, next);
                // Set only after a successful open, so a failed file is retried on the next check.
                _loadedTimestamp = timestamp;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Loaded the ASN database '{_path}' of the bot score, built {next.Metadata.BuildDate:yyyy-MM-dd} ({next.Metadata.DatabaseType}).",
                    "itgenbsc005",
                    LoggingLevel.Info,
                    sourceReference: _path);

                if (previous is not null)
                {
                    // The reader being replaced may still be answering a lookup; it is
                    // disposed a minute after the swap, when no request of a sane length
                    // still holds it.
                    Task.Delay(60_000).ContinueWith(_ => previous.Dispose(), TaskScheduler.Default);
                }
            }
            catch (Exception exception) when (exception is InvalidDatabaseException or IOException or UnauthorizedAccessException or ArgumentException)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The ASN database '{_path}' of the bot score can not be read; the previous one, if any, stays in use: {exception.Message}", "itgenbsc006", LoggingLevel.Warning, sourceReference: _path);
            }
        }
        finally
        {
            // Cleared in finally so an early return or an unexpected exception does not stop all
            // later checks.
            Volatile.Write(ref _reloading, 0);
        }
    }
}
