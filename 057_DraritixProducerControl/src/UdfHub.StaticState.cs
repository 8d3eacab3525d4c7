using System.Linq;
using System.Reflection.Emit;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Invokes User Defined Functions (UDFs) in the Advanced Spreadsheet Functions (ASF) hub from Excel.
    /// </summary>
    public sealed partial class UdfHub
    {
        /// <summary>
        /// The global state for the static initializers.
        /// </summary>
        private static readonly GlobalState ownerStatic = GlobalState.ForAuto();

        /// <summary>
        /// The execution options for the static initializers.
        /// </summary>
        private static readonly ExecutionOptions executionOptionsStatic = ProducerExecutionOptions.GetExecutionOptions(ownerStatic, null);
        
        /// <summary>
        /// Indicates whether this function set was not yet checked for valid UDF settings.
        /// </summary>
        private static bool isIntializationCheckNeeded = true;

        /// <summary>
        /// The lock for the initialisation check.
        /// </summary>
        private static readonly object lockNeedsIntializationCheck = new object();
    }
}
