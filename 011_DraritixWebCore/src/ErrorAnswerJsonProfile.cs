namespace Draritix.Web.Core;

/// <summary>
/// JSON serialization profile applied when an <see cref="ErrorAnswer"/> is
/// formatted for a client that requested JSON.
/// </summary>
public enum ErrorAnswerJsonProfile
  {
  /// <summary>
  /// OData-style error answer.
  /// </summary>
  OData,

  /// <summary>
  /// API error response.
  /// </summary>
  ApiErrorResponse
  }
