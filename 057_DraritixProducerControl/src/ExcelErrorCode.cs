/*
 * Seven named Excel error codes, each fixed to a negative 32-bit integer.
 */
namespace Draritix.Producer.Control
{
    public enum ExcelErrorCode
    {
        ErrDiv0 = -2146826281,
        ErrNA = -2146826246,
        ErrName = -2146826259,
        ErrNull = -2146826288,
        ErrNum = -2146826252,
        ErrRef = -2146826265,
        ErrValue = -2146826273,
    }
}
