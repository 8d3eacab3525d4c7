/*
 * Kind of a message, numbered from Information = 0 through Security = 5 in declaration order.
 */
namespace Draritix.Basics
{
    public enum MessageType
    {
        Information,
        Question,
        Warning,
        Exclamation,
        Error,
        Security
    }
}
