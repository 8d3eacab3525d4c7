/*
 * Defines the reason codes of bot scoring, gives each one a single [Flags] bit taken from its
 * index in All, and supplies default weights plus a builder that merges configured weights over
 * them. Both the bit table and the weight array are laid out by All's order, so bit 1UL << i and
 * weights[i] describe the same reason. The bit table is built once, when the type is first
 * initialized, and is read-only afterwards.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
namespace Draritix.Web.Core.BotScoring;
/// <summary>
/// The score reasons of the bot scoring, their [Flags] bits and their default weights.
/// The bit positions follow the order of All: never reorder or remove values.
/// </summary>
public static class BotScoringReasons
{
    /// <summary>
    /// Each value equals its name and serves as the key in DefaultWeights, the bit table and
    /// configured weight maps. Keys are compared ordinally, so casing must match exactly.
    /// </summary>
    public const string NO_USER_AGENT            = "NO_USER_AGENT";
    public const string LIBRARY_UA               = "LIBRARY_UA";
    public const string BOT_UA                   = "BOT_UA";
    public const string HEADLESS_UA              = "HEADLESS_UA";
    public const string SECCHUA_MISSING          = "SECCHUA_MISSING";
    public const string SECCHUA_UA_MISMATCH      = "SECCHUA_UA_MISMATCH";
    public const string SECCHUA_UNEXPECTED       = "SECCHUA_UNEXPECTED";
    public const string PLATFORM_UA_MISMATCH     = "PLATFORM_UA_MISMATCH";
    public const string SECFETCH_MISSING         = "SECFETCH_MISSING";
    public const string SECFETCH_INCONSISTENT    = "SECFETCH_INCONSISTENT";
    public const string SECFETCH_ORDER_MISMATCH  = "SECFETCH_ORDER_MISMATCH";
    public const string ACCEPT_ENCODING_MISMATCH = "ACCEPT_ENCODING_MISMATCH";
    public const string NO_ACCEPT_LANGUAGE       = "NO_ACCEPT_LANGUAGE";
    public const string NO_ACCEPT                = "NO_ACCEPT";
    public const string HEADER_CASE_MISMATCH     = "HEADER_CASE_MISMATCH";
    public const string RARE_HEADER_FP           = "RARE_HEADER_FP";
    public const string DC_ASN                   = "DC_ASN";
    public const string DC_ASN_BROWSER_UA        = "DC_ASN_BROWSER_UA";
    public const string IP_RATE_HIGH             = "IP_RATE_HIGH";
    public const string IP_RATE_VERY_HIGH        = "IP_RATE_VERY_HIGH";
    public const string IP_MANY_PATHS            = "IP_MANY_PATHS";
    public const string IP_NO_ASSETS             = "IP_NO_ASSETS";
    public const string IP_NO_COOKIES            = "IP_NO_COOKIES";
    public const string IP_HIGH_4XX              = "IP_HIGH_4XX";
    public const string CLUSTER_SURGE            = "CLUSTER_SURGE";
    public const string VERIFIED_CRAWLER         = "VERIFIED_CRAWLER";
    public const string SIGNED_AGENT             = "SIGNED_AGENT";
    public const string UNTRUSTED_FORWARDING     = "UNTRUSTED_FORWARDING";

    /// <summary>
    /// All reasons in [Flags] bit order: All[i] corresponds to 1UL &lt;&lt; i.
    /// </summary>
    public static readonly string[] All =
    [
        NO_USER_AGENT,
        LIBRARY_UA,
        BOT_UA,
        HEADLESS_UA,
        SECCHUA_MISSING,
        SECCHUA_UA_MISMATCH,
        SECCHUA_UNEXPECTED,
        PLATFORM_UA_MISMATCH,
        SECFETCH_MISSING,
        SECFETCH_INCONSISTENT,
        SECFETCH_ORDER_MISMATCH,
        ACCEPT_ENCODING_MISMATCH,
        NO_ACCEPT_LANGUAGE,
        NO_ACCEPT,
        HEADER_CASE_MISMATCH,
        RARE_HEADER_FP,
        DC_ASN,
        DC_ASN_BROWSER_UA,
        IP_RATE_HIGH,
        IP_RATE_VERY_HIGH,
        IP_MANY_PATHS,
        IP_NO_ASSETS,
        IP_NO_COOKIES,
        IP_HIGH_4XX,
        CLUSTER_SURGE,
        VERIFIED_CRAWLER,
        SIGNED_AGENT,
        UNTRUSTED_FORWARDING,
    ];

    /// <summary>
    /// The default weights of all scoring features; overridden from configuration.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, int> DefaultWeights = new Dictionary<string, int>(StringComparer.Ordinal)
    {
        [NO_USER_AGENT]            = 60,
        [LIBRARY_UA]               = 70,
        [BOT_UA]                   = 70,
        [HEADLESS_UA]              = 60,
        [SECCHUA_MISSING]          = 25,
        [SECCHUA_UA_MISMATCH]      = 30,
        [SECCHUA_UNEXPECTED]       = 30,
        [PLATFORM_UA_MISMATCH]     = 25,
        [SECFETCH_MISSING]         = 20,
        [SECFETCH_INCONSISTENT]    = 20,
        [SECFETCH_ORDER_MISMATCH]  = 30,
        [ACCEPT_ENCODING_MISMATCH] = 15,
        [NO_ACCEPT_LANGUAGE]       = 15,
        [NO_ACCEPT]                = 10,
        [HEADER_CASE_MISMATCH]     = 15,
        [RARE_HEADER_FP]           = 20,
        [DC_ASN]                   = 10,
        [DC_ASN_BROWSER_UA]        = 20,
        [IP_RATE_HIGH]             = 15,
        [IP_RATE_VERY_HIGH]        = 30,
        [IP_MANY_PATHS]            = 15,
        [IP_NO_ASSETS]             = 10,
        [IP_NO_COOKIES]            = 10,
        [IP_HIGH_4XX]              = 15,
        [CLUSTER_SURGE]            = 10,
        [VERIFIED_CRAWLER]         = 0,
        [SIGNED_AGENT]             = 0,
        [UNTRUSTED_FORWARDING]     = 0,
    };

    /// <summary>
    /// Static initializers run in textual order, so All is already set when BuildBits runs; moving
    /// this field above All would hand BuildBits a null array.
    /// </summary>
    private static readonly FrozenDictionary<string, ulong> bits = BuildBits();

    /// <summary>
    /// The [Flags] bit for a reason, or zero for unknown reasons.
    /// </summary>
    public static ulong BitOf(string reason) => bits.TryGetValue(reason, out var bit) ? bit : 0;

    private static FrozenDictionary<string, ulong> BuildBits()
    {
        var result = new Dictionary<string, ulong>(StringComparer.Ordinal);

        // A ulong holds 64 bits and C# masks a ulong shift count to its low six bits, so All must
        // stay at 64 entries or fewer. A 65th entry would get 1UL << 64, which equals 1 and
        // repeats the first reason's bit.
        for (var i = 0; i < All.Length; i++)
        {
            // SECFETCH_MISSING sits at index 8, so its bit is 1UL << 8 = 256. A repeated string in
            // All would overwrite its earlier entry rather than throw.
            result[All[i]] = 1UL << i;
        }

        // The frozen copy keeps the ordinal comparer and allows concurrent lookups from BitOf
        // without locking.
        return result.ToFrozenDictionary(StringComparer.Ordinal);
    }

    /// <summary>
    /// The instance weights, built from the defaults overridden with the configured weights.
    /// </summary>
    public static int[] BuildWeights(IReadOnlyDictionary<string, int>? configured)
    {
        // Indexed like All, so weights[i] is the weight of the reason whose bit is 1UL << i. Each
        // call returns a new array for the caller to own.
        var weights = new int[All.Length];

        for (var i = 0; i < All.Length; i++)
        {
            var reason = All[i];
            // Configured values are clamped to be non-negative: -5 becomes 0 and 40 stays 40. A
            // null map or a missing key falls back to the default. Keys that are not in All are
            // ignored. The lookup uses the configured map's own comparer.
            weights[i] = configured is not null && configured.TryGetValue(reason, out var weight)
                ? Math.Max(0, weight)
                : DefaultWeights[reason];
        }

        return weights;
    }
}
