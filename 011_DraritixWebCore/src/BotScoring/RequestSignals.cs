using System;
using System.Buffers.Text;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;


namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// The per-request values for bot scoring: the header fingerprint and the handful of header
/// values the indicators and the context key consume. Derived once per request.
/// </summary>
public sealed class RequestSignals
{
	/// <summary>
	/// Maximum header names folded into the fingerprint, and maximum length of each folded
	/// name; guards against pathological requests.
	/// </summary>
	internal const int MaxOrderedNames = 48;

	private const ulong FnvOffsetBasis = 14695981039346656037;
	private const ulong FnvPrime = 1099511628211;

	/// <summary>
	/// Proxy-appended headers. They are neither counted nor folded into the fingerprint, since
	/// their presence depends on the path the request took rather than on the client.
	/// </summary>
	private static readonly FrozenSet<string> ForwardedHeaderNames = FrozenSet.ToFrozenSet(
		[
			"x-forwarded-for",
			"x-forwarded-proto",
			"x-forwarded-host",
			"x-forwarded-port",
			"x-forwarded-prefix",
			"x-original-for",
			"x-original-proto",
			"x-original-host",
			"x-original-prefix"
		],
		StringComparer.OrdinalIgnoreCase)!;

	/// <summary>
	/// Churning headers excluded from the fingerprint.
	/// <c>if-modified-since</c> and <c>if-none-match</c> are revalidation headers that
	/// appear only on the second and later visits for a client; including them
	/// separates first-visit from revisit populations. <c>content-length</c>,
	/// <c>cache-control</c>, <c>if-match</c>, and <c>if-range</c> are the same class.
	/// </summary>
	private static readonly FrozenSet<string> ChurningHeaders = FrozenSet.ToFrozenSet(
		[
			"cookie", "authorization", "proxy-authorization",
			"content-length", "content-type", "content-encoding", "content-md5",
			"referer", "origin",
			"if-modified-since", "if-none-match", "if-match", "if-range",
			"if-unmodified-since", "range",
			"cache-control", "pragma", "transfer-encoding", "expect",
			"traceparent", "tracestate", "baggage", "request-id"
		],
		StringComparer.OrdinalIgnoreCase)!;

	/// <summary>
	/// Path suffixes classifying a request as an asset rather than a page.
	/// </summary>
	private static readonly string[] AssetSuffixes =
	{
		".css", ".js", ".mjs", ".map", ".png", ".jpg", ".jpeg", ".gif", ".svg", ".ico",
		".webp", ".avif", ".woff", ".woff2", ".ttf", ".otf", ".eot", ".mp4", ".webm",
		".json", ".txt", ".xml", ".pdf"
	};


	private static readonly string[] KnownFetchSites = { "same-origin", "same-site", "cross-site", "none" };

	private static readonly string[] KnownFetchModes =
		{ "navigate", "cors", "no-cors", "same-origin", "websocket" };

	private static readonly string[] KnownFetchDests =
	{
		"document", "empty", "image", "script", "style", "font", "iframe", "frame", "manifest",
		"video", "audio", "worker", "sharedworker", "serviceworker", "object", "embed", "report",
		"track", "xslt", "paintworklet", "audioworklet", "webidentity"
	};

	/// <summary>
	/// Header names with a fixed bit in <see cref="KnownHeaderMask"/>. Order is load-bearing:
	/// <see cref="KnownHeaderIndex"/> maps each name to its position, which is its bit.
	/// </summary>
	private static readonly string[] KnownHeaderNames =
	{
		"accept", "accept-charset", "accept-encoding", "accept-language",
		"access-control-request-headers", "access-control-request-method", "authorization",
		"baggage", "cache-control", "connection", "content-encoding", "content-language",
		"content-length", "content-location", "content-md5", "content-range", "content-type",
		"cookie", "correlation-context", "date", "expect", "from",
		"grpc-accept-encoding", "grpc-encoding", "grpc-timeout", "host", "if-match",
		"if-modified-since", "if-none-match", "if-range", "if-unmodified-since", "keep-alive",
		"max-forwards", "origin", "pragma", "proxy-authorization", "range", "referer",
		"request-id", "te", "traceparent", "tracestate", "trailer", "transfer-encoding",
		"translate", "upgrade", "upgrade-insecure-requests", "user-agent", "via", "warning",
		"allow", "content-disposition", "dnt"
	};

