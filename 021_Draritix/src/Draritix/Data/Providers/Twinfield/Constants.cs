/*
 * Namespace URIs for Twinfield XML and SOAP 1.2 envelopes.
 */
namespace Draritix.Data.Providers.Twinfield;

internal class Constants
{
  public const string TWINFIELD_NAMESPACE = @"http://www.twinfield.com/";
  public const string SOAP_12_NAMESPACE = @"http://www.w3.org/2003/05/soap-envelope";
}
