using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using Draritix.Basics;
using Npgsql;
namespace Draritix.Web.Core.Monitoring;

/// <summary>Measures what the PostgreSQL driver spends on a database: every operation and how many rows
/// it put through, on the <c>database</c> dependency and, when the operation names a database, on its
/// own dependency as well.</summary>
public static class DatabaseDependencyListener
{
    private const string METER = "Npgsql";
    private static readonly object _lock = new();
    static MeterListener? _meter;
    /// <summary>The maximum of connections that may be open, per pool.</summary>
    private static readonly ConcurrentDictionary<string, long> _maximum =
        new(StringComparer.Ordinal);
    static ActivityListener? _activity;

    /// <summary>The name of the gauge with the maximum of connections that may be open.</summary>
    public const string MAXIMUM_CONNECTIONS = "max-connections";

    /// <summary>Starts measuring; calling it again has no further effect.</summary>
    public static void Start()
    {
        // The lock and the null check make Start idempotent, so listeners are never registered
        // twice and nothing is counted double.
        lock (_lock)
        {
            if (_meter is not null)
            {
                return;
            }

            _meter = new MeterListener
            {
                InstrumentPublished = (_instrument, _listener) =>
                {
                    // Only the driver's own meter is of interest, and within it only these three
                    // instruments are enabled.
                    if (_instrument.Meter.Name != METER)
                    {
                        return;
                    }

                    switch (_instrument.Name)
                    {
                        case "db.client.operation.duration":
                        case "db.client.operation.failed":
                        case "db.client.connection.max":
                            _listener.EnableMeasurementEvents(_instrument);
                            break;
                    }
                }
            };

            _meter.SetMeasurementEventCallback<double>(OnMeasurement);
            // Instruments may publish int or long values; both are widened to double so one
            // handler covers every instrument.
            _meter.SetMeasurementEventCallback<int>((_instrument, _value, _tags, _state)
                => OnMeasurement(_instrument, (double)_value, _tags, _state));
            _meter.SetMeasurementEventCallback<long>((_instrument, _value, _tags, _state)
                => OnMeasurement(_instrument, (double)_value, _tags, _state));
            _meter.Start();

            _activity = new ActivityListener
            {
                ShouldListenTo = _source => _source.Name == METER,
                Sample = (ref ActivityCreationOptions<ActivityContext> _options) => ActivitySamplingResult.AllData,
                ActivityStopped = OnActivity
            };
            ActivitySource.AddActivityListener(_activity);
        }
    }

    /// <summary>The dependency of a database, named for the database.</summary>
    /// <param name="database">The database, as the connection addresses it.</param>
    /// <returns>The dependency the database is measured on.</returns>
    public static string DependencyOf(string database)
    {
        ArgumentNullException.ThrowIfNull(database);

        return "database:" + database.ToLowerInvariant();
    }

    /// <summary>
    /// The row count goes on the shared database dependency even when the operation names no
    /// database.
    /// </summary>
    static void OnActivity(Activity _activity)
    {
        // The rows of every operation, on the database dependency and on the own one of the database.
        long? rows = _activity.GetTagItem("db.npgsql.rows") is { } r
            && long.TryParse(Convert.ToString(r, System.Globalization.CultureInfo.InvariantCulture),
                out long n) ? n : (long?)null;
        if (rows is not null)
        {
            DependencyMeter.AddRows("database", rows.Value);
        }

        if (_activity.GetTagItem("db.namespace") is not string database || database.Length == 0)
        {
            return;
        }

        string dependency = DependencyOf(database);
        // Failure here follows the activity's error status rather than the failed instrument.
        DependencyMeter.Record(dependency, _activity.Duration.TotalMilliseconds,
            _activity.Status == ActivityStatusCode.Error);
        if (rows is not null)
        {
            DependencyMeter.AddRows(dependency, rows.Value);
        }
    }

    /// <summary>Has the observable instruments of the driver report their current values.</summary>
    public static void Observe()
    {
        _meter?.RecordObservableInstruments();
    }

    private static void OnMeasurement(Instrument _instrument, double _value,
        ReadOnlySpan<KeyValuePair<string, object?>> _tags, object? _state)
    {
        switch (_instrument.Name)
        {
            case "db.client.operation.duration":
                // Durations are converted to milliseconds, on the assumption that any unit other
                // than ms is seconds.
                DependencyMeter.Record("database",
                    _instrument.Unit == "ms" ? _value : _value * 1000D, false);
                break;
            case "db.client.operation.failed":
                DependencyMeter.RecordFailure("database");
                break;
            case "db.client.connection.max":
                {
                    // A maximum without a pool name is kept under the empty key.
                    string pool = string.Empty;
                    foreach (KeyValuePair<string, object?> tag in _tags)
                    {
                        if (tag.Key == "db.client.connection.pool.name")
                        {
                            pool = Convert.ToString(tag.Value, System.Globalization.CultureInfo.InvariantCulture)
                                   ?? string.Empty;
                        }
                    }

                    // Each pool keeps its latest maximum, and the gauges are recomputed from all
                    // of them, so a repeat report replaces its value instead of adding to it.
                    _maximum[pool] = (long)_value;
                    DependencyMeter.SetGauge("database", MAXIMUM_CONNECTIONS, _maximum.Values.Sum());
                    if (Database(pool) is { } database)
                    {
                        // A database's own gauge is the sum over every pool that addresses it,
                        // with the database name compared ignoring case.
                        DependencyMeter.SetGauge(DependencyOf(database), MAXIMUM_CONNECTIONS,
                            _maximum.Where(entry => string.Equals(Database(entry.Key), database,
                                StringComparison.OrdinalIgnoreCase)).Sum(entry => entry.Value));
                    }

                    break;
                }
        }
    }

    /// <summary>The database a pool's connections address, or null when the name addresses none or is
    /// no valid connection string.</summary>
    private static string? Database(string _pool)
    {
        // The pool name is parsed as a connection string; a name that does not parse is treated as
        // addressing no database.
        try
        {
            string address = new NpgsqlConnectionStringBuilder(_pool).Database ?? string.Empty;
            return address.Length > 0 ? address : null;
        }
        catch (ArgumentException)
        {
            return null;
        }
    }
}
