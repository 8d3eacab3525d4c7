/*
 * Four layout directions, starting at the left, top, right or bottom.
 */
namespace Draritix.Basics
{
    public enum ProgressOrientation
    {
        LeftToRight,
        TopToBottom,
        RightToLeft,
        BottomToTop
    }
}
