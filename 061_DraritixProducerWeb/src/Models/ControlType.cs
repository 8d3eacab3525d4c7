/*
 * Four modes a control can be shown in, numbered explicitly from 0 to 3.
 */
using System.Collections.Generic;

namespace Draritix.Producer.Web.Models
{
    public enum ControlType
    {
        List = 0,
        Detail = 1,
        Edit = 2,
        Search = 3
    }
}
