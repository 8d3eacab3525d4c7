using System;
using System.Collections.Generic;
using System.Text;
using System.Net;

using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Response to end user request.
/// </summary>
public sealed class AppModuleResponse
{
    private readonly HttpStatusCode _statusCode;
    private readonly string _contentType;
    private readonly IReadOnlyList<(string Name, string Value)> _headers;
    private readonly bool _useTemplate;

    /// <summary>
    /// Null when no step produced the response.
    /// </summary>
    private readonly string? _stepName;

    private readonly string? _text;
    private readonly byte[]? _binary;

    /// <summary>
    /// Null when processing raised no exception.
    /// </summary>
    private readonly Exception? _lastException;

    /// <summary>
    /// No argument is checked or copied; the headers list and binary array are kept by reference,
    /// so later changes by the caller show through this response.
    /// </summary>
    public AppModuleResponse(HttpStatusCode statusCode, string contentType, IReadOnlyList<(string Name, string Value)> headers, bool useTemplate, string? stepName, string? text, byte[]? binary, Exception? lastException)
    {
        _statusCode = statusCode;
        _contentType = contentType;
        _headers = headers;
        _useTemplate = useTemplate;
        _stepName = stepName;
        _text = text;
        _binary = binary;
        _lastException = lastException;

    }

    /// <summary>
    /// HTTP status code.
    /// </summary>
    public HttpStatusCode StatusCode => _statusCode;

    /// <summary>
    /// Content type.
    /// </summary>
    public string ContentType => _contentType;

    /// <summary>
    /// Any optional headers of the response.
    /// </summary>
    public IReadOnlyList<(string Name, string Value)> Headers => _headers;

    /// <summary>
    /// Whether to use a pre-defined template in the database or not.
    /// </summary>
    public bool UseTemplate => _useTemplate;

    /// <summary>
    /// Name of step that has generated this response.
    /// </summary>
    public string? StepName => _stepName;

    /// <summary>
    /// Text content of the result.
    /// </summary>
    public string? Text => _text;

    /// <summary>
    /// Binary content of the result.
    /// </summary>
    public byte[]? Binary => _binary;

    /// <summary>Last exception raised when processing this request.</summary>
    public Exception? LastException => _lastException;

    /// <summary>
    /// Reported size of either the text or binary.
    /// </summary>
    public long Size
    {
        get
        {
            // Binary takes precedence when both are set, so Text is ignored for the size whenever
            // Binary is not null. Text is measured in UTF-8 bytes, not characters: "héllo" has 5
            // characters but reports 6. No content reports 0.
            return Binary == null
                      ? Text == null ? 0 : Encoding.UTF8.GetByteCount(Text)
                      : Binary.Length;
        }
    }
}
