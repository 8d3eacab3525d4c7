/*
 * Holds one constant URI string for SOAP action namespaces.
 */
namespace DRABEDEX
{
    internal class SoapActionNamespaces
    {
        /// <summary>
        /// Being const, this value is copied into each caller at compile time.
        /// </summary>
        public const string Twinfield = "http://www.twinfield.com/";
    }
}
