/*
 * Names four console background states: None, Unknown, Dark and Light.
 */
namespace Draritix.Producer;

public enum ConsoleBackground
{
    None,
    Unknown,
    Dark,
    Light,
}
