/*
 * Holds a mutable coordinate pair, Left as the column and Top as the row, both set by the primary
 * constructor and printed by ToString as [left, top].
 */
using Draritix.Basics;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control;

internal struct XYZDimension(long left, long top)
{
    /// <summary>
    /// Colmumn.
    /// </summary>
    public        long          Left { readonly get; set; } = left;

    /// <summary>
    /// Row.
    /// </summary>
    public        long          Top { readonly get; set; }  = top;

    public override string ToString()
    {
        return $"[{Left}, {Top}]";
    }
}
