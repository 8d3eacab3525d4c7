namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Various support methods for Swagger/OpenAPI.
/// </summary>
public static class SwaggerUtility
{

    /// <summary>
    /// Format specifier for byte arrays.
    /// </summary>
    public const string FORMAT_BYTE = "byte";

    /// <summary>
    /// Format specifier for binaries.
    /// </summary>
    public const string FORMAT_BINARY = "binary";

    /// <summary>
    /// Format specifier for dates.
    /// </summary>
    public const string FORMAT_DATE = "date";

    /// <summary>
    /// Format specifier for date/times.
    /// </summary>
    public const string FORMAT_DATE_TIME = "date-time";

    /// <summary>
    /// Format specifier for OData dates.
    /// </summary>
    public const string FORMAT_DATE_YYYY_MM_DD = "yyyy-MM-dd";    

    /// <summary>
    /// Format specifier for passwords.
    /// </summary>
    public const string FORMAT_PASSWORD = "password";

    /// <summary>
    /// Format specifier for GUID.
    /// </summary>
    public const string FORMAT_UUID = "uuid";

    /// <summary>
    /// Format specifier for email-addresses.
    /// </summary>
    public const string FORMAT_EMAIL = "email";

    /// <summary>
    /// Format specifier for URLs.
    /// </summary>
    public const string FORMAT_URL = "url";

    /// <summary>
    /// Format specifier for just number based enumerations.
    /// </summary>
    public const string FORMAT_ENUM = "enum";

    /// <summary>
    /// Format specifer for 32 bit integers.
    /// </summary>
    public const string FORMAT_INT32 = "int32";

    /// <summary>
    /// Format specifier for 64 bit integers.
    /// </summary>
    public const string FORMAT_INT64 = "int64";

    /// <summary>
    /// Format specifier for 32 bit float numbers.
    /// </summary>
    public const string FORMAT_FLOAT = "float";

    /// <summary>
    /// Format specifier for 64 bit float numbers.
    /// </summary>
    public const string FORMAT_DOUBLE = "double";

    /// <summary>
    /// Format specifier indicating it concerns a piece of metadata.
    /// </summary>
    public const string FORMAT_METADATA = "metadata";

    /// <summary>
    /// Format specifier indicating it is JSON formatted.
    /// </summary>
    public const string FORMAT_JSON = "JSON";
}
