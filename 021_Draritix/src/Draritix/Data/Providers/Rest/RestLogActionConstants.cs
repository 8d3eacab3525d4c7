namespace Draritix.Data.Providers.Rest;

/// <summary>
/// Constanten voor Draritix_RestLog om te werken met waarden voor veld ACTION.
/// </summary>
internal class RestLogActionConstants
{
  /// <summary>
  /// These are the single characters stored in RestLogRow.Action.
  /// </summary>
  public const char Insert = 'I';
  public const char Update = 'U';
  public const char Delete = 'D';
}
