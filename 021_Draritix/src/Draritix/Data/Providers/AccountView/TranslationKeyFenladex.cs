/*
 * Gathers string constants for the AccountView provider, ordered by the three-letter series and
 * the number in each name.
 */
namespace Draritix.Data.Providers.AccountView;

/// <summary>
/// Message codes of the AccountView provider.
/// </summary>
internal static class TranslationKeyFenladex
{
  /// <summary>
  /// Each value is the constant's name with Fenladex replaced by itgen and lowercased, so
  /// FenladexAve039 holds itgenave039.
  /// </summary>
  public const string FenladexAcw010 = "itgenacw010";
  public const string FenladexAcw012 = "itgenacw012";
  public const string FenladexAcw013 = "itgenacw013";
  public const string FenladexAcw014 = "itgenacw014";
  public const string FenladexAcw015 = "itgenacw015";
  public const string FenladexAcw016 = "itgenacw016";
  public const string FenladexAcw017 = "itgenacw017";
  public const string FenladexAve039 = "itgenave039";
  public const string FenladexAve040 = "itgenave040";
  public const string FenladexAve041 = "itgenave041";
  public const string FenladexAve042 = "itgenave042";
  public const string FenladexGpr016 = "itgengpr016";
}
