/*
 * Lists the body mode strings of a Postman request: raw, URL-encoded, form data, file and GraphQL.
 */
namespace Draritix.Data.Providers.Postman;

public static class BodyModes
{
    public const string Raw = "raw";
    public const string Urlencoded = "urlencoded";
    public const string Formdata = "formdata";
    public const string File = "file";
    public const string Graphql = "graphql";
}
