// Stand-in for the obfuscator's reader of the hidden string that ExactOnlineXmlProvider.RowUpdateLog.cs reads as global::A.M.t()
// (the name of the key column of a logged row change). The embedded resource and its reader are not part of the source,
// as with 021's other hidden strings (DRABEDEX/MON.cs): this stand-in decodes nothing and throws when read.
namespace A
{
  /// <summary>
  /// A hidden string of the Exact Online XML provider.
  /// </summary>
  internal static class M
  {
    internal static string t() { throw DRABEDEX.HiddenStrings.NotAvailable(nameof(M)); }
  }
}
