using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// A request to a module of an application of Draritix Cloud, run by its developer: method, path below the module,
/// query parameters, headers, form values, files and body.
/// </summary>
[JsonDocumentation("A request to a module of an application of Draritix Cloud, run by its developer: method, path below the module, query parameters, headers, form values, files and body.",
	Title = "Request Specification", AvailableSince = "27.1")]
public sealed class CloudRequestSpecification
{
	/// <summary>
	/// Maximum number of name/value entries over all lists together.
	/// </summary>
	public const int MAX_ENTRIES = 1000;

	/// <summary>
	/// Maximum number of bytes of the body, after expanding the base64 forms.
	/// </summary>
	public const int MAX_BODY_BYTES = 10_000_000;

	/// <summary>Header names a request may not carry.</summary>
	public static readonly IReadOnlyList<string> RefusedHeaderNames = new[]
	{
		"Cookie",
		"Authorization"
	};

	/// <summary>
	/// HTTP method of the request; GET when absent.
	/// </summary>
	[JsonDocumentation("HTTP method of the request; GET when absent.", Example = "POST", AvailableSince = "27.1")]
	[JsonPropertyName("method")]
	public string Method { get; set; }

	/// <summary>
	/// Path below the module of the request, as cloud_http.get_request_path returns it, without a leading slash.
	/// </summary>
	[JsonDocumentation("Path below the module, as cloud_http.get_request_path returns it, without a leading slash.", Example = "invoices/2026", AvailableSince = "27.1")]
	[JsonPropertyName("path")]
	public string Path { get; set; }

	/// <summary>
	/// Query parameters of the request, in order.
	/// </summary>
	[JsonDocumentation("Query parameters of the request, in order; a name may repeat.", AvailableSince = "27.1")]
	[JsonPropertyName("query")]
	public List<CloudRequestNameValue> Query { get; set; }

	/// <summary>
	/// Headers of the request, in order.
	/// </summary>
	[JsonDocumentation("Headers of the request, in order; a name may repeat. Cookie and Authorization are refused.", AvailableSince = "27.1")]
	[JsonPropertyName("headers")]
	public List<CloudRequestNameValue> Headers { get; set; }

	/// <summary>
	/// Form values of the request, in order.
	/// </summary>
	[JsonDocumentation("Form values of the request, in order; a name may repeat.", AvailableSince = "27.1")]
	[JsonPropertyName("form")]
	public List<CloudRequestNameValue> Form { get; set; }

	/// <summary>
	/// Files posted with the form of the request.
	/// </summary>
	[JsonDocumentation("Files posted with the form of the request.", AvailableSince = "27.1")]
	[JsonPropertyName("files")]
	public List<CloudRequestFile> Files { get; set; }

	/// <summary>
	/// Content type of the body of the request.
	/// </summary>
	[JsonDocumentation("Content type of the body of the request.", Example = "application/json", AvailableSince = "27.1")]
	[JsonPropertyName("contentType")]
	public string ContentType { get; set; }

	/// <summary>
	/// Body of the request as text, sent in UTF-8; ignored when <see cref="BodyBase64"/> is given.
	/// </summary>
	[JsonDocumentation("Body of the request as text, sent in UTF-8; ignored when bodyBase64 is given.", Example = "{\"year\": 2026}", AvailableSince = "27.1")]
	[JsonPropertyName("bodyText")]
	public string BodyText { get; set; }

	/// <summary>
	/// Body of the request as base64, for a binary body.
	/// </summary>
	[JsonDocumentation("Body of the request as base64, for a binary body.", Example = "UEsDBBQAAAAIAA==", AvailableSince = "27.1")]
	[JsonPropertyName("bodyBase64")]
	public string BodyBase64 { get; set; }