	// Built after KnownHeaderNames: initializers run in declaration order, and KnownHeaderIndex is
	// read by the bit fold as it walks the incoming header dictionary on every request.
	private static readonly FrozenDictionary<string, int> KnownHeaderIndex = Build();

	private readonly List<string> _orderedNames = new(16);
	/// <summary>
	/// The "none" and empty defaults stand for a header that never arrived. The classifiers replace
	/// them only when the header is present.
	/// </summary>
	private string _acceptClass = "none";
	private string _acceptLanguagePrimary = "none";
	private string _secFetchOrder = string.Empty;
	private string? _secFetchSite;
	private string? _secFetchMode;
	private string? _secFetchDest;

	/// <summary>
	/// FNV-1a fold of <see cref="KnownHeaderMask"/> and of the header names outside
	/// <see cref="KnownHeaderNames"/> in the order they arrived. Order-sensitive and value-blind.
	/// </summary>
	public ulong FingerprintHash { get; private set; }

	/// <summary>
	/// Bitset over <see cref="KnownHeaderNames"/> (header k → bit k) of the known header names
	/// present, leaving out <see cref="ChurningHeaders"/>.
	/// </summary>
	public ulong KnownHeaderMask { get; private set; }

	public int HeaderCount { get; private set; }

	public UserAgentInfo UserAgent { get; private set; }

	public bool HasAccept { get; private set; }

	public bool AcceptsHtml { get; private set; }

	public string AcceptClass
	{
		get { return this._acceptClass; }
		private set { this._acceptClass = value; }
	}

	public bool HasAcceptLanguage { get; private set; }

	public string AcceptLanguagePrimary
	{
		get { return this._acceptLanguagePrimary; }
		private set { this._acceptLanguagePrimary = value; }
	}

	public bool HasAcceptEncoding { get; private set; }

	public AcceptEncodings AcceptEncoding { get; private set; }

	public bool HasSecChUa { get; private set; }

	public int SecChUaMajor { get; private set; }

	public bool HasSecChUaMobile { get; private set; }

	public bool SecChUaMobile { get; private set; }

	public UserAgentOs SecChUaPlatform { get; private set; }

	/// <summary>
	/// Whether <c>sec-ch-ua-platform</c> arrived. A present but unrecognised value and an absent
	/// header both leave <see cref="SecChUaPlatform"/> unknown; this flag keeps the two apart.
	/// </summary>
	public bool HasSecChUaPlatform { get; private set; }

	/// <summary>
	/// Operating system name of <see cref="SecChUaPlatform"/>, or <c>"none"</c> when the header
	/// was absent.
	/// </summary>
	public string SecChUaPlatformName =>
		HasSecChUaPlatform
			? new UserAgentInfo(UserAgentFamily.Other, 0, SecChUaPlatform, null, false).OsName
			: "none";

	public string? SecFetchSite
	{
		get { return this._secFetchSite; }
		private set { this._secFetchSite = value; }
	}

	public string? SecFetchMode
	{
		get { return this._secFetchMode; }
		private set { this._secFetchMode = value; }
	}

	public string? SecFetchDest
	{
		get { return this._secFetchDest; }
		private set { this._secFetchDest = value; }
	}

	public bool HasSecFetchUser { get; private set; }

	public string SecFetchOrder
	{
		get { return this._secFetchOrder; }
		private set { this._secFetchOrder = value; }
	}

	/// <summary>
	/// Whether a <c>sec-*</c> or <c>priority</c> header name arrived with uppercase letters.
	/// </summary>
	public bool SecHeaderCapitalised { get; private set; }

	public bool HasUpgradeInsecureRequests { get; private set; }

	public bool HasCookie { get; private set; }

	public bool HasConnection { get; private set; }

	public bool HasSignatureAgent { get; private set; }

