namespace Draritix.Data
{
  /// <summary>
  /// Algoritmen voor openingsnummers.
  /// </summary>
  public static class TimebasedOnetimePasswordAlgorithms
  {
    /// <summary>
    /// De te gebruiken algoritme voor openingsnummers in SHA256-vorm.
    /// </summary>
    public const string SHA256 = "SHA256";

    /// <summary>
    /// De te gebruiken algoritme voor openingsnummers in SHA1-vorm.
    /// </summary>
    public const string SHA1 = "SHA1";

    /// <summary>
    /// De te gebruiken algoritme voor openingsnummers in SHA512-vorm.
    /// </summary>
    public const string SHA512 = "SHA512";
  }
}
