/*
 * Lists the four type names a Postman collection variable can declare.
 */
namespace Draritix.Data.Providers.Postman;

public static class VariableTypes
{
    public const string String = "string";

    public const string Boolean = "boolean";

    public const string Any = "any";

    public const string Number = "number";
}
