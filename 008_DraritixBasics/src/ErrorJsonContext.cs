using System;


namespace Draritix.Basics;

/// <summary>
/// Optional details of an error for its JSON, which the exception itself does not carry.
/// </summary>
public class ErrorJsonContext
{
  /// <summary>
  /// The product to quote. Defaults to the name of the application.
  /// </summary>
  public string ProductName { get; set; }

  /// <summary>
  /// The version of the product. Defaults to the version of the application.
  /// </summary>
  public string ProductVersion { get; set; }

  /// <summary>
  /// Replies an object with optional additional context for the JSON of an error.
  /// </summary>
  public ErrorJsonContext ()
  {
  }

  /// <summary>
  /// The message code, overriding the one of the exception when provided.
  /// </summary>
  public string MessageCode { get; set; }

  /// <summary>
  /// The message, overriding the one of the exception when provided.
  /// </summary>
  public string Message
  {
    get;
    set;
  }

  /// <summary>
  /// The hint, overriding the one of the exception when provided.
  /// </summary>
  public string Hint { get; set; }

  /// <summary>
  /// The natural key of the object, overriding the one of the exception when provided.
  /// </summary>
  public string NaturalKey { get; set; }

  /// <summary>
  /// The unmasked SQL statement on which the error occurred, overriding the one carried
  /// by the exception when provided.
  /// </summary>
  public string Statement { get; set; }

  /// <summary>
  /// Whether the statement itself caused the error, when known.
  /// </summary>
  public Boolean? IsStatementCausingError { get; set; }
  /// <summary>
  /// The fragment of the statement at the error, overriding the one of the exception when provided.
  /// </summary>
  public string StatementFragment { get; set; }
  /// <summary>
  /// The severity of the error, when known; it is left out of the JSON when null.
  /// </summary>
  public LoggingLevel? Severity { get; set; }

  /// <summary>
  /// The internal identifier of the message, when known.
  /// </summary>
  public Guid? MessageId { get; set; }

  /// <summary>
  /// The moment the error occurred in UTC, when known.
  /// </summary>
  public DateTime? OccurredUtc { get; set; }
}
