/*
 * Defines two data holders for batch outcomes. BatchResult carries facts fixed at creation (id,
 * status, code, detail, total count, timestamp) alongside counters and position markers that can
 * change afterwards. ErrorDetail describes a single error, and these are collected in a
 * BatchResult's Errors list.
 */
using System.Collections.Generic;

namespace App.Discretion;

internal sealed class BatchResult
{
    private readonly long id;

    private readonly int totalCount;

    private int retryCount;

    private int attempts;

    private string token;

    private string cursor;

    private readonly System.DateTime timestamp;

    private long offset;

    internal long Id
    {
        get => id;
        init => id = value;
    }

    internal string Status
    {
        get => status;
        init => status = value;
    }

    internal string Code
    {
        get => code;
        init => code = value;
    }

    internal string Detail
    {
        get => detail;
        init => detail = value;
    }

    internal int TotalCount
    {
        get => totalCount;
        init => totalCount = value;
    }

    /// <summary>
    /// RetryCount, Attempts, Token, Cursor and Offset have setters so they can be updated while a
    /// batch progresses; the readonly fields stay fixed after initialization.
    /// </summary>
    internal int RetryCount
    {
        get => retryCount;
        set => retryCount = value;
    }

    internal int Attempts
    {
        get => attempts;
        set => attempts = value;
    }

    internal string Token
    {
        get => token;
        set => token = value;
    }

    internal string Cursor
    {
        get => cursor;
        set => cursor = value;
    }

    internal System.DateTime Timestamp
    {
        get => timestamp;
        init => timestamp = value;
    }

    internal long Offset
    {
        get => offset;
        set => offset = value;
    }

    /// <summary>
    /// The list reference cannot be replaced, but callers add and remove entries directly, and it
    /// starts empty rather than null.
    /// </summary>
    internal List<ErrorDetail> Errors => errors;

    /// <summary>
    /// Status, Code and Detail start as empty strings, so they read as null only if an initializer
    /// sets them to null.
    /// </summary>
    private readonly string status = string.Empty;

    private readonly string code = string.Empty;

    private readonly string detail = string.Empty;

    private readonly List<ErrorDetail> errors = [];
}

internal sealed class ErrorDetail
{
    private readonly int line;

    private readonly string path;

    private readonly string message;

    private readonly string code;

    internal int Line
    {
        get => line;
        init => line = value;
    }

    internal string Path
    {
        get => path;
        init => path = value;
    }

    internal string Message
    {
        get => message;
        init => message = value;
    }

    internal string Code
    {
        get => code;
        init => code = value;
    }
}