	/// <summary>
	/// Full name of the .NET type of this object, so that the JSON itself tells a reader what shape it has.
	/// </summary>
	[JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Runs.CloudRequestSpecification, which tells a reader what shape the JSON has.",
		Example = "Draritix.Cloud.Shared.Runs.CloudRequestSpecification", AvailableSince = "27.1")]
	[JsonPropertyName("metadataType")]
	public string MetadataType { get; set; } = typeof(CloudRequestSpecification).FullName;

	/// <summary>
	/// The method, defaulting to GET and upped.
	/// </summary>
	public string GetMethodOrDefault()
	{
		// Whitespace-only counts as absent, so "  " gives GET; a given method is trimmed and
		// upper-cased, turning " post" into "POST".
		if (!string.IsNullOrWhiteSpace(Method))
		{
			return Method.Trim().ToUpperInvariant();
		}

		return "GET";
	}

	/// <summary>
	/// Validation of the specification and resolution of the body.
	/// </summary>
	/// <param name="owner">Owning service, for code translation.</param>
	/// <param name="executionOptions">Options of the execution.</param>
	/// <returns>Body bytes and the files with their content.</returns>
	public CloudRequestPayload Validate(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Refused headers are checked before the entry count and the body, so such a request fails
		// on the header even when it is also too large.
		if (Headers != null)
		{
			foreach (var header in Headers)
			{
				// The name is trimmed and compared ignoring case, so " cookie " is refused as well
				// as "Cookie"; the refused name reported is the canonical one from the list, not
				// the spelling given. A null name matches nothing and passes.
				var refused = RefusedHeaderNames.FirstOrDefault(
					_name => string.Equals(_name, header.Name?.Trim(), StringComparison.OrdinalIgnoreCase));

				if (refused != null)
				{
					throw new ValidationException(owner, executionOptions, "itgencrr013",
						CloudRunTexts.fenladex_cloud_crr013_msg_par1(owner, executionOptions)
							.FormatSafe(refused),
						CloudRunTexts.fenladex_cloud_crr_request_hint(owner, executionOptions));
				}
			}
		}

		// Files count toward the entry limit alongside the name/value lists, so 600 headers and
		// 401 files already exceed 1000. A null list counts as zero.
		var entries = (Query?.Count ?? 0) + (Headers?.Count ?? 0) + (Form?.Count ?? 0) + (Files?.Count ?? 0);

		if (entries > MAX_ENTRIES)
		{
			throw new ValidationException(owner, executionOptions, "itgencrr014",
				CloudRunTexts.fenladex_cloud_crr014_msg_par2(owner, executionOptions)
					.FormatSafe(entries, MAX_ENTRIES),
				CloudRunTexts.fenladex_cloud_crr_request_hint(owner, executionOptions));
		}

		byte[] body;

		// BodyBase64 wins over BodyText when both are given, so a text body is silently dropped
		// rather than refused.
		if (!string.IsNullOrEmpty(BodyBase64))
		{
			body = DecodeBase64(owner, executionOptions, BodyBase64);
		}
		else if (!string.IsNullOrEmpty(BodyText))
		{
			body = Encoding.UTF8.GetBytes(BodyText);
		}
		else
		{
			// An absent body gives an empty array, never null, so callers can use Body.Length
			// without a check.
			body = Array.Empty<byte>();
		}

		var filesResolved = new List<(CloudRequestFile file, byte[] content)>();
		// Held as long so that the sum of a body and many files near the limit cannot overflow int
		// before the comparison.
		long totalSize = body.Length;

		if (Files != null)
		{
			foreach (var file in Files)
			{
				// A file with no content gives an empty array rather than null, so every resolved
				// file has non-null bytes; the file itself is kept as given, including its null
				// fields.
				var content = string.IsNullOrEmpty(file.ContentBase64)
					? Array.Empty<byte>()
					: DecodeBase64(owner, executionOptions, file.ContentBase64);

				totalSize += content.Length;
				filesResolved.Add((file, content));
			}
		}

		// The limit covers the body and all files together, not each alone: a body of 6,000,000
		// bytes with two files of 2,500,000 each totals 11,000,000 and is refused, though each
		// part is under the limit.
		if (totalSize > MAX_BODY_BYTES)
		{
			throw new ValidationException(owner, executionOptions, "itgencrr015",
				CloudRunTexts.fenladex_cloud_crr015_msg_par2(owner, executionOptions)
					.FormatSafe(totalSize, MAX_BODY_BYTES),
				CloudRunTexts.fenladex_cloud_crr_request_hint(owner, executionOptions));
		}

		return new CloudRequestPayload(body, filesResolved);
	}

	private static byte[] DecodeBase64(GlobalState owner, ExecutionOptions executionOptions, string text)
	{
		// The length of the base64 text bounds the number of bytes it holds.
		if (((long)text.Length / 4) * 3 > MAX_BODY_BYTES + 3)
		{
			throw new ValidationException(owner, executionOptions, "itgencrr015",
				CloudRunTexts.fenladex_cloud_crr015_msg_par2(owner, executionOptions)
					.FormatSafe(((long)text.Length / 4) * 3, MAX_BODY_BYTES),
				CloudRunTexts.fenladex_cloud_crr_request_hint(owner, executionOptions));
		}

		try
		{
			// A string passing the length check can still fail here on characters or padding that
			// are not base64; that is reported as its own validation code rather than as a size
			// error.
			return Convert.FromBase64String(text);
		}
		catch (FormatException e)
		{
			// The FormatException is kept as the inner exception so the decoder's own message
			// stays available beside the translated one.
			throw new ValidationException(owner, executionOptions, "itgencrr016",
				CloudRunTexts.fenladex_cloud_crr016_msg(owner, executionOptions),
				CloudRunTexts.fenladex_cloud_crr_request_hint(owner, executionOptions), innerException: e);
		}
	}
}

