using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
///     Class to map simple filters in table functions.
/// </summary>
public class SimpleFilterToTableFunctionParameterMapping: Dictionary<string, SimpleFilterToTableFunctionParameter[]>
{
    /// <summary>
    ///    Constructor.
    /// </summary>
    public SimpleFilterToTableFunctionParameterMapping()
    {
    }
}
