using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// The signed-in Exact Online user of a combined provider: the answer of the current-user request, the log-on code,
/// language and starting divisions taken from it (declared by no file; written from the combined provider's calls).
/// </summary>
internal class EolAuthenticator
{
  private string userLogOnCode;
  private string userLanguageCode;

  /// <summary>
  /// The current user's row of the current-user request.
  /// </summary>
  public Exact.Web.Api.Models.CurrentMe.Result CurrentMe { get; set; }

  /// <summary>
  /// The same row, under the name the division listing reads it.
  /// </summary>
  public Exact.Web.Api.Models.CurrentMe.Result CurrentMeResult => CurrentMe;

  /// <summary>
  /// The divisions a session starts in.
  /// </summary>
  public string[] UserInitialPartitions { get; set; } = Array.Empty<string>();

  public void SetClientLoginCode(GlobalState owner, ExecutionOptions executionOptions, string logOnCode) => userLogOnCode = logOnCode;

  public string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions) => userLogOnCode;

  public void SetLanguageByCode(GlobalState owner, ExecutionOptions executionOptions, string languageCode) => userLanguageCode = languageCode;

  public string GetUserLanguageCode(GlobalState owner, ExecutionOptions executionOptions) => userLanguageCode;

  /// <summary>
  /// Forgets the signed-in user.
  /// </summary>
  public void Clear()
  {
    CurrentMe = null;
    userLogOnCode = null;
    userLanguageCode = null;
    UserInitialPartitions = Array.Empty<string>();
  }
}
