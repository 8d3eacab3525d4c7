using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// List of native routine parameters.
    /// </summary>
    public class NativeRoutineParameters : List<NativeRoutineParameter>
    {
    }
}
