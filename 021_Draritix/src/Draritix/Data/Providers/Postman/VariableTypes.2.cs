/*
 * Fixed lowercase type-name strings, one constant each for string, boolean, any and number.
 */
namespace Draritix.Data.Providers.Postman;

public static class VariableTypes
{
    public const string String = "string";
    public const string Boolean = "boolean";
    public const string Any = "any";
    public const string Number = "number";
}
