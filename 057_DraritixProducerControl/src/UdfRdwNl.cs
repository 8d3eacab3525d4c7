using Draritix.Producer.Data;
using Draritix.Producer.Office;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// User Defined Function for RDW Nederland.
    /// </summary>
    public class UdfRdwNl: UdfBase
    {
        #region Draritix.Producer.Control.UdfRdwNl.Provider
#if true
        public override string Provider
        {
            get
            {
                return "RdwNl";
            }
        }
#endif
        #endregion
    }
}
