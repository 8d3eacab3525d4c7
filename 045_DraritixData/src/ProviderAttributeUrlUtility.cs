/*
 * Checks a provider attribute that must hold an HTTP or HTTPS endpoint, and either returns the
 * trimmed URL or throws a ValidationException naming the first problem found. The checks run in a
 * fixed order: empty, placeholder text, not absolute, wrong scheme, then unusable host. The
 * message and hint are built from translation keys, picking templates that include the data
 * container alias only when one is given. The rejected value appears either as a translated
 * "hidden" text or anonymized through HttpHelper and cut to 80 characters.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Provides consistent diagnostics for provider attributes that contain HTTP or HTTPS endpoints.
/// </summary>
public static class ProviderAttributeUrlUtility
{
  /// <summary>
  /// Anonymized values longer than this are cut and get "..." appended, so a 100-character value is
  /// shown as 83 characters.
  /// </summary>
  private const int MaxDisplayLength = 80;

  /// <summary>
  /// Matched case-insensitively against the trimmed value, so " change_me " counts as a
  /// placeholder.
  /// </summary>
  private static readonly HashSet<string> Placeholders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
  {
    "CHANGEME",
    "CHANGE-ME",
    "CHANGE_ME",
    "CHANGE ME",
  };

  public static bool IsPlaceholder(string? value)
  {
    // Only a whole-value match counts, so "changeme.example.com" is not a placeholder; null gives
    // false.
    return value != null && Placeholders.Contains(value.Trim());
  }

  public static string GetRequiredAbsoluteUrl(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string messageCode,
    string? dataContainerAlias,
    string providerName,
    string attributeName,
    string? value,
    bool requireHttps = true,
    string? exampleUrl = null,
    bool isSensitive = false)
  {
    string? problemCode = null;
    System.Exception? inner = null;
    // Null becomes empty, so a null value fails the first check instead of throwing.
    string candidate = value?.Trim() ?? string.Empty;

    if (candidate.Length == 0)
    {
      problemCode = "fenladex_pat_url_problem_empty";
    }
    else if (IsPlaceholder(candidate))
    {
      problemCode = "fenladex_pat_url_problem_placeholder";
    }
    else if (!Uri.TryCreate(candidate, UriKind.Absolute, out Uri? uri))
    {
      problemCode = "fenladex_pat_url_problem_not_absolute";
    }
    else if (uri.Scheme != Uri.UriSchemeHttps && (requireHttps || uri.Scheme != Uri.UriSchemeHttp))
    {
      problemCode = requireHttps
          ? "fenladex_pat_url_problem_not_https"
          : "fenladex_pat_url_problem_not_http";
    }
    else if (string.IsNullOrEmpty(uri.Host) || uri.HostNameType == UriHostNameType.Unknown)
    {
      problemCode = "fenladex_pat_url_problem_host";
    }

    if (problemCode == null)
    {
      // On success the trimmed text is returned, not the original value.
      return candidate;
    }

    // The URI is parsed again only when it failed to parse as absolute, so that the
    // UriFormatException can be attached as inner exception; for other problems inner stays null.
    if (!Uri.TryCreate(candidate, UriKind.Absolute, out _))
    {
      try
      {
        _ = new Uri(candidate);
      }
      catch (UriFormatException ex)
      {
        inner = ex;
      }
    }

    string alias = dataContainerAlias ?? string.Empty;
    string example = exampleUrl ?? "https://example.com";
    string displayValue = isSensitive
        ? Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pat_url_value_hidden")
        : TruncateForDisplay(HttpHelper.AnonymizeUrl(owner, executionOptions, candidate, deobfuscate: false) ?? string.Empty);
    bool isNamed = !string.IsNullOrEmpty(dataContainerAlias);
    string userHint = isNamed
        ? Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pat_url_hint_par3").FormatSafe(attributeName, alias, example)
        : Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pat_url_hint_par2").FormatSafe(attributeName, example);

    // Empty and placeholder values get the placeholder hint put in front of the general hint.
    if (problemCode == "fenladex_pat_url_problem_placeholder"
        || problemCode == "fenladex_pat_url_problem_empty")
    {
      userHint = string.Join(
          " ",
          [
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pat_url_hint_placeholder"),
              userHint,
          ]);
    }

    string translatedProblem = Translations.GetTranslationOfKey(owner, executionOptions, problemCode);

    throw new ValidationException(
        owner,
        executionOptions,
        messageCode,
        isNamed
            ? Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pat_url_message_par5").FormatSafe(attributeName, alias, providerName, displayValue, translatedProblem)
            : Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pat_url_message_par4").FormatSafe(attributeName, providerName, displayValue, translatedProblem),
        userHint,
        parameter1: attributeName,
        innerException: inner);
  }

  private static string TruncateForDisplay(string value)
  {
    return value.Length <= MaxDisplayLength
        ? value
        : value[..MaxDisplayLength] + "...";
  }

}
