/*
 * String codes naming where a script variable got its value.
 */
namespace Draritix.Basics;

public static class ScriptVariableOrigins
{
    public const string Define = "DEFINE";
    public const string Parameter = "PARAMETER";
    public const string Environment = "ENVIRONMENT";
}
