using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// List of native routines.
    /// </summary>
    public class NativeRoutines : List<NativeRoutine>
    {
    }
}
