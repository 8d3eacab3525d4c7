using Draritix.Producer.Data;
using Draritix.Producer.Office;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// User Defined Function for Open Exchange Rates.
    /// </summary>
    public class UdfOpenExchangeRates: UdfBase
    {
        #region Draritix.Producer.Control.UdfOpenExchangeRates.Provider
#if true
        public override string Provider
        {
            get
            {
                return "OpenExchangeRates";
            }
        }
#endif
        #endregion
    }
}
