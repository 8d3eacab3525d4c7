using Draritix.Basics;

using Padi.Vies;

namespace Draritix.Data;

/// <summary>
///   Cache entry for retrieved VIES calls
/// </summary>
public class ViesCheckVatCacheEntryValue
{
  /// <summary>
  /// Ctor.
  /// </summary>
  /// <param name="vatNumber"></param>
  /// <param name="response"></param>
  public ViesCheckVatCacheEntryValue(string vatNumber, ViesCheckVatResponse response)
  {
    // The VAT number is kept next to the response so a cached entry can be matched back to the
    // number it was checked for.
    VatNumber = vatNumber;
    Response  = response;
  }

  /// <summary>
  ///   The VAT number on which the response has been retrieved.
  /// </summary>
  public string VatNumber { get; set; }

  /// <summary>
  ///   The VIES response retrieved.
  /// </summary>
  public ViesCheckVatResponse Response { get; set; }
}
