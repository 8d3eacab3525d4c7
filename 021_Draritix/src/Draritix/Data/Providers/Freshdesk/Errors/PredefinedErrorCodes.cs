/*
 * Holds the error code strings Freshdesk returns, as public const fields whose names equal their
 * values. A response code can be compared with ==, which is ordinal and case-sensitive. Being
 * constants, the values are copied into calling code at compile time, so a changed value reaches
 * callers only after they are rebuilt.
 */
namespace Draritix.Data.Providers.Freshdesk.Errors;

/// <summary>
/// List of predefined error codes returned by Freshdesk.
/// </summary>
public static class PredefinedErrorCodes
{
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
    /// <summary>
    /// inconsistent_state, max_agents_reached and summary_unavailable have no counterpart in the
    /// Freshservice class of the same name.
    /// </summary>
    public const string inconsistent_state = "inconsistent_state";
    public const string max_agents_reached = "max_agents_reached";
    public const string password_lockout = "password_lockout";
    public const string password_expired = "password_expired";
    public const string no_content_required = "no_content_required";
    public const string inaccessible_field = "inaccessible_field";
    public const string incompatible_field = "incompatible_field";
    public const string summary_unavailable = "summary_unavailable";
}
