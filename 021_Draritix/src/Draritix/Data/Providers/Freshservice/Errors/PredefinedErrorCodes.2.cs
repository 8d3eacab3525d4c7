/*
 * Gathers the Freshservice error code strings as constants. Each constant's name equals its value,
 * so code reads the same as the raw text it is compared with.
 */
namespace Draritix.Data.Providers.Freshservice.Errors;

public static class PredefinedErrorCodes
{
    /// <summary>
    /// Names use lower snake case to match the value exactly, unlike the PascalCase constants in
    /// the other provider classes.
    /// </summary>
    public const string missing_field = "missing_field";
    public const string invalid_value = "invalid_value";
    public const string duplicate_value = "duplicate_value";
    public const string datatype_mismatch = "datatype_mismatch";
    public const string invalid_field = "invalid_field";
    public const string invalid_json = "invalid_json";
    public const string invalid_credentials = "invalid_credentials";
    public const string access_denied = "access_denied";
    public const string require_feature = "require_feature";
    public const string account_suspended = "account_suspended";
    public const string ssl_required = "ssl_required";
    public const string readonly_field = "readonly_field";
    public const string password_lockout = "password_lockout";
    public const string password_expired = "password_expired";
    public const string no_content_required = "no_content_required";
    public const string inaccessible_field = "inaccessible_field";
    public const string incompatible_field = "incompatible_field";
    /// <summary>
    /// Two token codes are kept apart, so a caller can tell an expired token from an invalid one
    /// and act on each.
    /// </summary>
    public const string access_token_expired = "access_token_expired";
    public const string access_token_invalid = "access_token_invalid";
    public const string unsupported_authentication_type = "unsupported_authentication_type";
}