/// <summary>
/// A name with its value: a query parameter, header or form value of a request.
/// </summary>
[JsonDocumentation("A name with its value: a query parameter, header or form value of a request.",
	Title = "Request Name and Value", AvailableSince = "27.1")]
public sealed class CloudRequestNameValue
{
	/// <summary>
	/// Name.
	/// </summary>
	[JsonDocumentation("Name.", Example = "year", AvailableSince = "27.1")]
	[JsonPropertyName("name")]
	public string Name { get; set; }

	/// <summary>
	/// Value.
	/// </summary>
	[JsonDocumentation("Value.", Example = "2026", AvailableSince = "27.1")]
	[JsonPropertyName("value")]
	public string Value { get; set; }
}

/// <summary>
/// A file posted with the form of a request.
/// </summary>
[JsonDocumentation("A file posted with the form of a request.",
	Title = "Request File", AvailableSince = "27.1")]
public sealed class CloudRequestFile
{
	/// <summary>
	/// Name of the form field under which the file is posted.
	/// </summary>
	[JsonDocumentation("Name of the form field.", Example = "upload", AvailableSince = "27.1")]
	[JsonPropertyName("name")]
	public string Name { get; set; }

	/// <summary>
	/// Name of the file.
	/// </summary>
	[JsonDocumentation("Name of the file.", Example = "invoices.xlsx", AvailableSince = "27.1")]
	[JsonPropertyName("fileName")]
	public string FileName { get; set; }

	/// <summary>
	/// Content type of the file.
	/// </summary>
	[JsonDocumentation("Content type of the file.", Example = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", AvailableSince = "27.1")]
	[JsonPropertyName("contentType")]
	public string ContentType { get; set; }

	/// <summary>
	/// Content of the file, as base64.
	/// </summary>
	[JsonDocumentation("Content of the file as base64.", Example = "UEsDBBQAAAAIAA==", AvailableSince = "27.1")]
	[JsonPropertyName("contentBase64")]
	public string ContentBase64 { get; set; }
}

/// <summary>
/// The body of a request, resolved from its specification: the bytes and the files with their content.
/// </summary>
public sealed class CloudRequestPayload
{
	private readonly byte[] _body;
	/// <summary>
	/// Holds the list built by Validate without copying it; the byte arrays are shared with the
	/// caller, not cloned.
	/// </summary>
	private readonly IReadOnlyList<(CloudRequestFile file, byte[] content)> _files;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="body">Body bytes.</param>
	/// <param name="files">Files with their content.</param>
	public CloudRequestPayload(byte[] body, IReadOnlyList<(CloudRequestFile file, byte[] content)> files)
	{
		_body = body;
		_files = files;
	}

	/// <summary>
	/// Body bytes; empty when no body is given.
	/// </summary>
	public byte[] Body => _body;

	/// <summary>
	/// Files with their content.
	/// </summary>
	public IReadOnlyList<(CloudRequestFile file, byte[] content)> Files => _files;
}
