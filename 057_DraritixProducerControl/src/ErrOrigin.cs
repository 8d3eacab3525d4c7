/*
 * Three error origins as integers, with Results as the zero default.
 */
namespace Draritix.Producer.Control
{
    public enum ErrOrigin
    {
        Results = 0,
        Exception = 1,
        Unsupported = 2,
    }
}
