/*
 * Holds the two form parameter types, text and file.
 */
namespace Draritix.Data.Providers.Postman;

public static class FormParameterTypes
{
    public const string Text = "text";

    public const string File = "file";
}
