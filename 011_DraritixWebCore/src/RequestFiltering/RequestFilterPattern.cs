using Draritix.Basics;

using System;
using System.Net;
using System.Text.RegularExpressions;

// ReSharper disable RedundantNameQualifier

namespace Draritix.Web.Core.RequestFiltering;

/// <summary>
/// Pattern for filtering HTTP requests with a message in the answer.
/// </summary>
public class RequestFilterPattern
{
    /// <summary>
    /// Regular expression pattern to filter on.
    /// </summary>
    private readonly Regex _patternRegularExpression;

    /// <summary>
    /// Probability that a matched request is filtered; a random draw per match decides whether pattern is really used.
    /// </summary>
    private readonly decimal probability;

    /// <summary>
    /// The properties of the request the pattern is matched against, like only the path or only the IP addresses.
    /// </summary>
    private readonly RequestFilterPatternMode mode;

    /// <summary>
    /// HTTP status code of the answer, or <code>null</code> to keep the status code of the response.
    /// </summary>
    private readonly HttpStatusCode? httpStatusCode;

    /// <summary>
    /// Business identifier of the pattern, used to report portal cases and reference the pattern centrally.
    /// </summary>
    private readonly string? patternCode;

    /// <summary>
    /// Message code published in the answer.
    /// </summary>
    private readonly string? messageCode;

    /// <summary>
    /// Message text published in the JSON answer and the HTML page.
    /// </summary>
    private readonly string? messageText;

    /// <summary>
    /// Technical note internal to the team like the reason of the filter, not published to the client.
    /// </summary>
    private readonly string? internalNotes;

    /// <summary>
    /// Start instant in UTC of the period in which the pattern is active, or <code>null</code> when there is no start bound.
    /// </summary>
    private readonly DateTime? dateStartUtc;

    /// <summary>
    /// End instant in UTC of the period in which the pattern is active, or <code>null</code> when there is no end bound.
    /// </summary>
    private readonly DateTime? dateEndUtc;

    /// <summary>
    /// Number of times this pattern matched and filtered a request.
    /// </summary>
    private long hits;

    /// <summary>
    /// Number of times this pattern did not match a request.
    /// </summary>
    private long misses;

    /// <summary>
    /// Instant in UTC this pattern was created, used to report hit and miss rates per pattern.
    /// </summary>
    private readonly DateTime creationDateUtc;

    /// <summary>
    /// Creates a pattern to filter HTTP requests with.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="regexPattern">Regular expression pattern to filter on.</param>
    /// <param name="patternCode">Business identifier of the pattern, used to report portal cases and reference the pattern centrally.</param>
    /// <param name="messageCode">Message code published in the answer.</param>
    /// <param name="messageText">Message text published in the JSON answer and the HTML page.</param>
    /// <param name="internalNotes">Technical note internal to the team like the reason of the filter, not published to the client.</param>
    /// <param name="mode">The properties of the request the pattern is matched against.</param>
    /// <param name="probability">Probability that a matched request is filtered; a random draw per match decides whether pattern is really used.</param>
    /// <param name="httpStatusCode">HTTP status code of the answer, or <code>null</code> to keep the status code of the response.</param>
    /// <param name="dateStartUtc">Start instant in UTC of the period in which the pattern is active, or <code>null</code> when there is no start bound.</param>
    /// <param name="dateEndUtc">End instant in UTC of the period in which the pattern is active, or <code>null</code> when there is no end bound.</param>
    public RequestFilterPattern(GlobalState owner, ExecutionOptions executionOptions,
        Regex regexPattern, string? patternCode, string? messageCode, string? messageText, string? internalNotes,
        RequestFilterPatternMode mode, decimal probability = 1, HttpStatusCode? httpStatusCode = System.Net.HttpStatusCode.OK,
        DateTime? dateStartUtc = null, DateTime? dateEndUtc = null)
    {
        // The regex is stored as given; its options decide how matching behaves, and SetFromConfig
        // passes Compiled and Singleline.
        this._patternRegularExpression = regexPattern;
        this.patternCode = patternCode;
        this.messageCode = messageCode;
        this.messageText = messageText;
        this.internalNotes = internalNotes;

        this.mode = mode;
        // The value is not clamped here; a caller other than SetFromConfig may pass a value
        // outside [0, 1], which the middleware treats as always or never.
        this.probability = probability;
        // The default here is OK, so a pattern created in code without a status answers a filtered
        // request with 200.
        this.httpStatusCode = httpStatusCode;
        this.dateStartUtc = dateStartUtc;
        this.dateEndUtc = dateEndUtc;

        // The start of the counting period; hits and misses are counted from this instant and are
        // reset only by creating new patterns.
        this.creationDateUtc = DateTime.UtcNow;
        this.Hits = 0;
        this.Misses = 0;

        DraritixTrace.WriteLine(owner, executionOptions,
            $"Registered filter pattern code '{PatternCode}' with probability of {Probability * 100:N1}%, valid between {DateStartUtc} and {DateEndUtc}.",
            "itgenrfn001",
            LoggingLevel.Debug,
            chapter: PatternCode,
            messageCode: messageCode,
            messageText: messageText);
    }

    /// <summary>
    /// Regular expression pattern to filter on.
    /// </summary>
    public Regex Pattern => _patternRegularExpression;

    /// <summary>
    /// Probability that a matched request is filtered; a random draw per match decides whether pattern is really used.
    /// </summary>
    public decimal Probability => probability;

    /// <summary>
    /// The properties of the request the pattern is matched against, like only the path or only the IP addresses.
    /// </summary>
    public RequestFilterPatternMode Mode => mode;

    /// <summary>
    /// HTTP status code of the answer, or <code>null</code> to keep the status code of the response.
    /// </summary>
    public HttpStatusCode? HttpStatusCode => httpStatusCode;

    /// <summary>
    /// Business identifier of the pattern, used to report portal cases and reference the pattern centrally.
    /// </summary>
    public string? PatternCode => patternCode;

    /// <summary>
    /// Message code published in the answer.
    /// </summary>
    public string? MessageCode => messageCode;

    /// <summary>
    /// Message text published in the JSON answer and the HTML page.
    /// </summary>
    public string? MessageText => messageText;

    /// <summary>
    /// Technical note internal to the team like the reason of the filter, not published to the client.
    /// </summary>
    public string? InternalNotes => internalNotes;

    /// <summary>
    /// Start instant in UTC of the period in which the pattern is active, or <code>null</code> when there is no start bound.
    /// </summary>
    public DateTime? DateStartUtc => dateStartUtc;
    
    /// <summary>
    /// End instant in UTC of the period in which the pattern is active, or <code>null</code> when there is no end bound.
    /// </summary>
    public DateTime? DateEndUtc => dateEndUtc;

    /// <summary>
    /// Number of times this pattern matched and filtered a request.
    /// </summary>
    public long Hits { get => hits; set => hits = value; }

    /// <summary>
    /// Number of times this pattern did not match a request.
    /// </summary>
    public long Misses { get => misses; set => misses = value; }

    /// <summary>
    /// Instant in UTC this pattern was created, used to report hit and miss rates per pattern.
    /// </summary>
    public DateTime CreationDateUtc => creationDateUtc;
}
