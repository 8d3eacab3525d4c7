/*
 * Turns trace lines into metric measurements. Count looks up the instrument setup for the line's
 * message code and derives a number for each configured parameter. It then records that number,
 * together with the tags selected by the flags, into an instrument taken from a cache. The first
 * time a combination of meter name, instrument name and type is seen, the instrument is created on
 * a Meter shared by name, and the cached delegate is reused for every later line.
 */
using System.Collections.Concurrent;
using System.Diagnostics.Metrics;
using System.Globalization;

namespace Draritix.Basics;

/// <summary>
/// Feeds the instruments that <see cref="DraritixTraceMeters.Log"/> sets up per message code with
/// the trace lines of that code, while <see cref="DraritixTrace.LogTraceToMeters"/> is on; read
/// with tools such as dotnet-counters.
/// </summary>
internal static class TraceMeters
{
    /// <summary>
    /// Meters are keyed ordinally by name, so every instrument with the same meter name lands on
    /// the same Meter.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Meter> meters = new ConcurrentDictionary<string, Meter>(StringComparer.Ordinal);

    /// <summary>
    /// The key leaves out the unit, so the unit given by the first setup that creates an instrument
    /// is the one it keeps.
    /// </summary>
    private static readonly ConcurrentDictionary<(string meterName, string name, InstrumentType type), Action<double, KeyValuePair<string, object>[]>> instruments = new();

    /// <summary>
    /// Records the values of a line in the instruments set up for its message code: the line
    /// itself counts as 1 for <see cref="InstrumentParameterType.None"/>.
    /// </summary>
    public static void Count(TraceContext traceContext)
    {
        // Lines without a message code, or whose code has no setup, record nothing.
        if (traceContext.MessageCode == null || !DraritixTraceMeters.Log.Setup.TryGetValue(traceContext.MessageCode, out InstrumentMessageCodeSetup setup))
        {
            return;
        }

        // Each parameter type in the setup feeds its own instrument, and a missing value skips
        // only that one instrument.
        foreach (KeyValuePair<InstrumentParameterType, InstrumentParameterSetup> pair in setup.Setup)
        {
            double? value = GetValue(traceContext, pair.Key);

            if (value.HasValue)
            {
                GetInstrument(setup.MeterName, pair.Value)(value.Value, GetTags(traceContext, pair.Value.TagFlags));
            }
        }
    }

    private static double? GetValue(TraceContext traceContext, InstrumentParameterType type)
    {
        // The parameter string is picked only for Parameter1 to Parameter10; for any other type it
        // stays null and is never used.
        string parameter = type switch
        {
            InstrumentParameterType.Parameter1 => traceContext.Parameter1,
            InstrumentParameterType.Parameter2 => traceContext.Parameter2,
            InstrumentParameterType.Parameter3 => traceContext.Parameter3,
            InstrumentParameterType.Parameter4 => traceContext.Parameter4,
            InstrumentParameterType.Parameter5 => traceContext.Parameter5,
            InstrumentParameterType.Parameter6 => traceContext.Parameter6,
            InstrumentParameterType.Parameter7 => traceContext.Parameter7,
            InstrumentParameterType.Parameter8 => traceContext.Parameter8,
            InstrumentParameterType.Parameter9 => traceContext.Parameter9,
            InstrumentParameterType.Parameter10 => traceContext.Parameter10,
            _ => null
        };

        // None yields 1, so a counter counts lines. DurationMs and Quantity are passed on as they
        // are, and a null value skips recording. Parameters are parsed invariantly with Float
        // style: "1.5e3" gives 1500, while "1,5" and null fail and give null.
        return type switch
        {
            InstrumentParameterType.None => 1,
            InstrumentParameterType.DurationMs => traceContext.DurationMs,
            InstrumentParameterType.Quantity => traceContext.Quantity,
            _ => double.TryParse(parameter, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : null
        };
    }

    /// <summary>
    /// The properties of the line chosen by the flags, in the order of the values of a trace line:
    /// level, natural key, tags, provider, table, partition, data container, remote correlation
    /// identifiers, user e-mail address, billing identifier and client address.
    /// </summary>
    private static KeyValuePair<string, object>[] GetTags(TraceContext traceContext, IReadOnlyList<bool> tagFlags)
    {
        (string name, object value)[] properties =
        [
            ("level", traceContext.LoggingLevel.HasValue ? TraceContext.GetLevelName(traceContext.LoggingLevel.Value) : null),
            ("natural_key", traceContext.NaturalKey),
            ("tags", traceContext.Tags == null ? null : string.Join(",", traceContext.Tags)),
            ("provider", traceContext.ProviderName),
            ("table", traceContext.TableName),
            ("partition", traceContext.PartitionCode),
            ("data_container", traceContext.DataContainerAlias),
            ("remote_correlation_ids", traceContext.RemoteCorrelationIds),
            ("user_email_address", traceContext.UserEmailAddress),
            ("billing_id", traceContext.BillingId),
            ("client_address", traceContext.GuiExternalIpV6Address?.ToString())
        ];

        // Tags with a null value are still added when their flag is set.
        List<KeyValuePair<string, object>> tags = new List<KeyValuePair<string, object>>();

        // The loop stops at the shorter of the two lists, so missing flags leave the remaining
        // properties out and extra flags are ignored; for example, flags true, false, true give
        // level and tags.
        for (int i = 0; i < properties.Length && i < tagFlags.Count; i++)
        {
            if (tagFlags[i])
            {
                tags.Add(new KeyValuePair<string, object>(properties[i].name, properties[i].value));
            }
        }

        return tags.ToArray();
    }

    private static Action<double, KeyValuePair<string, object>[]> GetInstrument(string meterName, InstrumentParameterSetup parameterSetup)
    {
        // Under contention GetOrAdd may run the factory more than once, but only one delegate is
        // stored and returned for the key.
        return instruments.GetOrAdd((meterName, parameterSetup.Name, parameterSetup.Type), key =>
        {
            // A null meter name falls back to the "Draritix" meter.
            Meter meter = meters.GetOrAdd(key.meterName ?? "Draritix", name => new Meter(name));

            switch (key.type)
            {
                case InstrumentType.Counter:
                    Counter<double> counter = meter.CreateCounter<double>(key.name, parameterSetup.Unit);
                    // The closure captures the instrument, so recording needs no further lookup.
                    return (value, tags) => counter.Add(value, tags);
                case InstrumentType.UpDownCounter:
                    UpDownCounter<double> upDownCounter = meter.CreateUpDownCounter<double>(key.name, parameterSetup.Unit);
                    return (value, tags) => upDownCounter.Add(value, tags);
                // Every type that is neither Counter nor UpDownCounter becomes a histogram.
                default:
                    Histogram<double> histogram = meter.CreateHistogram<double>(key.name, parameterSetup.Unit);
                    return (value, tags) => histogram.Record(value, tags);
            }
        });
    }
}
