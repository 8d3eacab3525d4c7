using System.Collections.Generic;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest
{
    ///<inheritdoc/>
    public class TvpColumns : List<TableValuedParametersColumn>
    {
        ///<inheritdoc/>
        public TvpColumns() { }
    }
}
