namespace Draritix.Producer.Control
{
    /// <summary>
    /// Declares only the provider identifier; no functions are defined in this class.
    /// </summary>
    public class UdfEcbExchangeRates : UdfBase
    {
        /// <summary>
        /// The provider identifier.
        /// </summary>
        public override string Provider => "EcbExchangeRates";
    }
}
