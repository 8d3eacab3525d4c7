using System.Collections.Generic;
using Draritix.Basics;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Supports services which customize form details and overviews.
    /// </summary>
    public interface IChangeFunctionSource
    {
        /// <summary>
        /// Returns the function codes this source changes; owner and options give the calling
        /// context.
        /// </summary>
        IReadOnlyList<string> GetChangeFunctionCodes(GlobalState owner, ExecutionOptions executionOptions);
    }
}
