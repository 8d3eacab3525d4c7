using System;
using System.Text;

using Draritix.Basics;

// ReSharper disable CheckNamespace
namespace Draritix.Data;

/// <summary>
/// Container for credentials to log on to a data container.
/// </summary>
public class Credentials
{
    /// <summary>
    /// Connection string attribute setting value dependent on the data source type.
    /// </summary>
    public ConnectionStringAttributes ProviderAttributeSettings { get; set; }

    /// <summary>
    /// OAuth token used for authentication.
    /// </summary>
    public OAuthToken OAuthToken { get; set; }

    /// <summary>
    /// Indication if there is an OAuth token set.
    /// </summary>
    public bool HasOAuthTokenSet => OAuthToken != null;

    /// <summary>
    /// Log on code used for authentication in a system.
    /// 
    /// This user code will not be used for any authorizations.
    /// </summary>
    public string UserLogOnCode { get; set; }

    /// <summary>
    /// Password required for the user to log on.
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    /// Indication of the presence of a password.
    /// </summary>
    public bool HasPasswordSet => !string.IsNullOrEmpty(Password);
    
    /// <summary>
    /// Indication of the presence of a password.
    /// </summary>
    public bool HasPassword => !string.IsNullOrEmpty(Password);

    /// <summary>
    /// Name of the provider to which these credentials apply.
    /// </summary>
    public string ProviderName { get; set; }

    /// <summary>
    /// ID of the data container 
    /// or identifier representing the source of the credentials.
    /// </summary>
    public string DataContainerId { get; set; }

    /// <summary>
    /// Instant of last update (UTC).
    /// </summary>
    public DateTime? DateLastUpdatedUtc { get; set; }

    /// <summary>
    /// Constructs empty credentials.
    /// </summary>
    public Credentials(
        GlobalState owner, ExecutionOptions executionOptions)
    : this(owner, executionOptions, null, null, null, null, null, null, null)
    {
    }

    /// <summary>
    /// Constructs credentials.
    /// </summary>
    public Credentials(
        GlobalState owner, ExecutionOptions executionOptions, 
        string userLogonCode,
        string password,
        DateTime? dateLastUpdatedUtc)
    : this(owner, executionOptions, userLogonCode, password, null, null, null, null, dateLastUpdatedUtc)
    {
    }

    /// <summary>
    /// Constructs credentials.
    /// </summary>
    public Credentials(
        GlobalState owner, ExecutionOptions executionOptions,
        OAuthToken oauthToken,
        DateTime? dateLastUpdatedUtc)
    : this(owner, executionOptions, null, null, oauthToken, null, null, null, dateLastUpdatedUtc)
    {
    }

    /// <summary>
    /// Constructs credentials.
    /// </summary>
    public Credentials(
        GlobalState owner, ExecutionOptions executionOptions,
        string userLogonCode,
        string password,
        OAuthToken oauthToken,
        DateTime? dateLastUpdatedUtc)
    : this(owner, executionOptions, userLogonCode, password, oauthToken, null, null, null, dateLastUpdatedUtc)
    {
    }

    /// <summary>
    /// Constructs credentials.
    /// </summary>
    public Credentials(
        GlobalState owner, ExecutionOptions executionOptions, 
        string userLogonCode,
        string password,
        OAuthToken oauthToken,
        ConnectionStringAttributes providerAttributeSettings,
        string providerName,
        string  dataContainerId,
        DateTime? dateLastUpdatedUtc)
    {
        // The trace message reports only whether a password and a token value are present, never
        // their contents, so secrets stay out of the trace output.
        var message = new StringBuilder(256);
        message.Append("Register credentials for log on code '");
        message.Append(userLogonCode);
        message.Append("' on data container '");
        message.Append(dataContainerId);
        message.Append("'");

        if (string.IsNullOrEmpty(password))
        {
            message.Append(" without password");
        }
        else
        {
            message.Append(" with non-empty password");
        }

        // A null token and a token with an empty value are both reported as having no token value.
        if (string.IsNullOrEmpty(oauthToken?.TokenValue))
        {
            message.Append(", without token value");
        }
        else
        {
            message.Append(", with non-empty token value");
        }

        message.Append(".");

        DraritixTrace.WriteLine(
            owner, executionOptions, message.ToString(),
            "itgencdl001");

        // Fields are assigned only after the trace is written, so the trace reflects the
        // constructor arguments rather than any earlier state.
        UserLogOnCode = userLogonCode;
        Password = password;
        OAuthToken = oauthToken;
        // When no attribute settings are given, a fresh set is built for the provider and data
        // container, so ProviderAttributeSettings is never null after construction.
        ProviderAttributeSettings = providerAttributeSettings
            ?? new ConnectionStringAttributes(owner, executionOptions, providerName, dataContainerId, null);
        ProviderName = providerName;
        DataContainerId = dataContainerId;
        DateLastUpdatedUtc = dateLastUpdatedUtc;
    }

    /// <summary>
    /// Clones the credentials.
    /// </summary>
    /// <returns></returns>
    public Credentials Clone(
        GlobalState owner, ExecutionOptions executionOptions
        )
    {
        // The empty constructor builds default attribute settings that the initializer then
        // replaces with a clone of this instance's settings. The OAuth token object is shared with
        // the source, not cloned.
        return new Credentials(owner, executionOptions)
               {
                   DataContainerId   = DataContainerId,
                   OAuthToken       = OAuthToken,
                   Password          = Password,
                   ProviderName      = ProviderName,
                   UserLogOnCode     = UserLogOnCode,
                   DateLastUpdatedUtc = DateLastUpdatedUtc,
                   ProviderAttributeSettings = ProviderAttributeSettings.Clone(
                       owner, executionOptions)
               };
    }
    
    /// <summary>
    /// Constructs the label for this object.
    /// </summary>
    /// <returns>Label for this object.</returns>
    public string GetLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        var result = new StringBuilder(128);

        if (!string.IsNullOrEmpty(DataContainerId))
        {
            result.AppendSeparated("Data Container ID: ");
            result.Append(DataContainerId);
        }

        if (!string.IsNullOrEmpty(ProviderName))
        {
            result.AppendSeparated("Provider: ");
            result.Append(ProviderName);
        }

        if (!string.IsNullOrEmpty(UserLogOnCode))
        {
            result.AppendSeparated("Log on: ");
            result.Append(UserLogOnCode);
        }

        // The password is masked with a fixed "***", so its length is never shown; an empty
        // password adds no entry at all.
        if (!string.IsNullOrEmpty(Password))
        {
            result.AppendSeparated("Password: ");
            result.Append("***");
        }

        // The token adds its own label, so any masking of the token value depends on that label.
        if (OAuthToken != null)
        {
            result.AppendSeparated("OAuth token: ");
            result.Append(OAuthToken.GetLabel(
                    owner, executionOptions));
        }

        if (DateLastUpdatedUtc.HasValue)
        {
            result.AppendSeparated("Date last updated (UTC): ");
            // The timestamp is appended with the current culture's formatting.
            result.Append(DateLastUpdatedUtc.Value);
        }

        return result.ToString();
    }
}
