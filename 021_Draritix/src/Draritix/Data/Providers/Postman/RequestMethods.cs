/*
 * Lists the HTTP method names a Postman request may carry, in upper case. Besides GET, POST, PUT,
 * PATCH and DELETE, it includes verbs such as COPY, LOCK and PROPFIND.
 */
namespace Draritix.Data.Providers.Postman;

public static class RequestMethods
{
    public const string Get = "GET";

    public const string Put = "PUT";

    public const string Post = "POST";

    public const string Patch = "PATCH";

    public const string Delete = "DELETE";

    public const string Copy = "COPY";

    public const string Head = "HEAD";

    public const string Options = "OPTIONS";

    public const string Link = "LINK";

    public const string Unlink = "UNLINK";

    public const string Purge = "PURGE";

    public const string Lock = "LOCK";

    public const string Unlock = "UNLOCK";

    public const string Propfind = "PROPFIND";

    public const string View = "VIEW";
}
