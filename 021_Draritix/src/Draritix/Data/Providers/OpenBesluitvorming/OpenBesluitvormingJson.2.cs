using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;


namespace Draritix.Data.Providers.OpenBesluitvorming;


/// <summary>
/// Helpers around the permissive parsing of the Open Besluitvorming REST API.
///
/// The API does not guarantee that the same kind of value is always serialized the same way:
///
/// - date fields are delivered without and - in another case - with a trailing 'Z',
///   e.g. 'startDate': '2026-05-13' and 'receiptDate': '2026-03-24T17:10:35Z';
/// - numbers may be present in full precision, e.g. 'startIndicatorNumber': 12937033.34.
///
/// To nevertheless provide stable values, scalars are returned as text as delivered, while dates
/// and timestamps are first normalized to their canonical ISO-8601 representation.
/// </summary>
public static class OpenBesluitvormingJson
{
	/// <summary>
	/// Format of a UTC timestamp literal.
	/// </summary>
	private const string IsoTimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

	/// <summary>
	/// Time zone of the Open Besluitvorming data: 'Europe/Amsterdam'. Recorded instants such as
	/// 'startDate': '2024-01-23T10:30:00' lack a Z-suffix and are to be interpreted in this time zone.
	/// </summary>
	private static readonly TimeZoneInfo OpenBesluitvormingTimeZone = FindOpenBesluitvormingTimeZone();

	private static TimeZoneInfo FindOpenBesluitvormingTimeZone()
	{
		// Depending on the platform either the IANA identifier 'Europe/Amsterdam' or the
		// equivalent Windows identifier is available. Where neither is available, fall back
		// to UTC instead of failing the whole data set with one time zone lookup.
		foreach (string timeZoneId in new[] { "Europe/Amsterdam", "W. Europe Standard Time" })
		{
			try
			{
				return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
			}
			catch (TimeZoneNotFoundException)
			{
				continue;
			}
			catch (InvalidTimeZoneException)
			{
				continue;
			}
		}

		return TimeZoneInfo.Utc;
	}


