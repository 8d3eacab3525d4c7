/*
 * Holds the settings of one OAuth endpoint and traces every real change to them. The settings are
 * the authentication and token URLs, response type, scope, client ID and secret, redirect URL and
 * TOTP secret. Each setter builds a GlobalState for the property name and default
 * ExecutionOptions, then compares the new value with the stored one. Only when they differ does it
 * write an Info trace under the OAuth tags, store the value and bump that property's own change
 * counter. AuthenticationUrl and ResponseType also expose Set methods that accept a caller's owner
 * and options, and their property setters delegate to them.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data;

public class OAuthAuthEndpoint
{
    private string authenticationUrl;
    /// <summary>
    /// Starts at zero and is read before it is incremented, so the first change is traced as
    /// "Change #0". N0 formatting adds group separators from the current culture, so 1234 prints as
    /// "1,234" under en-US.
    /// </summary>
    private int authenticationUrlChangeCount;

    public string AuthenticationUrl
    {
        get
        {
            return authenticationUrl;
        }

        set
        {
            // The owner and options are built on every assignment, even when the value turns out
            // to be unchanged.
            GlobalState owner = GlobalState.ForProperty("AuthenticationUrl");

            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "AuthenticationUrl");
            SetAuthenticationUrl(owner, executionOptions, value);
        }
    }

    /// <summary>
    /// Lets a caller that already has its own owner and execution options change the URL without
    /// the defaults the property setter creates.
    /// </summary>
    public void SetAuthenticationUrl(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        // String != compares by value, so assigning an equal string, or null over null, writes no
        // trace and leaves the counter alone.
        if (authenticationUrl != value)
        {
            // The trace is written before the assignment, so the message and the count argument
            // carry the number of earlier changes, not the new total.
            DraritixTrace.WriteLine(owner, executionOptions, "Change #" + authenticationUrlChangeCount.ToString("N0") + " of OAuth authentication endpoint URL on endpoint.", "itgenoat001", LoggingLevel.Info, null, null, null, authenticationUrlChangeCount, LoggingTags.OAuthTags);
            authenticationUrl = value;
            authenticationUrlChangeCount++;
        }
    }

    private string tokenUrl;
    private int tokenUrlChangeCount;

    public string TokenUrl
    {
        get
        {
            return tokenUrl;
        }

        set
        {
            GlobalState owner = GlobalState.ForProperty("TokenUrl");

            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "TokenUrl");

            // TokenUrl repeats the pattern inline and has no public Set method taking
            // caller-supplied options.
            if (tokenUrl != value)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Change #" + tokenUrlChangeCount.ToString("N0") + " of OAuth token URL on endpoint.", "itgenoat004", LoggingLevel.Info, null, null, null, tokenUrlChangeCount, LoggingTags.OAuthTags);
                tokenUrl = value;
                tokenUrlChangeCount++;
            }
        }
    }

    private OAuthTokenResponseType responseType;
    private int responseTypeChangeCount;

    public OAuthTokenResponseType ResponseType
    {
        get
        {
            return responseType;
        }

        set
        {
            GlobalState owner = GlobalState.ForProperty("ResponseType");
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "ResponseType");
            SetResponseType(owner, executionOptions, value);
        }
    }

    public void SetResponseType(GlobalState owner, ExecutionOptions executionOptions, OAuthTokenResponseType value)
    {
        if (responseType != value)
        {
            // The null-conditional keeps a null response type from throwing here; the message then
            // ends with "to ''".
            DraritixTrace.WriteLine(owner, executionOptions, "Change #" + responseTypeChangeCount.ToString("N0") + " of OAuth response type on endpoint to '" + value?.Description + "'.", "itgenoat005", LoggingLevel.Info, null, null, null, responseTypeChangeCount, LoggingTags.OAuthTags);
            responseType = value;
            responseTypeChangeCount++;
        }
    }

    private string scope;

    private int scopeChangeCount;

    public string Scope
    {
        get
        {
            return scope;
        }

        set
        {
            GlobalState owner = GlobalState.ForProperty("Scope");
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "Scope");

            // Scope is compared as a whole string, so a reordered or respaced scope list counts as
            // a change.
            if (scope != value)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Change #" + scopeChangeCount.ToString("N0") + " of OAuth scope on endpoint.", "itgenoat006", LoggingLevel.Info, null, null, null, scopeChangeCount, LoggingTags.OAuthTags);
                scope = value;
                scopeChangeCount++;
            }
        }
    }

    private string clientId;

    private int clientIdChangeCount;

    public string ClientId
    {
        get
        {
            return clientId;
        }

        set
        {
            GlobalState owner = GlobalState.ForProperty("ClientId");
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "ClientId");

            if (clientId != value)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Change #" + clientIdChangeCount.ToString("N0") + " of OAuth client ID on endpoint.", "itgenoat007", LoggingLevel.Info, null, null, null, clientIdChangeCount, LoggingTags.OAuthTags);
                clientId = value;
                clientIdChangeCount++;
            }
        }
    }

    private string clientSecret;

    private int clientSecretChangeCount;

    public string ClientSecret
    {
        get
        {
            return clientSecret;
        }

        set
        {
            GlobalState owner = GlobalState.ForProperty("ClientSecret");
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "ClientSecret");

            if (clientSecret != value)
            {
                // Unlike the non-secret properties, this trace passes null where they pass the
                // change count, and neither the old nor the new secret appears in the message.
                DraritixTrace.WriteLine(owner, executionOptions, "Change #" + clientSecretChangeCount.ToString("N0") + " of OAuth client secret on endpoint.", "itgenoat008", LoggingLevel.Info, null, null, null, null, LoggingTags.OAuthTags);
                clientSecret = value;
                clientSecretChangeCount++;
            }
        }
    }

    /// <summary>
    /// Lets callers test for a secret without reading its value.
    /// </summary>
    public bool IsClientSecretSet
    {
        get
        {
            // An empty string counts as not set, just like null.
            return !(String.IsNullOrEmpty(clientSecret));
        }
    }

    private string redirectUrl;

    private int redirectUrlChangeCount;

    public string RedirectUrl
    {
        get
        {
            return redirectUrl;
        }

        set
        {
            GlobalState owner = GlobalState.ForProperty("RedirectUrl");
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "RedirectUrl");

            if (redirectUrl != value)
            {
                // This message names the redirect URL without the "on endpoint" wording the other
                // messages use, which matters when searching traces by text.
                DraritixTrace.WriteLine(owner, executionOptions, "Change #" + redirectUrlChangeCount.ToString("N0") + " of OAuth redirect URL.", "itgenoat009", LoggingLevel.Info, null, null, null, redirectUrlChangeCount, LoggingTags.OAuthTags);
                redirectUrl = value;
                redirectUrlChangeCount++;
            }
        }
    }

    private string totpSecret;

    private int totpSecretChangeCount;

    public string TotpSecret
    {
        get
        {
            return totpSecret;
        }

        set
        {
            GlobalState owner = GlobalState.ForProperty("TotpSecret");
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "TotpSecret");

            if (totpSecret != value)
            {
                // The change is traced before the new secret is checked, so a trace entry can
                // exist for a value that is then rejected.
                DraritixTrace.WriteLine(owner, executionOptions, "Change #" + totpSecretChangeCount.ToString("N0") + " of OAuth TOTP secret.", "itgenoat010", LoggingLevel.Info, null, null, null, null, LoggingTags.OAuthTags);
                // The check runs before the field and counter are written, so if it throws, the
                // previous secret and change count stay as they were.
                TimebasedOnetimePasswordGenerator.CheckTotpSecret(owner, executionOptions, value);
                totpSecret = value;
                totpSecretChangeCount++;
            }
        }
    }

    public bool IsTotpSecretSet
    {
        get
        {
            // Like IsClientSecretSet, an empty string is treated as having no TOTP secret.
            return !(String.IsNullOrEmpty(totpSecret));
        }
    }
}