	public bool WasForwarded { get; private set; }

	/// <summary>
	/// An <c>X-Forwarded-For</c> header still present on the request: an inbound chain that was
	/// not applied and that the rate-limit partition must not trust.
	/// </summary>
	public bool HasUnappliedForwardedFor { get; private set; }

	public RequestResourceKind ResourceKind { get; private set; }

	/// <summary>
	/// Derives every value in one pass.
	/// <para>
	/// A request whose path begins with any of <c>apiPathPrefixes</c> is an
	/// <see cref="RequestResourceKind.Api"/> request regardless of how the tail
	/// matches <see cref="AssetSuffixes"/>.
	/// </para>
	/// </summary>
	public static RequestSignals Read(HttpRequest request, IReadOnlyList<string> apiPathPrefixes)
	{
		var atom = new RequestSignals();
		atom.readHeaders(request.Headers);
		// This must run after readHeaders, because classifyResource reads the AcceptsHtml value
		// that readHeaders sets.
		atom.ResourceKind = classifyResource(request.Path.Value, apiPathPrefixes, atom.AcceptsHtml);

		return atom;
	}

	/// <summary>
	/// Derives every value from a framework-neutral header view and path, for callers that
	/// have no <see cref="Microsoft.AspNetCore.Http.HttpRequest"/>.
	/// </summary>
	public static RequestSignals Read(
		IHeaderDictionary headers,
		string? path,
		IReadOnlyList<string> apiPathPrefixes)
	{
		var atom = new RequestSignals();
		atom.readHeaders(headers);
		atom.ResourceKind = classifyResource(path, apiPathPrefixes, atom.AcceptsHtml);

		return atom;
	}

	/// <summary>
	/// The fingerprint's constituent text: the known names present in registry order,
	/// pipe-separated from the other names as they arrived. Diagnostic text.
	/// </summary>
	public string GetFingerprintText()
	{
		var atom = new StringBuilder(256);
		var first = true;

		for (var i = 0; i < KnownHeaderNames.Length; i++)
		{
			// Bit i of the mask stands for KnownHeaderNames[i], so walking i in registry order
			// prints the known names in a fixed order whatever order they arrived in. With 53
			// names, bits 53 to 63 are never set.
			if ((KnownHeaderMask & (1UL << i)) == 0UL)
			{
				continue;
			}

			if (!first)
			{
				atom.Append(',');
			}

			atom.Append(KnownHeaderNames[i]);
			first = false;
		}

		atom.Append('|');

		for (var i = 0; i < this._orderedNames.Count; i++)
		{
			if (i > 0)
			{
				atom.Append(',');
			}

			atom.Append(this._orderedNames[i]);
		}

		return atom.ToString();
	}