	/// <summary>
	/// Try to parse the provided text as a JSON object. 
	/// </summary>
	public static JsonNode? TryParse
	(
		string text
	)
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return null;
		}

		try
		{
			return JsonNode.Parse(text);
		}
		catch (JsonException)
		{
			return null;
		}
	}


	/// <summary>
	/// Parse a text consisting of a JSON object per line ('application/x-ndjson', the REST API format).
	/// </summary>
	public static IEnumerable<JsonNode> ParseNdjson(string? text)
	{
		if (string.IsNullOrEmpty(text))
		{
			yield break;
		}

		// Splitting on '\n' and trimming '\r' accepts both LF and CRLF, and skips the empty entry
		// after a trailing newline.
		foreach (string line in text.Split('\n'))
		{
			string trimmed = line.TrimEnd('\r');
			if (trimmed.Length == 0)
			{
				continue;
			}

			// A malformed line throws JsonException and ends the enumeration; a 'null' line is
			// skipped.
			JsonNode? node = JsonNode.Parse(trimmed);
			if (node is not null)
			{
				yield return node;
			}
		}
	}


	/// <summary>
	/// Child JSON object property, or 'null' if not present.
	/// </summary>
	public static JsonNode? Get
	(
		JsonNode? node,
		string propertyName
	)
	{
		// A property delivered as JSON null gives null, the same as an absent one.
		if (node is JsonObject jsonObject && jsonObject.TryGetPropertyValue(propertyName, out JsonNode? child))
		{
			return child;
		}

		return null;
	}


	public static string? GetString
	(
		JsonNode? node,
		string propertyName
	)
	{
		return AsString(Get(node, propertyName));
	}


	/// <summary>
	/// A scalar value as it was delivered (string, number without adjustments of precision, or boolean).
	/// </summary>
	public static string? AsString(JsonNode? node)
	{
		if (node is not JsonValue jsonValue)
		{
			return null;
		}

		// Parsed documents back their values with a JsonElement, so a number keeps its delivered
		// digits, e.g. '12937033.34'.
		if (jsonValue.TryGetValue(out JsonElement element))
		{
			return element.ValueKind switch
			{
				JsonValueKind.String => element.GetString(),
				JsonValueKind.Number => element.GetRawText(),
				JsonValueKind.True => "true",
				JsonValueKind.False => "false",
				_ => null
			};
		}

		// Nodes built in code hold CLR values instead; anything but a string or bool falls back to
		// its JSON text.
		if (jsonValue.TryGetValue<string>(out string? text))
		{
			return text;
		}

		if (jsonValue.TryGetValue<bool>(out bool flag))
		{
			return flag ? "true" : "false";
		}

		return jsonValue.ToJsonString();
	}


	public static long? GetLong
	(
		JsonNode? node,
		string propertyName
	)
	{
		string? text = GetString(node, propertyName);
		// Decimal parsing accepts '12.0' or '1e3'; the cast truncates toward zero, e.g.
		// '12937033.34' gives 12937033, and throws OverflowException beyond the long range.
		return text is not null && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal value)
			? (long)value
			: null;
	}


	public static decimal? GetDecimal
	(
		JsonNode? node,
		string propertyName
	)
	{
		string? text = GetString(node, propertyName);
		return text is not null && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal value)
			? value
			: null;
	}


	public static bool? GetBool
	(
		JsonNode? node,
		string propertyName
	)
	{
		// Only the exact lowercase texts match, whether delivered as a JSON boolean or as a
		// string.
		return GetString(node, propertyName) switch
		{
			"true" => true,
			"false" => false,
			_ => null
		};
	}


	public static JsonArray GetArray(JsonNode? node, string propertyName)
	{
		// Never null, so callers can iterate a missing or non-array property directly.
		return Get(node, propertyName) as JsonArray ?? [];
	}


	/// <summary>
	/// A date or timestamp normalized to its ISO-8601 text.
	/// </summary>
	public static string? GetUtcTimestamp(JsonNode? node, string propertyName)
	{
		return ToUtcTimestamp(GetString(node, propertyName));
	}


	/// <summary>
	/// A date or timestamp text normalized to its ISO-8601 text.
	///
	/// 'Date' values are normalized to their 'yyyy-MM-dd' representation, e.g. '2026-05-13',
	/// while 'DateTime' values are normalized to UTC and to their 'yyyy-MM-dd'T'HH:mm:ss.fffZ'
	/// representation, e.g. '2026-03-24T17:10:35.000Z'. Values recorded without time zone or
	/// Z-suffix are interpreted in the time zone of the data.
	/// </summary>
	public static string? ToUtcTimestamp(string? text)
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return null;
		}

		// A Z-suffix or a time zone offset marks a point in time with a known offset.
		bool isDateTime = text.EndsWith("Z", StringComparison.OrdinalIgnoreCase) || (text.Length > 19 && (text.LastIndexOf('+') > 10 || text.LastIndexOf('-') > 10));
		if (isDateTime)
		{
			// Example: '2024-01-23T10:30:00+01:00' gives '2024-01-23T09:30:00.000Z'. Unparseable
			// text falls through to null.
			if (DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTimeOffset dateTimeOffset))
			{
				return dateTimeOffset.UtcDateTime.ToString(IsoTimestampFormat, CultureInfo.InvariantCulture);
			}
		}
		else if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime))
		{
			// Date-only text stays a calendar date and is never shifted by the time zone.
			if (text.Length <= 10)
			{
				return dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			}

			// Timestamps recorded without time-zone designator are local to the data and
			// are normalized to UTC. Where the recorded local time does not exist, due to the
			// switch to summer time, the next existing instant is assumed.
			DateTime unspecified = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
			// Example: '2024-03-31T02:30:00' does not exist in Amsterdam and becomes 03:30, i.e.
			// '2024-03-31T01:30:00.000Z'. ConvertTimeToUtc would throw on the skipped hour, and it
			// takes an ambiguous autumn hour as standard time.
			DateTime adjusted = OpenBesluitvormingTimeZone.IsInvalidTime(unspecified)
				? unspecified.AddHours(1)
				: unspecified;

			return TimeZoneInfo.ConvertTimeToUtc(adjusted, OpenBesluitvormingTimeZone).ToString(IsoTimestampFormat, CultureInfo.InvariantCulture);
		}

		return null;
	}


	/// <summary>
	/// A collection of named or identified references (ministers, commissioners, ...)
	/// delivered as a comma-separated text.
	/// </summary>
	public static string? GetCommaSeparated
	(
		JsonNode? node,
		string propertyName
	)
	{
		JsonArray array = GetArray(node, propertyName);
		if (array.Count == 0)
		{
			return null;
		}

		var builder = new StringBuilder();
		foreach (JsonNode? item in array)
		{
			// Objects are labelled by 'name', falling back to 'id'; items without a label are
			// skipped.
			string? label = item is JsonObject
				? GetString(item, "name") ?? GetString(item, "id")
				: AsString(item);

			if (string.IsNullOrEmpty(label))
			{
				continue;
			}

			if (builder.Length > 0)
			{
				builder.Append(", ");
			}

			builder.Append(label);
		}

		return builder.Length > 0
			? builder.ToString()
			: null;
	}


	/// <summary>
	/// Value of a child property as a JSON text, e.g. for a collection or object
	/// without a fixed structure.
	/// </summary>
	public static string? GetJsonText
	(
		JsonNode? node,
		string propertyName
	)
	{
		return Get(node, propertyName)?.ToJsonString();
	}
}