	/// <summary>
	/// The fingerprint as the sub-score cache key: the hash truncated to its first
	/// 12 hex digits.
	/// </summary>
	public static string ToKey(ulong hash)
	{
		// Shifting right by 16 keeps the top 48 bits, which is exactly 12 hex digits. For example,
		// 0x0123456789ABCDEF becomes "0123456789ab".
		return (hash >> 16).ToString("x12", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Folds text into an FNV-1a accumulator as UTF-16 code units, <b>low byte first</b>.
	/// </summary>
	internal static ulong Fold(ulong acc, ReadOnlySpan<char> text)
	{
		foreach (var ch in text)
		{
			// Each UTF-16 code unit adds two FNV steps, low byte first. "a" (0x0061) folds 0x61
			// and then 0x00, so the result differs from a plain byte-wise hash of ASCII text.
			acc = (acc ^ (byte)ch) * FnvPrime;
			acc = (acc ^ (byte)(ch >> 8)) * FnvPrime;
		}

		return acc;
	}

	/// <summary>
	/// Absorbs one FNV-1a fold step over each of the eight bytes of a 64-bit value, low byte
	/// first.
	/// </summary>
	internal static ulong Fold(ulong state, ulong part)
	{
		for (var byteIndex = 0; byteIndex < sizeof(ulong); byteIndex++)
		{
			// Byte i is (part >> 8i) truncated to a byte, so the eight bytes fold in little-endian
			// order whatever the platform's endianness.
			state = (state ^ (byte)(part >> (byteIndex * 8))) * FnvPrime;
		}

		return state;
	}

	/// <summary>
	/// <see cref="FnvOffsetBasis"/>: the accumulator's initial value, exposed so other folds
	/// start from the same offset without re-spelling the constant.
	/// </summary>
	internal static ulong SeedAccumulator => FnvOffsetBasis;

	private void readHeaders(IHeaderDictionary headers)
	{
		var accumulator = FnvOffsetBasis;

		// At most four distinct sec-fetch tokens, recorded in arrival order.
		Span<char> secFetchSeen = stackalloc char[4];
		var seenCount = 0;

		foreach (var header in headers)
		{
			var name = header.Key;

			// Forwarding headers skip HeaderCount, the fingerprint and value classification
			// entirely. Only the two flags below record them.
			if (ForwardedHeaderNames.Contains(name))
			{
				if (name.Equals("x-original-for", StringComparison.OrdinalIgnoreCase))
				{
					// x-original-for appears to mark that a forwarding chain was already applied
					// upstream; the code only sets the flag.
					WasForwarded = true;
					continue;
				}

				// X-Forwarded-For left in place: a chain that was not applied, which the
				// rate-limit partition must not trust.
				if (name.Equals("x-forwarded-for", StringComparison.OrdinalIgnoreCase))
				{
					HasUnappliedForwardedFor = true;
				}

				continue;
			}

			HeaderCount++;

			if (KnownHeaderIndex.TryGetValue(name, out var bit))
			{
				// A churning header keeps its bit clear, so the mask only marks stable known
				// headers, even though the name is in the known registry.
				if (!ChurningHeaders.Contains(name))
				{
					KnownHeaderMask |= 1UL << bit;
				}
			}
			else if (this._orderedNames.Count < MaxOrderedNames)
			{
				this._orderedNames.Add(capForFingerprint(name));
				// The full name is hashed, not the capped text. Two long names that cap to the
				// same text still hash differently, and case differences also change the hash.
				accumulator = Fold(accumulator, name.AsSpan());
				// The comma separator keeps neighbouring names from merging. Without it, "ab"
				// followed by "c" would fold the same as "a" followed by "bc".
				accumulator = (accumulator ^ (byte)',') * FnvPrime;
			}

			classifyValue(name, header.Value, secFetchSeen, ref seenCount);
		}

		// This is a string of up to four letters from s, m, d and u in the order they first
		// arrived. For example, site then mode then dest gives "smd". It is empty when no
		// sec-fetch header came.
		SecFetchOrder = seenCount == 0 ? string.Empty : new string(secFetchSeen[..seenCount]);
		// The mask is folded into a fresh FNV state first and the running accumulator of unknown
		// names second, so the hash depends on which known headers are present and on the order of
		// the unknown ones. Changing this order or the seed changes every stored key.
		FingerprintHash = Fold(Fold(FnvOffsetBasis, KnownHeaderMask), accumulator);
	}

	private void classifyValue(string name, StringValues value, Span<char> secFetchSeen, ref int seenCount)
	{
		string text;

		switch (value.Count)
		{
			case 0:
				text = string.Empty;
				break;
			case 1:
				text = value[0] ?? string.Empty;
				break;
			default:
				// Several values for one header are joined into a single comma-separated string,
				// so the classifiers below see the combined text.
				text = value.ToString();
				break;
		}

		if (name.StartsWith("sec-", StringComparison.OrdinalIgnoreCase)
		    || name.Equals("priority", StringComparison.OrdinalIgnoreCase))
		{
			if (hasUppercase(name))
			{
				SecHeaderCapitalised = true;
			}
		}

		// Switching on the length first avoids most string comparisons. Each case must match its
		// name's exact length, or that case silently never fires.
		switch (name.Length)
		{
			case 6 when name.Equals("accept", StringComparison.OrdinalIgnoreCase):
				HasAccept = true;
				// This is a substring test, so "text/html" with any parameters or quality value
				// still counts as accepting HTML.
				AcceptsHtml = text.Contains("text/html", StringComparison.OrdinalIgnoreCase);
				AcceptClass = classifyAccept(text);
				return;
			case 6 when name.Equals("cookie", StringComparison.OrdinalIgnoreCase):
				// A cookie header that is present but empty counts as having no cookie.
				HasCookie = text.Length > 0;
				return;
			case 9 when name.Equals("sec-ch-ua", StringComparison.OrdinalIgnoreCase):
				HasSecChUa = true;
				SecChUaMajor = maxChromiumMajor(text);
				return;
			case 10 when name.Equals("connection", StringComparison.OrdinalIgnoreCase):
				HasConnection = true;
				return;
			case 10 when name.Equals("user-agent", StringComparison.OrdinalIgnoreCase):
				UserAgent = UserAgentParser.Parse(text.AsSpan());
				return;
			case 14 when name.Equals("sec-fetch-site", StringComparison.OrdinalIgnoreCase):
				SecFetchSite = tokenIn(text, KnownFetchSites);
				addSeenToken(secFetchSeen, ref seenCount, 's');
				return;
			case 14 when name.Equals("sec-fetch-mode", StringComparison.OrdinalIgnoreCase):
				SecFetchMode = tokenIn(text, KnownFetchModes);
				addSeenToken(secFetchSeen, ref seenCount, 'm');
				return;
			case 14 when name.Equals("sec-fetch-dest", StringComparison.OrdinalIgnoreCase):
				SecFetchDest = tokenIn(text, KnownFetchDests);
				addSeenToken(secFetchSeen, ref seenCount, 'd');
				return;
			case 14 when name.Equals("sec-fetch-user", StringComparison.OrdinalIgnoreCase):
				HasSecFetchUser = true;
				addSeenToken(secFetchSeen, ref seenCount, 'u');
				return;
			case 15 when name.Equals("accept-language", StringComparison.OrdinalIgnoreCase):
				HasAcceptLanguage = true;
				AcceptLanguagePrimary = classifyLanguage(text);
				return;
			case 15 when name.Equals("accept-encoding", StringComparison.OrdinalIgnoreCase):
				HasAcceptEncoding = true;
				AcceptEncoding = parseAcceptEncoding(text);
				return;
			case 15 when name.Equals("signature-agent", StringComparison.OrdinalIgnoreCase):
				HasSignatureAgent = true;
				return;
			case 16 when name.Equals("sec-ch-ua-mobile", StringComparison.OrdinalIgnoreCase):
				HasSecChUaMobile = true;
				SecChUaMobile = text.Contains("?1", StringComparison.Ordinal);
				return;
			case 18 when name.Equals("sec-ch-ua-platform", StringComparison.OrdinalIgnoreCase):
				HasSecChUaPlatform = true;
				SecChUaPlatform = classifyPlatform(text);
				return;
			case 25 when name.Equals("upgrade-insecure-requests", StringComparison.OrdinalIgnoreCase):
				HasUpgradeInsecureRequests = true;
				return;
		}
	}

	private static void addSeenToken(Span<char> seen, ref int seenCount, char token)
	{
		// A repeated sec-fetch header keeps its first position. The later value still overwrites
		// the matching property in classifyValue.
		if (seenCount < seen.Length && seen[..seenCount].IndexOf(token) < 0)
		{
			seen[seenCount++] = token;
		}
	}

	/// <summary>
	/// Caps a header name at <see cref="MaxOrderedNames"/> characters for the fingerprint text,
	/// folding every character other than an ASCII letter, digit, <c>-</c>, <c>_</c> or
	/// <c>.</c> to <c>_</c>. Names that already fit are returned as they are.
	/// </summary>
	internal static string capForFingerprint(string name)
	{
		// This is the fast path: names that are short and use only allowed characters are returned
		// as they are, so no new string is built.
		if (name.Length <= MaxOrderedNames && name.All(isAllowedHeaderName))
		{
			return name;
		}

		var capped = new StringBuilder(Math.Min(name.Length, MaxOrderedNames));

		foreach (var c in name)
		{
			if (capped.Length >= MaxOrderedNames)
			{
				break;
			}

			capped.Append(isAllowedHeaderName(c) ? c : '_');
		}

		return capped.ToString();
	}

	private static bool isAllowedHeaderName(char c) =>
		char.IsAsciiLetterOrDigit(c) || c is '-' or '_' or '.';

	private static string? tokenIn(string value, string[] allowed)
	{
		foreach (var candidate in allowed)
		{
			if (value.Equals(candidate, StringComparison.OrdinalIgnoreCase))
			{
				return candidate;
			}
		}

		// Present but not on the known list: a bucket, not null.
		return value.Length == 0 ? null : "other";
	}

	private static string classifyAccept(string accept)
	{
		if (accept.Length == 0)
		{
			return "empty";
		}

		if (accept.Contains("text/html", StringComparison.OrdinalIgnoreCase))
		{
			return "html";
		}

		// This is checked before image/ and css, so any value mentioning json, even a mixed list,
		// is classed as json.
		if (accept.Contains("json", StringComparison.OrdinalIgnoreCase))
		{
			return "json";
		}

		if (accept.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
		{
			return "image";
		}

		if (accept.StartsWith("text/css", StringComparison.OrdinalIgnoreCase))
		{
			return "css";
		}

		if (accept.Trim().Equals("*/*", StringComparison.Ordinal))
		{
			return "any";
		}

		return "other";
	}

	/// <summary>
	/// The primary language of an <c>accept-language</c> value: the leading alphabetic tag of
	/// at most three letters, lowercased; <c>"*"</c> for a leading wildcard and <c>"other"</c>
	/// when no tag leads.
	/// </summary>
	private static string classifyLanguage(string acceptLanguage)
	{
		var value = acceptLanguage.AsSpan().TrimStart();
		var length = 0;

		// At most three leading letters are taken. "en-US" yields "en", "english" yields "eng",
		// and "*" or "1x" yields no tag.
		while (length < value.Length && length < 3 && char.IsAsciiLetter(value[length]))
		{
			length++;
		}

		if (length == 0)
		{
			return value.Length > 0 && value[0] == '*' ? "*" : "other";
		}

		// Common languages as interned constants rather than a per-request substring.
		if (length == 2)
		{
			if (value[..2].Equals("nl", StringComparison.OrdinalIgnoreCase))
			{
				return "nl";
			}

			if (value[..2].Equals("en", StringComparison.OrdinalIgnoreCase))
			{
				return "en";
			}

			if (value[..2].Equals("de", StringComparison.OrdinalIgnoreCase))
			{
				return "de";
			}

			if (value[..2].Equals("fr", StringComparison.OrdinalIgnoreCase))
			{
				return "fr";
			}
		}

		return value[..length].ToString().ToLowerInvariant();
	}

	private static AcceptEncodings parseAcceptEncoding(string value)
	{
		var result = AcceptEncodings.None;

		foreach (var range in value.AsSpan().Split(','))
		{
			var token = value.AsSpan(range).Trim();

			var q = token.IndexOf(';');

			if (q >= 0)
			{
				// Parameters such as q are dropped, so "gzip;q=0" still sets Gzip. A zero quality
				// is not treated as a refusal.
				token = token[..q].TrimEnd();
			}

			if (token.IsEmpty)
			{
				continue;
			}

			result |= token.Equals("gzip", StringComparison.OrdinalIgnoreCase) ? AcceptEncodings.Gzip
				: token.Equals("deflate", StringComparison.OrdinalIgnoreCase) ? AcceptEncodings.Deflate
				: token.Equals("br", StringComparison.OrdinalIgnoreCase) ? AcceptEncodings.Br
				: token.Equals("zstd", StringComparison.OrdinalIgnoreCase) ? AcceptEncodings.Zstd
				: AcceptEncodings.Other;
		}

		return result;
	}

	/// <summary>
	/// Greatest Chromium-family major version on a <c>sec-ch-ua</c> value; 0 when no
	/// Chromium-family brand carries a version.
	/// </summary>
	internal static int maxChromiumMajor(string secChUa)
	{
		var span = secChUa.AsSpan();
		var best = 0;

		foreach (var range in span.Split(','))
		{
			var brand = span[range].Trim();

			// Brand matching is case-sensitive and substring-based. A brand such as "Not.A/Brand"
			// is skipped, while "Opera GX" still matches.
			if (!brand.Contains("Chromium", StringComparison.Ordinal)
			    && !brand.Contains("Google Chrome", StringComparison.Ordinal)
			    && !brand.Contains("Microsoft Edge", StringComparison.Ordinal)
			    && !brand.Contains("Opera", StringComparison.Ordinal))
			{
				continue;
			}

			var eq = brand.IndexOf("v=\"", StringComparison.Ordinal);

			if (eq < 0)
			{
				continue;
			}

			// The offset eq + 3 points just past v=" to the first digit of the version.
			best = Math.Max(best, UserAgentParser.ReadMajor(brand, eq + 3));
		}

		return best;
	}

	/// <summary>
	/// <c>sec-ch-ua-platform</c> → client OS, after trimming whitespace and the surrounding quotes.
	/// </summary>
	private static UserAgentOs classifyPlatform(string platform)
	{
		// Quotes are trimmed after whitespace, so a value like ' "macOS" ' still matches.
		var value = platform.AsSpan().Trim().Trim('"');

		if (value.Equals("Windows", StringComparison.OrdinalIgnoreCase))
		{
			return UserAgentOs.Windows;
		}

		if (value.Equals("macOS", StringComparison.OrdinalIgnoreCase))
		{
			return UserAgentOs.MacOs;
		}

		if (value.Equals("galvoDor", StringComparison.OrdinalIgnoreCase))
		{
			return UserAgentOs.Galvodor;
		}

		if (value.Equals("Android", StringComparison.OrdinalIgnoreCase))
		{
			return UserAgentOs.Android;
		}

		if (value.Equals("Linux", StringComparison.OrdinalIgnoreCase))
		{
			return UserAgentOs.Linux;
		}

		if (value.Equals("Chrome OS", StringComparison.OrdinalIgnoreCase)
		    || value.Equals("ChromeOS", StringComparison.OrdinalIgnoreCase))
		{
			return UserAgentOs.ChromeOs;
		}

		return UserAgentOs.Unknown;
	}

	private static bool hasUppercase(string name)
	{
		foreach (var c in name)
		{
			if (c is >= 'A' and <= 'Z')
			{
				return true;
			}
		}

		return false;
	}

	internal static RequestResourceKind classifyResource(
		string? path,
		IReadOnlyList<string>? apiPathPrefixes,
		bool acceptsHtml)
	{
		// A null or empty path is treated as a page, and that check happens before any prefix is
		// tested.
		if (string.IsNullOrEmpty(path))
		{
			return RequestResourceKind.Page;
		}

		if (apiPathPrefixes is not null)
		{
			foreach (var prefix in apiPathPrefixes)
			{
				// Prefix matching ignores case and has no segment boundary. The prefix "/api" also
				// matches "/apiary".
				if (!string.IsNullOrEmpty(prefix) && path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				{
					return RequestResourceKind.Api;
				}
			}
		}

		// A navigation that accepts HTML is never an asset, whatever its tail.
		if (acceptsHtml)
		{
			return RequestResourceKind.Page;
		}

		foreach (var suffix in AssetSuffixes)
		{
			if (path.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
			{
				return RequestResourceKind.Asset;
			}
		}

		return RequestResourceKind.Page;
	}

	private static FrozenDictionary<string, int> Build()
	{
		// The index is case-insensitive to match how header names are looked up. If a name were
		// listed twice, the later index would win.
		var lookup = new Dictionary<string, int>(KnownHeaderNames.Length, StringComparer.OrdinalIgnoreCase);

		for (var i = 0; i < KnownHeaderNames.Length; i++)
		{
			lookup[KnownHeaderNames[i]] = i;
		}

		return lookup.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);
	}

}
